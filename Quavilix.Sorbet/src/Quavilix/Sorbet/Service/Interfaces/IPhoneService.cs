/*
 * Declares call, text message and email actions that take plain string arguments.
 */
namespace Quavilix.Sorbet.Service.Interfaces
{
	public interface IPhoneService
	{
        void Call(string person, string number);
		void Sms(string number, string message);
		void Email(string recipient, string subject, string body);
    }
}
