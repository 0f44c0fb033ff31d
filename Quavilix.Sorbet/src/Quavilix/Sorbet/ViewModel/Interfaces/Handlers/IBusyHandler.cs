/*
 * A settable busy flag paired with a read-only busy text string.
 */
namespace Quavilix.Sorbet.ViewModel.Interfaces.Handlers
{
    public interface IBusyHandler
    {
        bool IsBusy { get; set; }

        string BusyText { get; }
    }
}
