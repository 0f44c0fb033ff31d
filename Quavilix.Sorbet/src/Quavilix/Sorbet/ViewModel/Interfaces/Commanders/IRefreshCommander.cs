/*
 * Exposes the Refresh action to bindings as an ICommand, with an availability flag, a run method,
 * and label text and image strings.
 */
using System.Windows.Input;

namespace Quavilix.Sorbet.ViewModel.Interfaces.Commanders
{
    public interface IRefreshCommander
    {
        ICommand PerformRefresh { get; }
        bool CanExecuteRefresh { get; }
        void ExecuteRefresh();
        string RefreshCommandText { get; }
        string RefreshCommandImage { get; }
    }
}
