/*
 * Enumerates run sheet states as a short, from Unassigned at zero to Abandoned at five.
 */
namespace Quavilix.Sorbet.Model
{
    public enum RunSheetStatus : short
    {
        Unassigned = 0,
        InProgress = 1,
        Completed = 2,
        Finished = 3,
        Uncompleted = 4,
        Abandoned = 5,
    }
}
