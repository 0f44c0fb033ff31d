/*
 * Extends the photo contract with support checks, video capture, and the video exposed as base64
 * and as a path.
 */
using System.Threading.Tasks;

namespace Quavilix.Sorbet.Service.Interfaces
{

    public interface IExtendedCameraService : ICameraService
    {
        Task<bool> IsTakePhotoSupported();

        Task<bool> IsTakeVideoSupported();

        string VideoAsBase64String { get; set; }

        string VideoPath { get; set; }

        Task<CameraServiceResult> TakeVideo();
    }
}
