/*
 * Enumerates request kinds with implicit values, so None is zero and reordering members changes
 * their numbers.
 */
namespace Quavilix.Sorbet.Model
{
    public enum Request
    {
        None,
        Accept,
        Reject,
        ShiftStart,
        ShiftEnd,
    }
}
