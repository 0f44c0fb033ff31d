/*
 * Plays a short bundled sound for success and error notifications through a MediaPlayer that is
 * kept and replayed while the same type repeats.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Media;
using Quavilix.Sorbet.Model;
using Quavilix.Sorbet.Service.Interfaces;

namespace Quavilix.Sorbet.Shared.Droid.Service
{
	public class AndroidSoundFeedbackService : ISoundFeedbackService
	{
		private readonly Dictionary<NotificationType, int> _rawLookup;
		private MediaPlayer _mediaPlayer;
		private NotificationType _lastNotificationType;
		public AndroidSoundFeedbackService()
		{
			_rawLookup = new Dictionary<NotificationType, int>
			{
				{ NotificationType.Success, Resource.Raw.Success },
				{ NotificationType.Error, Resource.Raw.Error }
			};
		}

		public void PlaySoundNotification(NotificationType notificationType)
		{
			try
			{
				// Types without an entry in the lookup play nothing. A new player is created only
				// when the type differs from the last one played, so alternating types rebuild it
				// on each call.
				if (_rawLookup.ContainsKey(notificationType))
				{
					if (_lastNotificationType != notificationType)
					{
						_mediaPlayer = MediaPlayer.Create(Application.Context, _rawLookup[notificationType]);
						_lastNotificationType = notificationType;
					}
					_mediaPlayer.Start();
				}
			}
			catch (Exception exception)
			{
				exception.Tag(nameof(PlaySoundNotification));
			}
		}

	}
}
