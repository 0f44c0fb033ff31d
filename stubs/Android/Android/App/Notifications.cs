// Stands in for Mono.Android's Android.App.Notification, NotificationManager and
// NotificationChannel: what the app posts is kept as plain data for the host to read
// (NotificationManager.Posted, by id; Channels). As on Android 8 and later, a notification whose
// channel was not created is not shown. Host entry: Tap(id) sends its content intent.
using System.Collections.Generic;
using Android.Content;

namespace Android.App
{
    public class Notification : Java.Lang.Object
    {
        public string Title { get; internal set; }

        public string Text { get; internal set; }

        public string Ticker { get; internal set; }

        public string ChannelId { get; internal set; }

        public int SmallIcon { get; internal set; }

        public Android.Graphics.Bitmap LargeIcon { get; internal set; }

        public PendingIntent ContentIntent { get; internal set; }

        public bool AutoCancel { get; internal set; }

        public long[] Vibrate { get; internal set; }

        public Android.Net.Uri Sound { get; internal set; }

        public void SetLatestEventInfo(Context context, string contentTitle, string contentText, PendingIntent contentIntent)
        {
            Title = contentTitle;
            Text = contentText;
            ContentIntent = contentIntent;
        }
    }

    public class NotificationManager : Java.Lang.Object
    {
        private readonly Dictionary<int, Notification> _posted = new Dictionary<int, Notification>();
        private readonly List<NotificationChannel> _channels = new List<NotificationChannel>();

        private NotificationManager()
        {
        }

        internal static NotificationManager System { get; } = new NotificationManager();

        public IReadOnlyDictionary<int, Notification> Posted => _posted;

        public IReadOnlyList<NotificationChannel> Channels => _channels;

        public void Notify(int id, Notification notification)
        {
            lock (_posted)
            {
                if ((int)Android.OS.Build.VERSION.SdkInt >= 26 && !_channels.Exists(c => c.Id == notification.ChannelId))
                {
                    return;
                }

                _posted[id] = notification;
            }
        }

        public void CancelAll()
        {
            lock (_posted)
            {
                _posted.Clear();
            }
        }

        /// <summary>
        /// A channel with the same id is replaced outright here. Android keeps the existing channel
        /// and changes only some of its settings, such as its name and description.
        /// </summary>
        public void CreateNotificationChannel(NotificationChannel channel)
        {
            lock (_posted)
            {
                _channels.RemoveAll(c => c.Id == channel.Id);
                _channels.Add(channel);
            }
        }

        /// <summary>The user taps the notification: its content intent is sent, and an
        /// auto-cancel notification goes away.</summary>
        public void Tap(int id)
        {
            Notification notification;
            lock (_posted)
            {
                if (!_posted.TryGetValue(id, out notification))
                {
                    return;
                }

                if (notification.AutoCancel)
                {
                    _posted.Remove(id);
                }
            }

            notification.ContentIntent?.Send();
        }
    }

    public class NotificationChannel : Java.Lang.Object
    {
        public NotificationChannel(string id, string name, NotificationImportance importance)
        {
            Id = id;
            Name = name;
            Importance = importance;
        }

        public string Id { get; }

        public string Name { get; }

        public NotificationImportance Importance { get; }

        public string Description { get; set; }
    }

    public enum NotificationImportance
    {
        Default = 3
    }
}
