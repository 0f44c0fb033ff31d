using Android.Content;
using Quavilix.Sorbet.Service.Interfaces;

namespace Quavilix.Sorbet.Shared.Droid.Service
{
    /// <summary>
    /// Opens the app's page in the store, as the update alerts at logon offer.
    /// </summary>
    public class AndroidAppStoreService : IAppStoreService
    {
        /// <summary>
        /// The activity, set before the service is registered.
        /// </summary>
        public static Context Context { get; set; }

        public void LaunchStoreListing()
        {
            try
            {
                var storePage = Android.Net.Uri.Parse("market://details?id=" + Context.PackageName);
                Context.StartActivity(new Intent(Intent.ActionView).SetDataAndType(storePage, null));
            }
            catch (System.Exception exception)
            {
                exception.Tag(nameof(LaunchStoreListing));
            }
        }

        /// <summary>
        /// The device cannot tell by itself: whether an update is required comes from the server's
        /// compatibility check at logon (CompatibilityCheck.AppAction).
        /// </summary>
        public bool UpdateRequired()
        {
            return false;
        }
    }
}
