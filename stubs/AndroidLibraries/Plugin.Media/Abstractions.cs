// Stands in for Plugin.Media.Abstractions (Xam.Plugin.Media): the capture options and the
// captured file that SorbetCameraService and AndroidVideoGalleryService use.
using System;
using System.Threading.Tasks;

namespace Plugin.Media.Abstractions
{
    public interface IMedia
    {
        Task<bool> Initialize();
        bool IsCameraAvailable { get; }
        bool IsTakePhotoSupported { get; }
        bool IsTakeVideoSupported { get; }
        bool IsPickVideoSupported { get; }
        Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options);
        Task<MediaFile> TakeVideoAsync(StoreVideoOptions options);
        Task<MediaFile> PickVideoAsync();
    }

    /// <summary>
    /// A photo or video on disk; null from the capture methods means the user cancelled.
    /// </summary>
    public class MediaFile
    {
        public MediaFile(string path)
        {
            Path = path;
        }

        public string Path { get; }
    }

    public enum CameraDevice
    {
        Rear
    }

    public enum PhotoSize
    {
        Small
    }

    public enum VideoQuality
    {
        Low
    }

    public class StoreCameraMediaOptions
    {
        public CameraDevice DefaultCamera { get; set; }
        public string Directory { get; set; }
        public string Name { get; set; }
        public PhotoSize PhotoSize { get; set; }
    }

    public class StoreVideoOptions : StoreCameraMediaOptions
    {
        public VideoQuality Quality { get; set; }
        public TimeSpan DesiredLength { get; set; }
    }
}
