/*
 * Exposes the Done action to bindings as an ICommand, with an availability flag, a run method, and
 * label text and image strings.
 */
using System.Windows.Input;

namespace Quavilix.Sorbet.ViewModel.Interfaces.Commanders
{
    public interface IDoneCommander
    {
        ICommand PerformDone { get; }
        bool CanExecuteDone { get; }
        void ExecuteDone();
        string DoneCommandText { get; }
        string DoneCommandImage { get; }
    }
}
