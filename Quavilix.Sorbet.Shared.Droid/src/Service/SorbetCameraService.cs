/*
 * Captures a photo or video through the Plugin.Media CrossMedia API and leaves the encoded result
 * in public properties, while the returned CameraServiceResult reports the outcome. TakePhoto and
 * TakeVideo follow the same gate: initialize the plugin, check camera support, request camera
 * permission and then storage permission, and only then call the private capture method.
 * Exceptions are tagged and turned into Failure rather than passed to the caller. A photo is
 * resized into a second file before encoding, and the original is then deleted. A video is encoded
 * as taken, and its path is kept. The result properties are shared state, overwritten by each
 * capture that gets past the null-file check.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Quavilix.Sorbet.Service;
using Quavilix.Sorbet.Service.Interfaces;

namespace Quavilix.Sorbet.Shared.Droid.Service
{
    public class SorbetCameraService : IExtendedCameraService, ICameraService
    {
        /// <summary>
        /// Receives warnings for an unavailable camera or a missing capture file; thrown exceptions
        /// go to the Tag extension instead.
        /// </summary>
        private readonly IAnalyticsService _analyticsService;
        /// <summary>
        /// Asked for camera permission first, and for storage permission only if camera permission
        /// was granted.
        /// </summary>
        private readonly IExtendedPermissionRequester _permissionRequester;

        public SorbetCameraService(IAnalyticsService analyticsService, IExtendedPermissionRequester permissionRequester)
        {
            _analyticsService = analyticsService;
            _permissionRequester = permissionRequester;
        }

        /// <summary>
        /// Returns Success only when every gate passes and encoding succeeds, PhotoNull when the
        /// capture yields no file, and Failure for every other path, exceptions included.
        /// </summary>
        public async Task<CameraServiceResult> TakePhoto()
        {
            try
            {
                // Initialize is awaited first so that the availability flags read below come from
                // an initialized plugin.
                await CrossMedia.Current.Initialize();

                if (!CrossMedia.Current.IsCameraAvailable ||!CrossMedia.Current.IsTakePhotoSupported)
                {
                    _analyticsService.TagWarning(new Exception("SorbetCameraService : Camera Not Available"), "TakePhoto", null);
                    return CameraServiceResult.Failure;
                }

                // Storage is requested only after camera permission is granted. Either denial
                // gives Failure, the same result as a hardware or exception failure.
                var cameraPermIsGranted = await _permissionRequester.RequestCameraPermission().ConfigureAwait(true);
                if (cameraPermIsGranted)
                {
                    var storagePermGranted = await _permissionRequester.RequestStoragePermission().ConfigureAwait(true);
                    if (storagePermGranted)
                        return await PerformTakePhoto().ConfigureAwait(true);
                }
                return CameraServiceResult.Failure;
            }
            catch (Exception ex)
            {
                // The exception is passed to Tag with the method name and swallowed, so callers
                // see only Failure.
                ex.Tag("TakePhoto");
                return CameraServiceResult.Failure;
            }
        }

        private async Task<CameraServiceResult> PerformTakePhoto()
        {
            // The fixed name "Original.jpg" is the name CleanUpFiles looks for, so the cleanup
            // depends on the two matching.
            var file = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions
            {
                DefaultCamera = CameraDevice.Rear,
                Directory = "Quavilix",
                Name = $"Original.jpg",
                PhotoSize = PhotoSize.Small
            });

            // A null file means no photo came back. Unlike video, this is reported as PhotoNull.
            if (file == null)
            {
                _analyticsService.TagWarning(new Exception("SorbetCameraService : File Null"), "PerformTakePhoto", null);
                return CameraServiceResult.PhotoNull;
            }

            try
            {
                // The resized copy sits beside the original, e.g. ".../Quavilix/Original.jpg"
                // becomes ".../Quavilix/Resized.jpg", at 640 by 480.
                Extensions.ResizeImage(file.Path, file.Path.Replace("Original", "Resized"), 640, 480);
                // The resized file, not the original, is read, so the Base64 string holds the 640
                // by 480 image.
                var bytes = File.ReadAllBytes(file.Path.Replace("Original", "Resized"));
                PhotoAsBase64String = Convert.ToBase64String(bytes);
                return CameraServiceResult.Success;
            }
            catch (Exception ex)
            {
                ex.Tag("PerformTakePhoto");
                // Cleared on failure so that a previous capture's image is not read as this one's
                // result.
                PhotoAsBase64String = string.Empty;
                return CameraServiceResult.Failure;
            }
            finally
            {
                // Runs after both success and failure; only the original is deleted, so the
                // resized copy stays on disk.
                CleanUpFiles(file.Path);
            }
        }
        /// <summary>
        /// Lists files with the given extension in the file's directory and deletes only the one
        /// named exactly "Original" plus that extension. For example, with the default ".jpg",
        /// Original.jpg is deleted and Resized.jpg is kept. A path with no parent directory deletes
        /// nothing.
        /// </summary>
        private static void CleanUpFiles(string filePath, string extension = ".jpg")
        {
            var fileData = new FileInfo(filePath);
            if (fileData.Directory != null)
                foreach (var fi in fileData.Directory.GetFiles($"*{extension}"))
                {
                    if (fi.Name == $"Original{extension}")
                        fi.Delete();
                }

        }

        /// <summary>
        /// Set by PerformTakePhoto: the resized image as Base64 on success, or empty on an encoding
        /// failure.
        /// </summary>
        public string PhotoAsBase64String { get; set; }
        /// <summary>
        /// Set by PerformTakeVideo together with VideoPath. Both are emptied when reading or
        /// encoding fails.
        /// </summary>
        public string VideoAsBase64String { get; set; }
        public string VideoPath { get; set; }

        /// <summary>
        /// Performs the same availability check as TakePhoto, without asking for permissions or
        /// capturing.
        /// </summary>
        public async Task<bool> IsTakePhotoSupported()
        {
            await CrossMedia.Current.Initialize().ConfigureAwait(true);
            return CrossMedia.Current.IsCameraAvailable && CrossMedia.Current.IsTakePhotoSupported;
        }

        public async Task<bool> IsTakeVideoSupported()
        {
            await CrossMedia.Current.Initialize().ConfigureAwait(true);
            return CrossMedia.Current.IsCameraAvailable && CrossMedia.Current.IsTakeVideoSupported;
        }

        /// <summary>
        /// Follows the same gate as TakePhoto. The only difference is that a null video file is
        /// reported as Failure.
        /// </summary>
        public async Task<CameraServiceResult> TakeVideo()
        {
            try
            {
                await CrossMedia.Current.Initialize();

                if (!CrossMedia.Current.IsCameraAvailable ||!CrossMedia.Current.IsTakeVideoSupported)
                {
                    _analyticsService.TagWarning(new Exception("SorbetCameraService : Camera Not Available"), "TakeVideo", null);
                    return CameraServiceResult.Failure;
                }

                var cameraPermIsGranted = await _permissionRequester.RequestCameraPermission().ConfigureAwait(true);
                if (cameraPermIsGranted)
                {
                    var storagePermGranted = await _permissionRequester.RequestStoragePermission().ConfigureAwait(true);
                    if (storagePermGranted)
                        return await PerformTakeVideo().ConfigureAwait(true);
                }

                return CameraServiceResult.Failure;
            }
            catch (Exception ex)
            {
                ex.Tag("TakeVideo");
                return CameraServiceResult.Failure;
            }
        }

        private async Task<CameraServiceResult> PerformTakeVideo()
        {
            // Asks for a clip of at most 30 seconds at low quality, which limits the file size
            // before it is read into memory.
            var file = await CrossMedia.Current.TakeVideoAsync(new StoreVideoOptions
            {
                DefaultCamera = CameraDevice.Rear,
                Directory = "Quavilix",
                Name = $"Original.mp4",
                PhotoSize = PhotoSize.Small,
                Quality = VideoQuality.Low,
                DesiredLength = System.TimeSpan.FromSeconds(30),
            });

            if (file == null)
            {
                _analyticsService.TagWarning(new Exception("SorbetCameraService : File Null"), "PerformTakeVideo", null);
                // Unlike a photo, a null video is reported as Failure rather than PhotoNull.
                return CameraServiceResult.Failure;
            }

            try
            {
                // The whole file is loaded before encoding, and Base64 grows it by a third. For
                // example, a 3 MB clip becomes a string of about 4 MB.
                var bytes = File.ReadAllBytes(file.Path);
                VideoAsBase64String = Convert.ToBase64String(bytes);
                // The path is kept because no cleanup runs for video, so the file stays at this
                // location.
                VideoPath = file.Path;
                return CameraServiceResult.Success;
            }
            catch (Exception ex)
            {
                ex.Tag("PerformTakeVideo");
                VideoAsBase64String = string.Empty;
                VideoPath = string.Empty;
                return CameraServiceResult.Failure;
            }
        }
    }
}
