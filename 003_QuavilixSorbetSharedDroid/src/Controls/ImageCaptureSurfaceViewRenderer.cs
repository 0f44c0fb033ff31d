using Android.Gms.Vision;

namespace Quavilix.Sorbet.Shared.Droid.Controls
{
    /// <summary>
    /// Shows the camera for face logon and registration. The tracker factory (the activity), the
    /// overlay and the camera source are shared statically with the factory. The device this
    /// runs on has no camera or screen, so no camera source is ever opened and both stay null.
    /// </summary>
    public class ImageCaptureSurfaceViewRenderer
    {
        public static MultiProcessor.IFactory Factory { get; set; }

        public static GraphicOverlay GraphicOverlay { get; set; }

        public static CameraSource CameraSource { get; set; }
    }
}
