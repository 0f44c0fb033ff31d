// Stands in for Plugin.Media (Xam.Plugin.Media): CrossMedia.Current. The camera and the gallery
// are the device's, so the host says what they hold (MediaImplementation's properties).
using System;
using System.IO;
using System.Threading.Tasks;
using Plugin.Media.Abstractions;

namespace Plugin.Media
{
    public static class CrossMedia
    {
        private static readonly MediaImplementation Implementation = new MediaImplementation();

        public static IMedia Current => Implementation;
    }

    /// <summary>
    /// The device's camera and video gallery. A capture copies the file the camera "sees"
    /// (PhotoSource, VideoSource) to StorageFolder/Directory/Name, as the plugin saves a capture
    /// there; a null source means the user cancelled. A pick returns GalleryVideo as it is.
    /// </summary>
    public class MediaImplementation : IMedia
    {
        public bool IsCameraAvailable { get; set; }
        public bool IsTakePhotoSupported { get; set; } = true;
        public bool IsTakeVideoSupported { get; set; } = true;
        public bool IsPickVideoSupported { get; set; } = true;

        public string PhotoSource { get; set; }
        public string VideoSource { get; set; }
        public string GalleryVideo { get; set; }
        public string StorageFolder { get; set; } = Path.Combine(Path.GetTempPath(), "Media");

        public Task<bool> Initialize()
        {
            return Task.FromResult(true);
        }

        public Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options)
        {
            if (!IsCameraAvailable || !IsTakePhotoSupported)
                throw new NotSupportedException("No camera available to take a photo.");

            return Task.FromResult(Capture(PhotoSource, options, "IMG", ".jpg"));
        }

        public Task<MediaFile> TakeVideoAsync(StoreVideoOptions options)
        {
            if (!IsCameraAvailable || !IsTakeVideoSupported)
                throw new NotSupportedException("No camera available to take a video.");

            return Task.FromResult(Capture(VideoSource, options, "VID", ".mp4"));
        }

        public Task<MediaFile> PickVideoAsync()
        {
            if (!IsPickVideoSupported)
                throw new NotSupportedException("Picking a video is not supported.");

            return Task.FromResult(GalleryVideo == null ? null : new MediaFile(GalleryVideo));
        }

        private MediaFile Capture(string source, StoreCameraMediaOptions options, string prefix, string extension)
        {
            if (source == null)
                return null;

            var directory = Path.Combine(StorageFolder, options?.Directory ?? string.Empty);
            Directory.CreateDirectory(directory);
            var name = string.IsNullOrEmpty(options?.Name) ? $"{prefix}_{DateTime.Now:yyyyMMdd_HHmmss}{extension}" : options.Name;
            var path = Path.Combine(directory, name);
            File.Copy(source, path, true);
            return new MediaFile(path);
        }
    }
}
