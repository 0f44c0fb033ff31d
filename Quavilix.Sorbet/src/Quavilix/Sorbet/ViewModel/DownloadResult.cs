/*
 * Download outcomes, including a success that skips navigation; Failure is the default.
 */
namespace Quavilix.Sorbet.ViewModel
{
    public enum DownloadResult
    {
        Failure,
        Success,
        SuccessWithoutNavigation
    }
}
