/*
 * Absence states with explicit values, so reordering the members keeps their numbers.
 */
namespace Quavilix.Sorbet.Model
{
    /// <summary>
    /// Absence status.
    /// </summary>
    public enum AbsenceStatus
    {
        Planned = 0,
        Completed = 1,
        InProgress = 2,
        Deleted = 3,
        Requested = 4,
        Rejected = 5
    }
}
