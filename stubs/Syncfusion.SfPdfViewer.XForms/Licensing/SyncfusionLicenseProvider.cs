// Stand-in for Syncfusion's licence provider. The stand-in cannot validate a licence key, so every
// key (like the app's placeholder) leaves the components unlicensed, and SfPdfViewer shows its
// unlicensed notice. No key passes.
namespace Syncfusion.Licensing
{
    public static class SyncfusionLicenseProvider
    {
        internal static string RegisteredKey { get; private set; }

        public static void RegisterLicense(string licenseKey)
        {
            RegisteredKey = licenseKey;
        }

        /// <summary>
        /// Why the components are unlicensed; they always are.
        /// </summary>
        internal static string UnlicensedNotice =>
            string.IsNullOrEmpty(RegisteredKey)
                ? "Unlicensed Syncfusion component: no licence key has been registered."
                : "Unlicensed Syncfusion component: the registered licence key could not be validated.";
    }
}
