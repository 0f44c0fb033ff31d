/*
 * Enumerates whether a trigger came from software or hardware, with zero as NotSet.
 */
namespace Quavilix.Sorbet.Service
{
    public enum TriggerOrigin
    {
        NotSet = 0,
        Software = 1,
        Hardware = 2
    }
}
