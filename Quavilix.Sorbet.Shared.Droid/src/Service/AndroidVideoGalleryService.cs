/*
 * Lets the user pick a video from the Android gallery and keeps its path and Base64-encoded
 * contents in two public properties for the caller to read afterwards. PickVideo initializes the
 * media plugin, checks that picking is supported and that storage permission is granted, then
 * hands off to PerformPickVideo, which opens the picker, reads the file and fills the properties.
 * Errors are tagged and turned into a VideoGalleryServiceResult rather than thrown.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Plugin.Media;
using Quavilix.Sorbet.Service;
using Quavilix.Sorbet.Service.Interfaces;
using static Android.OS.Build;

namespace Quavilix.Sorbet.Shared.Droid.Service
{
    public class AndroidVideoGalleryService : IVideoGalleryService
    {
        private readonly IAnalyticsService _analyticsService;
        private readonly IExtendedPermissionRequester _permissionRequester;

        public AndroidVideoGalleryService(IAnalyticsService analyticsService, IExtendedPermissionRequester permissionRequester)
        {
            _analyticsService = analyticsService;
            _permissionRequester = permissionRequester;
        }

        public string VideoAsBase64String { get; set; }
        public string VideoPath { get; set; }

        public async Task<VideoGalleryServiceResult> PickVideo()
        {
            try
            {
                await CrossMedia.Current.Initialize();

                if (!CrossMedia.Current.IsPickVideoSupported)
                {
                    _analyticsService.TagWarning(new Exception("AndroidVideoGalleryService : Pick Video Not Supported"), nameof(PickVideo));
                    return VideoGalleryServiceResult.Failure;
                }

                // A denied permission returns Failure without an analytics warning, unlike the
                // unsupported case above.
                if (await _permissionRequester.RequestStoragePermission())
                {
                    return await PerformPickVideo();
                }
                else
                {
                    return VideoGalleryServiceResult.Failure;
                }
            }
            catch (Exception ex)
            {
                ex.Tag(nameof(PickVideo));
                return VideoGalleryServiceResult.Failure;
            }
        }

        private async Task<VideoGalleryServiceResult> PerformPickVideo()
        {
            var file = await CrossMedia.Current.PickVideoAsync();

            // On this path both properties keep whatever an earlier successful pick stored.
            if (file == null)
            {
                _analyticsService.TagWarning(new Exception("AndroidVideoGalleryService : File Null"), nameof(PerformPickVideo));
                // A null file means the user left the picker, so it reports VideoNull rather than
                // Failure.
                return VideoGalleryServiceResult.VideoNull;
            }

            try
            {
                // VideoPath is set before the read, so the catch below clears both properties to
                // avoid leaving a path with no matching data.
                VideoPath = file.Path;
                // The whole video is held in memory, and Base64 grows it by a third: 3 MB of bytes
                // becomes a 4 MB string.
                var bytes = File.ReadAllBytes(file.Path);
                VideoAsBase64String = Convert.ToBase64String(bytes);
                return VideoGalleryServiceResult.Success;
            }
            catch (Exception ex)
            {
                ex.Tag(nameof(PerformPickVideo));
                VideoPath = string.Empty;
                VideoAsBase64String = string.Empty;
                return VideoGalleryServiceResult.Failure;
            }
        }
    }
}
