using Android.Gms.Vision;

namespace Quavilix.Sorbet.Shared.Droid.Controls
{
    /// <summary>
    /// Follows one face that the camera's face detector found, over the overlay of the camera
    /// source it came from; the activity makes one per face (MultiProcessor.IFactory.Create).
    /// </summary>
    public class GraphicFaceTracker : Tracker
    {
        public GraphicFaceTracker(GraphicOverlay overlay, CameraSource cameraSource)
        {
            Overlay = overlay;
            CameraSource = cameraSource;
        }

        public GraphicOverlay Overlay { get; }

        public CameraSource CameraSource { get; }
    }
}
