/*
 * Declares calling, texting and emailing; Sms takes an optional confirmation flag that defaults to
 * false.
 */
namespace Quavilix.Sorbet.Providers.Interfaces
{
    public interface IPhoneServiceProvider
    {
        void Call(string person, string number);

        void Sms(string number, string message, bool confirmationRequired = false);

        void Email(string recipient, string subject, string body);
    }
}
