/*
 * Exposes the LogOff action to bindings as an ICommand, with an availability flag, a run method,
 * and label text and image strings.
 */
using System.Windows.Input;

namespace Quavilix.Sorbet.ViewModel.Interfaces.Commanders
{
    public interface ILogOffCommander
    {
        ICommand PerformLogOff { get; }
        bool CanExecuteLogOff { get; }
        void ExecuteLogOff();
        string LogOffCommandText { get; }
        string LogOffCommandImage { get; }
    }
}
