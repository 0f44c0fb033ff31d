/*
 * Enumerates how a scanned value was obtained, with NotSet as the zero default.
 */
namespace Quavilix.Sorbet.Model
{
    public enum ScanSource
    {
        NotSet = 0,
        Scanned = 1,
        ManualEntry = 2,
        Selected = 3
    }
}
