/*
 * Turns each incoming Firebase Cloud Messaging message into a PushNotification and posts it as a
 * system notification. When the app's main activity is on top, it also hands the notification to
 * an IPushNotificationForwarder resolved from SimpleIoc. OnMessageReceived picks the foreground or
 * background path, and both go through HandleMessage. HandleMessage stores the notification in the
 * static PushNotification and builds the tap intent from the static Type, then RaiseNotification
 * posts it with the static Icon. Any exception while handling a message is tagged and that message
 * is dropped.
 */
using Android.App;
using Android.Content;
using Android.Util;
using Firebase.Messaging;
using GalaSoft.MvvmLight.Ioc;
using Quavilix.Sorbet.Model;
using Quavilix.Sorbet.Model.Interfaces;
using Quavilix.Sorbet.Service.Interfaces;
using Quavilix.Sorbet.ViewModel.Interfaces;
using System;
using System.Linq;

namespace Quavilix.Sorbet.Shared.Droid.Service
{
    public class AndroidFirebaseMessagingService : FirebaseMessagingService
    {
        /// <summary>
        /// Fetched again from ApplicationContext on every message; it carries no state from one
        /// call to the next.
        /// </summary>
        private ActivityManager _activityManager;

        /// <summary>
        /// Small icon used for every posted notification; static so app code can set it once for
        /// all service instances.
        /// </summary>
        public static int Icon { get; set; }
        /// <summary>
        /// Activity type that the notification's tap intent targets, passed to CreatePendingIntent.
        /// </summary>
        public static Type Type { get; set; }
        /// <summary>
        /// Last successfully converted notification, overwritten by each new one; a message that
        /// yields null leaves it unchanged.
        /// </summary>
        public static PushNotification PushNotification { get; set; }

        /// <summary>
        /// Called when there is a data message sent from the FCM server.
        /// </summary>
        /// <param name="remoteMessage">FCM message received.</param>
        public override void OnMessageReceived(RemoteMessage remoteMessage)
        {
            try
            {
                _activityManager = ActivityManager.FromContext(ApplicationContext);
                // Asks for at most one task, the one in front, and its TopActivity decides the
                // path below.
                var currentActivity = _activityManager.GetRunningTasks(1).FirstOrDefault();

                // Counts as foreground only when the top activity belongs to this package and its
                // class name ends in ".MainActivity". Any other screen of the app, or no running
                // task reported, takes the background path: the message is still shown as a
                // notification but nothing is forwarded.
                if (currentActivity != null && currentActivity.TopActivity != null
                    && currentActivity.TopActivity.PackageName == PackageName && currentActivity.TopActivity.ClassName.EndsWith(".MainActivity"))
                {
                    // App in forground
                    HandleMessageForForeground(ApplicationContext, remoteMessage);
                }
                else
                {
                    HandleMessageForBackground(ApplicationContext, remoteMessage);
                }
            }
            catch (Exception exception)
            {
                // Swallowed after tagging, so a failing message does not crash the service.
                exception.Tag();
            }
        }

        private void HandleMessageForForeground(Context context, RemoteMessage remoteMessage)
        {
            var pushNotification = HandleMessage(context, remoteMessage);

            // When no forwarder is resolved the notification is only shown; a message that
            // converts to null is still passed on as null.
            PushNotificationForwarder?.ForwardPushNotification(pushNotification);
        }

        private void HandleMessageForBackground(Context context, RemoteMessage remoteMessage)
        {
            HandleMessage(context, remoteMessage);
        }

        /// <summary>
        /// Returns null without posting anything when the message cannot be converted; only the
        /// foreground caller uses the result.
        /// </summary>
        private PushNotification HandleMessage(Context context, RemoteMessage remoteMessage)
        {
            var pushNotification = remoteMessage.GetPushNotification();

            if (pushNotification != null)
            {
                PushNotification = pushNotification;
                Intent pendingIntent = context.CreatePendingIntent(pushNotification, Type);
                RaiseNotification(context, pendingIntent, pushNotification);
            }

            return pushNotification;
        }

        private void RaiseNotification(Context context, Intent pendingIntent, PushNotification pushNotification)
        {
            // Request code 0 with UpdateCurrent makes every notification reuse one PendingIntent,
            // whose extras are replaced by the latest intent's.
            PendingIntent contentIntent = PendingIntent.GetActivity(context, 0, pendingIntent, PendingIntentFlags.UpdateCurrent);
            var notifictionManager = (NotificationManager)GetSystemService(NotificationService);

            // Stays empty unless the remote notifications service reports that a channel id is
            // available.
            string Notification_Channel_ID = String.Empty;

            try
            {
                if (RemoteNotificationsService != null && RemoteNotificationsService.IsChannelIdAvailable())
                {
                    Notification_Channel_ID = RemoteNotificationsService.ChannelId;
                }
            }
            catch (Exception)
            {
                // Used only when reading the channel id throws.
                Notification_Channel_ID = "All";
            }

            var notification = context.CreateNotification(pushNotification, contentIntent, Icon, Notification_Channel_ID);
            // Sets the title, text and tap intent again on the built notification.
            notification.SetLatestEventInfo(context, pushNotification.Title, pushNotification.Message, contentIntent);
            // With the fixed id 0, each new notification replaces the one still shown instead of
            // adding another.
            notifictionManager.Notify(0, notification);
        }

        /// <summary>
        /// Resolved from the container on every access, so registration can happen after the
        /// service starts.
        /// </summary>
        public IPushNotificationForwarder PushNotificationForwarder
        {
            get { return SimpleIoc.Default.GetInstance<IPushNotificationForwarder>(); }
        }

        public IRemoteNotificationsService RemoteNotificationsService
        {
            get { return SimpleIoc.Default.GetInstance<IRemoteNotificationsService>(); }
        }
    }
}
