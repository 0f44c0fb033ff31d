/*
 * Exposes the Home action to bindings as an ICommand, with an availability flag, a run method, and
 * label text and image strings.
 */
using System.Windows.Input;

namespace Quavilix.Sorbet.ViewModel.Interfaces.Commanders
{
    public interface IHomeCommander
    {
        ICommand PerformHome { get; }
        bool CanExecuteHome { get; }
        void ExecuteHome();
        string HomeCommandText { get; }
        string HomeCommandImage { get; }
    }
}
