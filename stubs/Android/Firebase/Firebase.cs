// Stands in for Xamarin.Firebase.Messaging and Xamarin.Firebase.Iid: the messaging services the
// app derives from, and the device's registration token. A push message is plain data the host
// hands in: new RemoteMessage(data) passed to a FirebaseMessagingService's OnMessageReceived.
// FirebaseInstanceId.Instance.Token is issued once per run and host-settable.
using System.Collections.Generic;

namespace Firebase.Messaging
{
    public class FirebaseMessagingService : Android.App.Service
    {
        public virtual void OnMessageReceived(RemoteMessage message)
        {
        }
    }

    public sealed class RemoteMessage : Java.Lang.Object
    {
        public RemoteMessage(IDictionary<string, string> data)
        {
            Data = new Dictionary<string, string>(data);
        }

        public IDictionary<string, string> Data { get; }
    }
}

namespace Firebase.Iid
{
    public class FirebaseInstanceIdService : Android.App.Service
    {
        public virtual void OnTokenRefresh()
        {
        }
    }

    public sealed class FirebaseInstanceId : Java.Lang.Object
    {
        private FirebaseInstanceId()
        {
        }

        public static FirebaseInstanceId Instance { get; } = new FirebaseInstanceId();

        public string Token { get; set; } = System.Guid.NewGuid().ToString("N");
    }
}
