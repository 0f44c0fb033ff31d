/*
 * Forwards each call, text and email, with its arguments unchanged and in the same order, to the
 * IExternalCommunicationService it is given, and keeps no state of its own. Nothing is checked or
 * changed on the way.
 */
using Quavilix.Sorbet.Service.Interfaces;

namespace Quavilix.Sorbet.Shared.Droid.Service
{
    /// <summary>
    /// The phone's call, text and email apps, reached as AndroidExternalCommunicationService
    /// reaches them.
    /// </summary>
    public class AndroidPhoneService : IPhoneService
    {
        private readonly IExternalCommunicationService _externalCommunicationService;

        /// <summary>
        /// The service is stored as given, so a null one fails only at the first Call, Sms or
        /// Email, as a NullReferenceException.
        /// </summary>
        public AndroidPhoneService(IExternalCommunicationService externalCommunicationService)
        {
            _externalCommunicationService = externalCommunicationService;
        }

        public void Call(string person, string number)
        {
            _externalCommunicationService.Call(person, number);
        }

        public void Sms(string number, string message)
        {
            _externalCommunicationService.Sms(number, message);
        }

        public void Email(string recipient, string subject, string body)
        {
            _externalCommunicationService.Email(recipient, subject, body);
        }
    }
}
