// Stands in for Mono.Android's Android.Net.ConnectivityManager and NetworkInfo: whether the device
// has a network. The network is the device's, so the host switches it (Connected) and broadcasts
// ConnectivityAction, as Android does when the network comes or goes.
namespace Android.Net
{
    public sealed class ConnectivityManager : Java.Lang.Object
    {
        public const string ConnectivityAction = "android.net.conn.CONNECTIVITY_CHANGE";

        private ConnectivityManager()
        {
        }

        internal static ConnectivityManager System { get; } = new ConnectivityManager();

        /// <summary>Set by the host; the device starts with a network.</summary>
        public bool Connected { get; set; } = true;

        /// <summary>The network in use; null when there is none.</summary>
        public NetworkInfo ActiveNetworkInfo => Connected ? new NetworkInfo() : null;
    }

    public sealed class NetworkInfo : Java.Lang.Object
    {
        internal NetworkInfo()
        {
        }

        public bool IsConnected => true;
    }
}
