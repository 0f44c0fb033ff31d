/*
 * Exposes a settable flag that allows or blocks haptic feedback.
 */
namespace Quavilix.Sorbet.ViewModel
{
    public interface IAllowHapticFeedbackProvider
	{
		bool AllowHapticFeedback { get; set; }
	}
}
