/*
 * Enumerates patrol kinds, with zero reserved as the NotSet default.
 */
namespace Quavilix.Sorbet.Model
{
    public enum PatrolType
    {
        NotSet = 0,
        Patrol = 1,
        Job = 2
    }
}
