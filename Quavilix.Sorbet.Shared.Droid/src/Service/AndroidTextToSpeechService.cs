/*
 * Speaks text through the TextToSpeech plugin. Speak is async void, so callers cannot await it,
 * and errors are caught and logged here instead.
 */
using Plugin.TextToSpeech;
using Quavilix.Sorbet.Service.Interfaces;

namespace Quavilix.Sorbet.Shared.Droid.Service
{
	public class AndroidTextToSpeechService : ITextToSpeechService
	{
		private readonly Plugin.TextToSpeech.TextToSpeech _textToSpeech;

		public AndroidTextToSpeechService()
		{
			_textToSpeech = new Plugin.TextToSpeech.TextToSpeech();
		}

		public async void Speak(string text)
		{
			try
			{
				await _textToSpeech.Speak(text);
			}
			catch (System.Exception exception)
			{
				exception.Tag(nameof(Speak));
			}
		}
	}
}
