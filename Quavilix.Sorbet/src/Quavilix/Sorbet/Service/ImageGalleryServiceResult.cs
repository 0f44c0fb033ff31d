/*
 * Enumerates gallery outcomes with implicit values, so Failure is zero and the default.
 */
namespace Quavilix.Sorbet.Service
{
    public enum ImageGalleryServiceResult
    {
        Failure,
        Success,
        PhotoNull
    }
}
