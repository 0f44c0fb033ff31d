using Android.Content;
using Android.Gms.Vision;
using Android.Gms.Vision.Faces;
using Quavilix.Sorbet.Service;
using Quavilix.Sorbet.Shared.Droid.Controls;
using Quavilix.Sorbet.View.Controls;
using Quavilix.Sorbet.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(ImageCaptureSurfaceView), typeof(ImageCaptureSurfaceViewRenderer))]

namespace Quavilix.Sorbet.Shared.Droid.Controls
{
    /// <summary>
    /// Shows the camera for face logon and registration. The tracker factory (the activity), the
    /// overlay and the camera source are shared statically with the factory. When the camera page
    /// shows, LiveCamHelper is set up from the configuration's face key and endpoint, in the page
    /// view model's mode and with its logon, and its results go to the view model; the camera
    /// starts, and each face it sees goes to the face service (GraphicFaceTracker).
    /// </summary>
    public class ImageCaptureSurfaceViewRenderer : ViewRenderer<ImageCaptureSurfaceView, GraphicOverlay>
    {
        private ImageCaptureViewModel _viewModel;

        public ImageCaptureSurfaceViewRenderer(Context context) : base(context)
        {
        }

        public static MultiProcessor.IFactory Factory { get; set; }

        public static GraphicOverlay GraphicOverlay { get; set; }

        public static CameraSource CameraSource { get; set; }

        protected override void OnElementChanged(ElementChangedEventArgs<ImageCaptureSurfaceView> e)
        {
            base.OnElementChanged(e);

            _viewModel = e.NewElement?.BindingContext as ImageCaptureViewModel;
            if (_viewModel == null)
            {
                return;
            }

            GraphicOverlay = new GraphicOverlay();
            SetNativeControl(GraphicOverlay);

            var viewModel = _viewModel;
            void Show(string message, string color)
            {
                viewModel.Message = message;
                viewModel.BackgroundColor = color;
            }

            var config = viewModel.ModelService.Config;
            LiveCamHelper.Init(config?.FaceApiKey, config?.FaceApiEndpoint);
            LiveCamHelper.Mode = viewModel.LiveCamHelperMode;
            LiveCamHelper.Logon = viewModel.Logon;

            LiveCamHelper.FaceDetectionInProgressCallback = () => Show(TermValue.FaceDetectionInProgressMessage, TermValue.FaceDetectionInProgressColor);
            LiveCamHelper.FaceIdentificationInProgressCallback = () => Show(TermValue.FaceIdentificationInProgressMessage, TermValue.FaceIdentificationInProgressColor);
            LiveCamHelper.FaceRecognisedCallback = () => Show(TermValue.FaceRecognisedMessage, TermValue.FaceRecognisedColor);
            LiveCamHelper.FaceUnknownDetectedCallback = () => Show(TermValue.FaceUnknownDetectedMessage, TermValue.FaceUnknownDetectedColor);
            LiveCamHelper.FaceDetectionFailureCallback = viewModel.SendFaceDetectionFailureMessage;
            LiveCamHelper.FaceRegisteredCallback = () =>
            {
                StopCamera();
                viewModel.SendFaceRegisteredMessage();
            };
            // The camera stays stopped while the logon runs; the view model's ready action starts
            // it again once the result has shown.
            LiveCamHelper.FaceLogonAttemptedCallback = logon =>
            {
                StopCamera();
                Show(TermValue.FaceLogonAttemptedMessage, TermValue.FaceLogonAttemptedColor);
                viewModel.Logon = logon;
                viewModel.PerformLogon.Execute(null);
            };

            viewModel.ReadyAction = () => CameraSource?.Start();
            viewModel.StopCameraAction = StopCamera;
            viewModel.SwitchCameraAction = SwitchCamera;

            StartCamera(CameraSource.CameraFacingFront);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && _viewModel != null)
            {
                _viewModel.ReadyAction = null;
                _viewModel.StopCameraAction = null;
                _viewModel.SwitchCameraAction = null;
                _viewModel = null;
                CameraSource?.Release();
                CameraSource = null;
                GraphicOverlay = null;
            }

            base.Dispose(disposing);
        }

        private void StartCamera(int facing)
        {
            var detector = new FaceDetector.Builder(Context).Build();
            detector.SetProcessor(new MultiProcessor.Builder(Factory).Build());
            CameraSource = new CameraSource.Builder(Context, detector).SetFacing(facing).Build();
            CameraSource.Start();
        }

        private void StopCamera()
        {
            CameraSource?.Stop();
        }

        private void SwitchCamera()
        {
            var facing = CameraSource?.CameraFacing == CameraSource.CameraFacingFront ? CameraSource.CameraFacingBack : CameraSource.CameraFacingFront;
            CameraSource?.Release();
            StartCamera(facing);
        }
    }
}
