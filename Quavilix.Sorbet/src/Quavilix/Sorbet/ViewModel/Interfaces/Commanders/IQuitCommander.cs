/*
 * Exposes the Quit action to bindings as an ICommand, with an availability flag, a run method, and
 * label text and image strings.
 */
using System.Windows.Input;

namespace Quavilix.Sorbet.ViewModel.Interfaces.Commanders
{
    public interface IQuitCommander
    {
        ICommand PerformQuit { get; }
        bool CanExecuteQuit { get; }
        void ExecuteQuit();
        string QuitCommandText { get; }
        string QuitCommandImage { get; }
    }
}
