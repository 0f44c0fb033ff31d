/*
 * Turns a received broadcast into a device notification that opens MainActivity when tapped.
 * OnReceive reads the push payload from the intent, wraps an activity intent in a pending intent,
 * takes a channel id from the remote notifications service in the IoC container when one is
 * available, then builds and posts the notification. Any exception is tagged and swallowed, so the
 * receiver never throws.
 */
using System;
using Android.App;
using Android.Content;
using Android.Support.V4.App;
using Quavilix.Sorbet;
using Quavilix.Sorbet.Service.Interfaces;
using Quavilix.Sorbet.Shared.Droid.Service;
using GalaSoft.MvvmLight.Ioc;
using Android.Graphics;

namespace Quavilix.Custard.Droid
{
	[BroadcastReceiver]
	public class AlarmReceiver : BroadcastReceiver
	{
		/// <summary>
		/// Set by MainActivity.RegisterForPushNotifications; while it is still 0, the app's own
		/// drawable is used instead.
		/// </summary>
		public static int Icon { get; set; }
						
		public override void OnReceive (Context context, Intent intent)
		{	try {
				var pushNotification = intent.GetPushNotification();
				var resultIntent = context.CreatePendingIntent(pushNotification, typeof(MainActivity));

				var resultPendingIntent = PendingIntent.GetActivity (context, 0, resultIntent, PendingIntentFlags.UpdateCurrent);

				var notificationManager = NotificationManagerCompat.From (context);

				// Stays empty when the service is missing or reports no channel id.
				var channelId = string.Empty;
				if (RemoteNotificationsService != null && RemoteNotificationsService.IsChannelIdAvailable ())
				{
					channelId = RemoteNotificationsService.ChannelId;
				}

				var notification = context.CreateNotification(pushNotification, resultPendingIntent, Icon != 0 ? Icon : Resource.Drawable.Icon, channelId);
				notification.SetLatestEventInfo (context,
					pushNotification.Title, pushNotification.Message,
					resultPendingIntent);	

				// Reusing id 0 makes each new notification replace the one already shown instead
				// of stacking.
				notificationManager.Notify (0, notification);
			}
			catch (Exception exception) {
				exception.Tag ("OnReceive", null);
			}
		}

		public IRemoteNotificationsService RemoteNotificationsService
		{
			// Resolved from the container on each access; MainActivity.RegisterServices registers
			// the Android implementation.
			get { return SimpleIoc.Default.GetInstance<IRemoteNotificationsService>(); }
		}
	}
}
