/*
 * Plays a sound chosen by a NotificationType value.
 */
using Quavilix.Sorbet.Model;

namespace Quavilix.Sorbet.Service.Interfaces
{
    public interface ISoundFeedbackService
	{
		void PlaySoundNotification(NotificationType notificationType);
	}
}
