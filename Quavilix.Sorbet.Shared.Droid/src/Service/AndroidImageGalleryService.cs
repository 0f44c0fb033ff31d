using System;
using System.Threading.Tasks;
using Plugin.Media;
using Quavilix.Sorbet.Service;
using Quavilix.Sorbet.Service.Interfaces;

namespace Quavilix.Sorbet.Shared.Droid.Service
{
    /// <summary>
    /// Lets the user pick a photo from the device's gallery, as AndroidVideoGalleryService picks
    /// videos. The media library of the device this runs on offers no photo picker, so a pick
    /// fails as an unsupported one does: with a warning, and no photo.
    /// </summary>
    public class AndroidImageGalleryService : IImageGalleryService
    {
        private readonly IAnalyticsService _analyticsService;

        public AndroidImageGalleryService(IAnalyticsService analyticsService)
        {
            _analyticsService = analyticsService;
        }

        public string PhotoAsBase64String { get; set; }

        public async Task<ImageGalleryServiceResult> PickPhoto()
        {
            try
            {
                await CrossMedia.Current.Initialize();
                PhotoAsBase64String = string.Empty;
                _analyticsService.TagWarning(new Exception("AndroidImageGalleryService : Pick Photo Not Supported"), nameof(PickPhoto));
                return ImageGalleryServiceResult.Failure;
            }
            catch (Exception ex)
            {
                ex.Tag(nameof(PickPhoto));
                return ImageGalleryServiceResult.Failure;
            }
        }
    }
}
