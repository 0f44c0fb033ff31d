/*
 * Enumerates job states with gaps in their values: one, four and five have no named member.
 */
namespace Quavilix.Sorbet.Model
{
    public enum RunSheetJobStatus
    {
        Pending = 0,
        InProgress = 2,
        Completed = 3,
        Accepted = 6,
        Rejected = 7
    }
}
