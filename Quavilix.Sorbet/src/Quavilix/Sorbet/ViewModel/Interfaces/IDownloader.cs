/*
 * Runs an awaitable download. It exposes state for the download in progress, its text, the push
 * notification type, the busy-flag use and the navigation message type.
 */
using Quavilix.Sorbet.Model;
using System.Threading.Tasks;

namespace Quavilix.Sorbet.ViewModel.Interfaces
{
    public interface IDownloader
    {
        /// <summary>
        /// Both parameters are optional: a bare Download() passes PushNotificationType.NotSet and
        /// useIsBusy true.
        /// </summary>
        Task<bool> Download(PushNotificationType pushNotificationType = PushNotificationType.NotSet, bool useIsBusy = true);

        bool DownloadInProgress { get; set; }

        string DownloadText { get; set; }

        bool CanDownload(PushNotificationType pushNotificationType);

        PushNotificationType PushNotificationType { get; set; }

        bool UseIsBusy { get; set; }

        NavigationMessageType NavigationMessageType { get; set; }
    }
}
