/*
 * An awaitable Upload returning a Task, a read-only CanUpload flag, and a settable IsUploading
 * flag.
 */
using System.Threading.Tasks;

namespace Quavilix.Sorbet.ViewModel.Interfaces.Handlers
{
    public interface IUploader
    {
        Task Upload();

        bool CanUpload { get; }

        bool IsUploading { get; set; }
    }
}
