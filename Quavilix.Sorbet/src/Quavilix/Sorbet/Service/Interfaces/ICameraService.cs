/*
 * Declares taking a photo asynchronously, with the image exposed as a base64 string.
 */
using System.Threading.Tasks;

namespace Quavilix.Sorbet.Service.Interfaces
{
    public interface ICameraService
    {
        Task<CameraServiceResult> TakePhoto();
        string PhotoAsBase64String { get; set; }
    }
}
