/*
 * Outcomes of scanning a shift item, with NotSet as the default.
 */
namespace Quavilix.Sorbet.ViewModel
{
    public enum ScannedShiftItemResult
    {
        NotSet,
        Failure,
        Success,
        OpenScanning
    }
}
