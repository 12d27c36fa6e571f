// Replacement of the office service (stubs/InspectionServer): the product values that
// api/system/info reports. They are the client's own, read from the 008 assembly (AppSetting and the
// Distributor); this is the only file that touches it.
using TELNORO.Mobile.Inspection;
using TELNORO.Mobile.Inspection.Synchronization;

namespace InspectionServer
{
    public static class ProductInfo
    {
        public static string ProductServiceName => new Distributor().ProductServiceName;
        public static string ProductName => AppSetting.PRODUCT_NAME;
        public static string ProductCode => AppSetting.PRODUCT_CODE;
        public static string BNVersion => AppSetting.BN_VERSION;
        public static string ProductVersion => AppSetting.PRODUCT_VERSION;
        /// <summary>
        /// The service serves the one sync version that 008 defines (V2_0), the client's version.
        /// </summary>
        public static string MinimumProductVersion => AppSetting.PRODUCT_VERSION;
        public static string BuildVersion => typeof(AppSetting).Assembly.GetName().Version.ToString();
    }
}
