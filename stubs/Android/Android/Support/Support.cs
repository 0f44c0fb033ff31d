// Stands in for the Xamarin.Android.Support libraries: NotificationCompat.Builder and
// NotificationManagerCompat (v4: build a Notification, post it through the NotificationManager),
// AppCompatActivity with its support action bar, and the v7 Toolbar view.
using global::Android.App;
using global::Android.Content;

namespace Android.Support.V4.App
{
    public sealed class NotificationManagerCompat : Java.Lang.Object
    {
        private readonly NotificationManager _manager;

        private NotificationManagerCompat(NotificationManager manager)
        {
            _manager = manager;
        }

        public static NotificationManagerCompat From(Context context)
        {
            return new NotificationManagerCompat((NotificationManager)context.GetSystemService(Context.NotificationService));
        }

        public void Notify(int id, Notification notification)
        {
            _manager.Notify(id, notification);
        }
    }

    public static class NotificationCompat
    {
        public class Builder : Java.Lang.Object
        {
            private readonly Notification _notification = new Notification();

            /// <summary>
            /// The context is ignored in this stub.
            /// </summary>
            public Builder(Context context)
            {
            }

            public Builder SetContentTitle(string title)
            {
                _notification.Title = title;
                return this;
            }

            public Builder SetContentText(string text)
            {
                _notification.Text = text;
                return this;
            }

            public Builder SetTicker(string tickerText)
            {
                _notification.Ticker = tickerText;
                return this;
            }

            public Builder SetAutoCancel(bool autoCancel)
            {
                _notification.AutoCancel = autoCancel;
                return this;
            }

            public Builder SetSmallIcon(int icon)
            {
                _notification.SmallIcon = icon;
                return this;
            }

            public Builder SetLargeIcon(global::Android.Graphics.Bitmap icon)
            {
                _notification.LargeIcon = icon;
                return this;
            }

            public Builder SetContentIntent(PendingIntent intent)
            {
                _notification.ContentIntent = intent;
                return this;
            }

            public Builder SetChannelId(string channelId)
            {
                _notification.ChannelId = channelId;
                return this;
            }

            public Builder SetVibrate(long[] pattern)
            {
                _notification.Vibrate = pattern;
                return this;
            }

            public Builder SetSound(global::Android.Net.Uri sound)
            {
                _notification.Sound = sound;
                return this;
            }

            /// <summary>
            /// Every call returns the same Notification object, so setters called after Build
            /// change notifications already built; the support library builds a new Notification on
            /// each call.
            /// </summary>
            public Notification Build()
            {
                return _notification;
            }
        }
    }
}

namespace Android.Support.V7.App
{
    public class AppCompatActivity : global::Android.App.Activity
    {
        /// <summary>The toolbar acting as the action bar (null for none).</summary>
        public global::Android.Support.V7.Widget.Toolbar SupportToolbar { get; private set; }

        public void SetSupportActionBar(global::Android.Support.V7.Widget.Toolbar toolbar)
        {
            SupportToolbar = toolbar;
        }
    }
}

namespace Android.Support.V7.Widget
{
    public class Toolbar : global::Android.Views.View
    {
    }
}
