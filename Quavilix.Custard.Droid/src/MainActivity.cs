/*
 * Adapts the shared main activity to this app: it supplies the analytics session, version and
 * identifier, and wires Android services. RegisterServices publishes the activity to the remote
 * notifications service before registering it, then runs the shared registrations.
 * RegisterForPushNotifications runs the shared step first, then sets the icon used by
 * AlarmReceiver and the Firebase messaging service, and the activity type. Reminder add and remove
 * delegate to ShiftItemReminder, with AlarmReceiver given as the receiver type when adding.
 */
using Android.App;
using Android.Content;
using Android.Runtime;
using Quavilix.Sorbet.Shared.Droid;
using Quavilix.Sorbet.Shared.Droid.Interfaces;
using Quavilix.Sorbet.Model;
using Quavilix.Sorbet.Shared.Droid.Service;
using Quavilix.Sorbet.Service.Interfaces;
using Quavilix.Sorbet.ViewModel;
using GalaSoft.MvvmLight.Ioc;
using System.Reflection;

namespace Quavilix.Custard.Droid
{
	/// <summary>
	/// Listing ScreenSize and Orientation keeps Android from recreating the activity when the
	/// screen size or orientation changes.
	/// </summary>
	[Activity(Label = "Quavilix.Custard", ScreenOrientation = Android.Content.PM.ScreenOrientation.UserPortrait, ConfigurationChanges = Android.Content.PM.ConfigChanges.ScreenSize | Android.Content.PM.ConfigChanges.Orientation)]
	public class MainActivity : SharedMainActivity, IShiftItemReminderIntentProvider
	{
		#region IShiftItemReminderIntentProvider implementation
		/// <summary>
		/// Each due, late and very-late stage of check calls, shift starts and shift ends has its
		/// own settable pending intent here: nine in total.
		/// </summary>
		public PendingIntent DueCheckCallIntent { get; set; }

		public PendingIntent LateCheckCallIntent { get; set; }

		public PendingIntent VeryLateCheckCallIntent { get; set; }

		public PendingIntent DueShiftStartIntent { get; set; }

		public PendingIntent LateShiftStartIntent { get; set; }

		public PendingIntent VeryLateShiftStartIntent { get; set; }

		public PendingIntent DueShiftEndIntent { get; set; }

		public PendingIntent LateShiftEndIntent { get; set; }

		public PendingIntent VeryLateShiftEndIntent { get; set; }
		#endregion

		protected override void StartAnalyticsService()
		{			
			var analyticsService = SimpleIoc.Default.GetInstance<IAnalyticsService>();  
			analyticsService.CreateSession("YOUR_ANALYTICS_APP_ID");
		}
	
		public override string ApplicationVersion
		{
			get { return Assembly.GetExecutingAssembly().GetName().Version.ToString(); }
		}
	
		public override int ApplicationIdentifier
		{
			get { return 2; }
		}

		public override void Add (ShiftItemReminder shiftItemReminder)
		{
			shiftItemReminder.Add (this, typeof(AlarmReceiver));
		}

		public override void Remove (ShiftItemReminder shiftItemReminder)
		{
			// Unlike Add, removal takes no receiver type.
			shiftItemReminder.Remove (this);
		}

		protected override void RegisterServices ()
		{
			// Set before registration, so the static context is already in place whenever the
			// service is resolved.
			AndroidRemoteNotificationsService.Context = this;
			SimpleIoc.Default.RegisterWithCheck<IRemoteNotificationsService, AndroidRemoteNotificationsService>();
			// Runs last, so the Android notifications service is already registered when the
			// shared registrations run.
			base.RegisterServices ();
		}

		public override void RegisterForPushNotifications ()
		{
			base.RegisterForPushNotifications ();
			// Set after the base call, so these values are in place once the shared registration
			// step has finished.
			AndroidFirebaseMessagingService.Icon = Resource.Drawable.Icon;
			AlarmReceiver.Icon = Resource.Drawable.Icon;
			AndroidFirebaseMessagingService.Type = typeof(MainActivity);
		}
	}
}
