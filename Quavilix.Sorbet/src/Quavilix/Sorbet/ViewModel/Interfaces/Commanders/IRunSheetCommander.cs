/*
 * Groups a run-sheet ICommand with a bool gate, a parameterless execute method, and text and image
 * strings.
 */
using System.Windows.Input;

namespace Quavilix.Sorbet.ViewModel.Interfaces.Commanders
{
    public interface IRunSheetCommander
    {
        ICommand PerformRunSheet { get; }

        bool CanExecuteRunSheet { get; }

        void ExecuteRunSheet();

        string RunSheetCommandText { get; }

        string RunSheetCommandImage { get; }
    }
}
