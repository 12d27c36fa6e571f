// Stand-in for Syncfusion.Licensing.SyncfusionLicenseProvider (Syncfusion.Licensing): the app
// registers its licence key here before it uses the components. No key is valid for this stand-in,
// so a registered key leaves the components unlicensed; as the library does then, they still work.
// The outcome is kept and noted in the trace.
using System.Diagnostics;

namespace Syncfusion.Licensing
{
    public static class SyncfusionLicenseProvider
    {
        /// <summary>
        /// Whether the components run licensed: never here.
        /// </summary>
        internal static bool IsLicensed { get; private set; }

        public static void RegisterLicense(string licenseKey)
        {
            IsLicensed = false;
            Trace.TraceWarning("Syncfusion: the registered licence key is not valid here; the components run unlicensed.");
        }
    }
}
