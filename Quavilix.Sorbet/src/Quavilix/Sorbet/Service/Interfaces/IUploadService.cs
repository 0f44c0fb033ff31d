/*
 * Uploads tasking responses asynchronously, with a settable in-progress flag and a call that
 * announces the upload count.
 */
using System.Threading.Tasks;

namespace Quavilix.Sorbet.Service.Interfaces
{
    public interface IUploadService
    {
        Task UploadTaskingResponses();

        bool UploadInProgress { get; set; }

        void NotifyUploadCount();
    }
}
