/*
 * Speaks a given text string; the call returns void, so it gives no completion result.
 */
namespace Quavilix.Sorbet.Service.Interfaces
{
	public interface ITextToSpeechService
	{
		void Speak(string text);
	}
}
