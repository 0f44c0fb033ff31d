using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Quavilix.Sorbet.Service.Interfaces;

namespace Quavilix.Sorbet.Shared.Droid.Service
{
    /// <summary>
    /// Hands calls, texts and emails to the device's phone, messaging and mail apps through
    /// intents, so the user sees each one before it goes.
    /// </summary>
    public class AndroidExternalCommunicationService : IExternalCommunicationService
    {
        private const string ActionDial = "android.intent.action.DIAL";
        private const string ActionSendto = "android.intent.action.SENDTO";
        private const string ExtraSmsBody = "sms_body";
        private const string ExtraSubject = "android.intent.extra.SUBJECT";
        private const string ExtraText = "android.intent.extra.TEXT";

        /// <summary>
        /// Opens the dialer with the number; the person's name is not part of a dial request.
        /// </summary>
        public void Call(string person, string number)
        {
            Start(new Intent(ActionDial).SetDataAndType(Android.Net.Uri.Parse("tel:" + number), null));
        }

        /// <summary>
        /// Opens the messaging app with the text. The device can only send a text that way, so
        /// one sent without confirmation is confirmed by the user too.
        /// </summary>
        public void Sms(string number, string message, bool confirmationRequired = false)
        {
            Start(new Intent(ActionSendto).SetDataAndType(Android.Net.Uri.Parse("smsto:" + number), null).PutExtra(ExtraSmsBody, message));
        }

        public void Email(string recipient, string subject, string body)
        {
            Email(new List<string> { recipient }, subject, body);
        }

        public void Email(List<string> recipients, string subject, string body)
        {
            var mailTo = Android.Net.Uri.Parse("mailto:" + string.Join(",", recipients));
            Start(new Intent(ActionSendto).SetDataAndType(mailTo, null).PutExtra(ExtraSubject, subject).PutExtra(ExtraText, body));
        }

        private static void Start(Intent intent)
        {
            try
            {
                Application.Context.StartActivity(intent);
            }
            catch (Exception exception)
            {
                exception.Tag(nameof(Start));
            }
        }
    }
}
