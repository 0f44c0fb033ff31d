/*
 * Declares vibration feedback whose duration argument defaults to 25 when omitted.
 */
namespace Quavilix.Sorbet.Service.Interfaces
{
    public interface IHapticFeedbackService
    {
        void Feedback(int vibrationTime = 25);
    }
}
