/*
 * Reports whether Google Play services can be used, sets up the Android notification channel, and
 * stores the Firebase push token on the client device. The static Context must be assigned before
 * IsAvailable or CreateNotificationChannel run, since both pass it to Android APIs.
 * AssignPushRegistrationId uses IsAvailable as its gate. All methods except IsChannelIdAvailable
 * log failures through Tag instead of throwing.
 */
using Android.App;
using Android.Content;
using Android.Gms.Common;
using Android.OS;
using Firebase.Iid;
using Quavilix.Sorbet.ViewModel.Interfaces;
using Quavilix.Sorbet.Model.Interfaces;
using Quavilix.Sorbet.Service.Interfaces;

namespace Quavilix.Sorbet.Shared.Droid.Service
{
	public class AndroidRemoteNotificationsService : IRemoteNotificationsService
	{
		private readonly IClientDevice _clientDevice;
		private readonly IPushNotificationRegistrar _pushNotificationRegistrar;

		public AndroidRemoteNotificationsService(IClientDevice clientDevice, IPushNotificationRegistrar pushNotificationRegistrar)
		{
			_clientDevice = clientDevice;
			_pushNotificationRegistrar = pushNotificationRegistrar;
		}

		public static Context Context { get; set; }

		public string ChannelId => "All";

		public string ChannelName => "All";

		public string ChannelDescription => "All";
		
		public bool IsAvailable()
		{
			try
			{
				// Any result other than Success counts as unavailable, and an exception also
				// yields false.
				var availability = GoogleApiAvailability.Instance;
				var result = availability.IsGooglePlayServicesAvailable(Context);

				return result == ConnectionResult.Success;
			}
			catch (System.Exception exception)
			{
				exception.Tag(nameof(IsAvailable));
				return false;
			}
		}
		
		public void CreateNotificationChannel()
		{
			try
			{
				// Notification channels exist only from API level 26, so on older devices the
				// method returns before creating a NotificationChannel.
				if ((int) Build.VERSION.SdkInt < 26)
				{
					return;
				}

				var description = ChannelDescription;
				var channel = new NotificationChannel(ChannelId, ChannelName, NotificationImportance.Default)
				{
					Description = description
				};

				var notificationManager = (NotificationManager) Context.GetSystemService(Context.NotificationService);
				notificationManager.CreateNotificationChannel(channel);
			}
			catch (System.Exception exception)
			{
				exception.Tag(nameof(CreateNotificationChannel));
			}
		}

		public bool IsChannelIdAvailable()
		{
			try
			{
				return (int) Build.VERSION.SdkInt >= 26;
			}
			catch (System.Exception e)
			{
				System.Console.WriteLine(e);
				throw;
			}
		}

		public void AssignPushRegistrationId()
		{
			try
			{
				// Without Play services the device's registration id is left unchanged, but the
				// completion event is still raised so listeners are not left waiting. It is
				// skipped only if an exception is thrown before it.
				if (IsAvailable())
				{
					_clientDevice.PushRegistrationId = FirebaseInstanceId.Instance.Token;
				}
				_pushNotificationRegistrar.RaisePushNotificationRegistrationCompleted();
			}
			catch (System.Exception exception)
			{
				exception.Tag(nameof(AssignPushRegistrationId));
			}
		}

		internal static readonly int NotificationId = 100;
    }
}
