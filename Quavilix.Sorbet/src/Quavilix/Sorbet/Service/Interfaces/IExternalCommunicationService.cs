/*
 * Declares calls, texts and emails, with email to one recipient or a list; the Sms flag defaults
 * to false.
 */
using System.Collections.Generic;

namespace Quavilix.Sorbet.Service.Interfaces
{
    public interface IExternalCommunicationService
    {
        void Call(string person, string number);

        void Sms(string number, string message, bool confirmationRequired = false);

        void Email(string recipient, string subject, string body);

        void Email(List<string> recipients, string subject, string body);
    }
}
