/*
 * Android service registered for the Firebase instance ID event. On each token refresh it takes
 * the client device from SimpleIoc, logs the old and new tokens to analytics when they differ,
 * stores the new token on the device and raises push registration completed. The registrar and
 * analytics service are resolved from SimpleIoc on every access, and each call to them is guarded
 * with the null-conditional operator.
 */
using System;
using Android.App;
using Firebase.Iid;
using GalaSoft.MvvmLight.Ioc;
using Quavilix.Sorbet.Model.Interfaces;
using Quavilix.Sorbet.ViewModel.Interfaces;
using Quavilix.Sorbet.Service.Interfaces;

namespace Quavilix.Sorbet.Shared.Droid.Service
{
    [Service]
    [IntentFilter(new[] { "com.google.firebase.INSTANCE_ID_EVENT" })]
    public class SorbetFirebaseInstanceIdService : FirebaseInstanceIdService
    {
        public override void OnTokenRefresh()
        {
            // When no client device is returned, the method exits before storing the token or
            // raising completion.
            var clientDevice = SimpleIoc.Default.GetInstance<IClientDevice>();
            if (clientDevice == null)
                return;
            try
            {
                if (clientDevice.PushRegistrationId != FirebaseInstanceId.Instance.Token)
                {
                    // The "Before" and "After" prefixes keep the two dictionary keys distinct even
                    // when both timestamps fall in the same second.
                    AnalyticsService?.TagEvent($"OnTokenRefresh : {clientDevice.UniqueIdentifier}",
                        new System.Collections.Generic.Dictionary<string, string>
                        {
                            {$"Before {DateTime.Now:s}", clientDevice.PushRegistrationId},
                            {$"After {DateTime.Now:s}", FirebaseInstanceId.Instance.Token},
                        });
                }
            }
            catch (Exception ex) {
                // A logging failure is tagged and swallowed, so the token is still stored below.
                ex.Tag("OnTokenRefresh");
            }
            // Runs whether or not the token changed, so completion is raised on every refresh that
            // finds a client device.
            clientDevice.PushRegistrationId = FirebaseInstanceId.Instance.Token;
            PushNotificationRegistrar?.RaisePushNotificationRegistrationCompleted();
        }

        public IPushNotificationRegistrar PushNotificationRegistrar => SimpleIoc.Default.GetInstance<IPushNotificationRegistrar>();
        public IAnalyticsService AnalyticsService => SimpleIoc.Default.GetInstance<IAnalyticsService>();
    }
}
