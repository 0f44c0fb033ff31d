/*
 * Enumerates download states for run sheet jobs, with NotSet at zero as the default.
 */
namespace Quavilix.Sorbet.Model
{
    public enum RunSheetJobDownloadStatus
    {
        NotSet = 0,
        New = 1
    }
}
