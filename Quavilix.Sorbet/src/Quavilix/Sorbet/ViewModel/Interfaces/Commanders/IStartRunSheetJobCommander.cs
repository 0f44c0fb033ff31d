/*
 * Exposes the ICommand for starting a run-sheet job, along with a bool gate, a parameterless
 * execute method, and text and image strings.
 */
using System.Windows.Input;

namespace Quavilix.Sorbet.ViewModel.Interfaces.Commanders
{
    public interface IStartRunSheetJobCommander
    {
        ICommand PerformStartRunSheetJob { get; }

        bool CanExecuteStartRunSheetJob { get; }

        void ExecuteStartRunSheetJob();

        string StartRunSheetJobCommandText { get; }

        string StartRunSheetJobCommandImage { get; }
    }
}
