// Stands in for Xamarin.GooglePlayServices: whether Play services are on the device (host-settable
// GoogleApiAvailability.Instance.Status, present by default) and Vision's face detection: a camera
// source hands each frame it sees to a face detector, whose multiprocessor keeps a tracker (made by
// the factory) for each face found and updates it on each frame that shows the face. There is no
// lens: the host shows the started camera a picture file (CameraSource.Active.PresentImage), which
// it sees as one frame. A picture with content (more than one colour) shows one face, a plain one
// none.
using System.Collections.Generic;
using System.Linq;

namespace Android.Gms.Common
{
    public class GoogleApiAvailability : Java.Lang.Object
    {
        private GoogleApiAvailability()
        {
        }

        public static GoogleApiAvailability Instance { get; } = new GoogleApiAvailability();

        /// <summary>A ConnectionResult code: Success, or ServiceMissing on a device without them.</summary>
        public int Status { get; set; } = ConnectionResult.Success;

        public int IsGooglePlayServicesAvailable(global::Android.Content.Context context)
        {
            return Status;
        }
    }

    public static class ConnectionResult
    {
        public const int Success = 0;
        public const int ServiceMissing = 1;
    }
}

namespace Android.Gms.Vision
{
    public class Tracker : Java.Lang.Object
    {
        /// <summary>Each frame that still shows the item.</summary>
        public virtual void OnUpdate(Detector.Detections detections, Java.Lang.Object item)
        {
        }
    }

    public abstract class Detector : Java.Lang.Object
    {
        private IProcessor _processor;

        public void SetProcessor(IProcessor processor)
        {
            _processor = processor;
        }

        /// <summary>The items found in the frame, by id.</summary>
        internal abstract IDictionary<int, Java.Lang.Object> Detect(System.Drawing.Bitmap frame);

        /// <summary>Finds the frame's items and hands them to the processor; true when there were any.</summary>
        internal bool ReceiveFrame(System.Drawing.Bitmap frame)
        {
            var items = Detect(frame);
            _processor?.ReceiveDetections(new Detections(items));
            return items.Count > 0;
        }

        public sealed class Detections : Java.Lang.Object
        {
            internal Detections(IDictionary<int, Java.Lang.Object> items)
            {
                Items = items;
            }

            internal IDictionary<int, Java.Lang.Object> Items { get; }
        }

        public interface IProcessor
        {
            void ReceiveDetections(Detections detections);
        }
    }

    /// <summary>
    /// Keeps a tracker for each item from the frame it is first found in, updates it on each frame
    /// that still holds the item and drops it on the first frame that does not.
    /// </summary>
    public class MultiProcessor : Java.Lang.Object, Detector.IProcessor
    {
        private readonly IFactory _factory;
        private readonly Dictionary<int, Tracker> _trackers = new Dictionary<int, Tracker>();

        private MultiProcessor(IFactory factory)
        {
            _factory = factory;
        }

        public interface IFactory
        {
            Tracker Create(Java.Lang.Object item);
        }

        public void ReceiveDetections(Detector.Detections detections)
        {
            foreach (var gone in _trackers.Keys.Except(detections.Items.Keys).ToList())
            {
                _trackers.Remove(gone);
            }

            foreach (var item in detections.Items)
            {
                if (!_trackers.TryGetValue(item.Key, out var tracker))
                {
                    _trackers[item.Key] = tracker = _factory.Create(item.Value);
                }

                tracker.OnUpdate(detections, item.Value);
            }
        }

        public class Builder : Java.Lang.Object
        {
            private readonly IFactory _factory;

            public Builder(IFactory factory)
            {
                _factory = factory;
            }

            public MultiProcessor Build()
            {
                return new MultiProcessor(_factory);
            }
        }
    }

    /// <summary>
    /// The camera, facing front or back, handing what it sees to its detector while started.
    /// Active is the started camera (the one on screen).
    /// </summary>
    public class CameraSource : Java.Lang.Object
    {
        public const int CameraFacingBack = 0;
        public const int CameraFacingFront = 1;

        private readonly Detector _detector;
        private byte[] _frame;

        private CameraSource(Detector detector, int facing)
        {
            _detector = detector;
            CameraFacing = facing;
        }

        public static CameraSource Active { get; private set; }

        public int CameraFacing { get; }

        public CameraSource Start()
        {
            Active = this;
            return this;
        }

        public void Stop()
        {
            if (Active == this)
            {
                Active = null;
            }
        }

        public void Release()
        {
            Stop();
            _frame = null;
        }

        /// <summary>The last frame the camera saw, as a JPEG.</summary>
        public void TakePicture(IShutterCallback shutter, IPictureCallback jpeg)
        {
            shutter?.OnShutter();
            jpeg?.OnPictureTaken(_frame);
        }

        /// <summary>
        /// Host entry: the camera sees the picture in the file for one frame, which goes to the
        /// detector; true when a face was found in it.
        /// </summary>
        public bool PresentImage(string path)
        {
            using (var picture = Android.Graphics.BitmapFactory.DecodeFile(path, null))
            using (var jpeg = new System.IO.MemoryStream())
            {
                if (picture == null)
                {
                    return false;
                }

                picture.Compress(Android.Graphics.Bitmap.CompressFormat.Jpeg, 90, jpeg);
                _frame = jpeg.ToArray();
                return _detector.ReceiveFrame(picture.Image);
            }
        }

        public interface IShutterCallback
        {
            void OnShutter();
        }

        public interface IPictureCallback
        {
            void OnPictureTaken(byte[] data);
        }

        public class Builder : Java.Lang.Object
        {
            private readonly Detector _detector;
            private int _facing = CameraFacingBack;

            public Builder(Android.Content.Context context, Detector detector)
            {
                _detector = detector;
            }

            public Builder SetFacing(int facing)
            {
                _facing = facing;
                return this;
            }

            public CameraSource Build()
            {
                return new CameraSource(_detector, _facing);
            }
        }
    }
}

namespace Android.Gms.Vision.Faces
{
    public class Face : Java.Lang.Object
    {
    }

    /// <summary>
    /// Finds one face in a frame with content (more than one colour), none in a plain one.
    /// </summary>
    public class FaceDetector : Detector
    {
        private FaceDetector()
        {
        }

        internal override IDictionary<int, Java.Lang.Object> Detect(System.Drawing.Bitmap frame)
        {
            var faces = new Dictionary<int, Java.Lang.Object>();
            var first = frame.GetPixel(0, 0);
            for (var y = 0; y < frame.Height && faces.Count == 0; y++)
            {
                for (var x = 0; x < frame.Width; x++)
                {
                    if (frame.GetPixel(x, y) != first)
                    {
                        faces[0] = new Face();
                        break;
                    }
                }
            }

            return faces;
        }

        public class Builder : Java.Lang.Object
        {
            public Builder(Android.Content.Context context)
            {
            }

            public FaceDetector Build()
            {
                return new FaceDetector();
            }
        }
    }
}
