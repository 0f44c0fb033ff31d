/*
 * Enumerates job activity states stored as a short, with Pending at zero as the default.
 */
namespace Quavilix.Sorbet.Model
{
    public enum RunSheetJobActivityStatus : short
    {
        Pending = 0,
        InProgress = 1,
        Completed = 2,
        Abandoned = 3,
        Dispatched = 4,
        Accepted = 5
    }
}
