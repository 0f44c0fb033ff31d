/*
 * Exposes the Pause action to bindings as an ICommand, with an availability flag, a run method,
 * and label text and image strings.
 */
using System.Windows.Input;

namespace Quavilix.Sorbet.ViewModel.Interfaces.Commanders
{
    public interface IPauseCommander
    {
        ICommand PerformPause { get; }
        bool CanExecutePause { get; }
        void ExecutePause();
        string PauseCommandText { get; }
        string PauseCommandImage { get; }
    }
}
