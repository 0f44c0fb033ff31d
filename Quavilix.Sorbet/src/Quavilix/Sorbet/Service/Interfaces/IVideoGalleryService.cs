/*
 * Picks a video asynchronously and exposes it both as a file path and as a Base64 string.
 */
using System.Threading.Tasks;
using Quavilix.Sorbet.View.Controls;

namespace Quavilix.Sorbet.Service.Interfaces
{
    public interface IVideoGalleryService
    {
        string VideoAsBase64String { get; set; }

        string VideoPath { get; set; }

        Task<VideoGalleryServiceResult> PickVideo();
    }
}
