using Quavilix.Sorbet.Service.Interfaces;

namespace Quavilix.Sorbet.Shared.Droid.Service
{
    /// <summary>
    /// Vibrates the device for the given number of milliseconds. The device this runs on has no
    /// vibrator (Context.GetSystemService offers none), so there is nothing to drive and a
    /// feedback request has no effect.
    /// </summary>
    public class AndroidHapticFeedbackService : IHapticFeedbackService
    {
        public void Feedback(int vibrationTime = 25)
        {
        }
    }
}
