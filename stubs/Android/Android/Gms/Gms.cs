// Stands in for Xamarin.GooglePlayServices: whether Play services are on the device (host-settable
// GoogleApiAvailability.Instance.Status, present by default) and the Vision types the face tracker
// is built from (Tracker, MultiProcessor.IFactory, CameraSource; there is no camera).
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
    }

    public class MultiProcessor : Java.Lang.Object
    {
        private MultiProcessor()
        {
        }

        public interface IFactory
        {
            Tracker Create(Java.Lang.Object item);
        }
    }

    public class CameraSource : Java.Lang.Object
    {
        private CameraSource()
        {
        }
    }
}
