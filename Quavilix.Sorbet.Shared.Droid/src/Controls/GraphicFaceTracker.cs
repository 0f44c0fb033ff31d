using System;
using Android.Gms.Vision;
using Quavilix.Sorbet.Service;
using Xamarin.Forms;

namespace Quavilix.Sorbet.Shared.Droid.Controls
{
    /// <summary>
    /// Follows one face that the camera's face detector found, over the overlay of the camera
    /// source it came from; the activity makes one per face (MultiProcessor.IFactory.Create).
    /// Each frame that shows the face is taken as a picture and goes to the face service
    /// (LiveCamHelper.ProcessCameraCapture) on the main thread; frames that come while a picture is
    /// still with the service are passed over.
    /// </summary>
    public class GraphicFaceTracker : Tracker, CameraSource.IPictureCallback
    {
        private volatile bool _capturing;

        public GraphicFaceTracker(GraphicOverlay overlay, CameraSource cameraSource)
        {
            Overlay = overlay;
            CameraSource = cameraSource;
        }

        public GraphicOverlay Overlay { get; }

        public CameraSource CameraSource { get; }

        public override void OnUpdate(Detector.Detections detections, Java.Lang.Object item)
        {
            if (!_capturing)
            {
                _capturing = true;
                CameraSource.TakePicture(null, this);
            }
        }

        public void OnPictureTaken(byte[] data)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    await LiveCamHelper.ProcessCameraCapture(new ImageAnalyzer(data));
                }
                catch (Exception ex)
                {
                    ex.Tag(nameof(OnPictureTaken));
                }
                finally
                {
                    _capturing = false;
                }
            });
        }
    }
}
