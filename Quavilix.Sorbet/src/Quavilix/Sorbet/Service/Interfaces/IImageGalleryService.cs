/*
 * Declares picking a photo asynchronously, with the photo exposed as a base64 string.
 */
using System.Threading.Tasks;

namespace Quavilix.Sorbet.Service.Interfaces
{
    public interface IImageGalleryService
    {
        string PhotoAsBase64String { get; set; }

        Task<ImageGalleryServiceResult> PickPhoto();
    }
}
