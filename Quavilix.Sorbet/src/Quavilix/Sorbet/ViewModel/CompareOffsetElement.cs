/*
 * Numbers the offset parts from Minus (0) through Weeks to Seconds (5).
 */
namespace Quavilix.Sorbet.ViewModel
{
    public enum CompareOffsetElement
    {
        Minus = 0,
        Weeks = 1,
        Days = 2,
        Hours = 3,
        Minutes = 4,
        Seconds = 5
    }
}
