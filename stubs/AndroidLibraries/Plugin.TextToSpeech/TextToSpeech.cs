// Stands in for Plugin.TextToSpeech (Xam.Plugins.TextToSpeech): the speaker is the device's, so
// what is spoken is recorded (Spoken) and announced (Speaking) for the host to show.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Plugin.TextToSpeech
{
    public class TextToSpeech
    {
        private static readonly List<string> SpokenTexts = new List<string>();

        /// <summary>
        /// Raised with each text as it is spoken.
        /// </summary>
        public static event Action<string> Speaking;

        /// <summary>
        /// Every text spoken so far, oldest first.
        /// </summary>
        public static IReadOnlyList<string> Spoken
        {
            get
            {
                lock (SpokenTexts)
                {
                    return SpokenTexts.ToArray();
                }
            }
        }

        public Task Speak(string text)
        {
            if (text == null)
                throw new ArgumentNullException(nameof(text));

            lock (SpokenTexts)
            {
                SpokenTexts.Add(text);
            }
            Speaking?.Invoke(text);
            return Task.CompletedTask;
        }
    }
}
