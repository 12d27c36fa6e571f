namespace InspectionAndroid.Tests
{
    // The product code that the app encrypts its exported databases for (AppSetting.PRODUCT_CODE).
    static class TestProduct
    {
        public const string Code = "BNMBISPAPP";
    }
}
