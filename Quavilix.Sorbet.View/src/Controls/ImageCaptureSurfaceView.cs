namespace Quavilix.Sorbet.View.Controls
{
    /// <summary>
    /// The camera preview of the image capture page; the platform renderer draws it, as with
    /// VideoCallSurfaceView.
    /// </summary>
    public class ImageCaptureSurfaceView : Xamarin.Forms.View
    {
    }
}
