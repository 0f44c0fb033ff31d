/*
 * Exposes a shift-data ICommand together with a bool gate, a parameterless execute method, and
 * text and image strings.
 */
using System.Windows.Input;

namespace Quavilix.Sorbet.ViewModel.Interfaces.Commanders
{
    public interface IShiftDataCommander
    {
        ICommand PerformShiftData { get; }

        bool CanExecuteShiftData { get; }

        void ExecuteShiftData();

        string ShiftDataCommandText { get; }

        string ShiftDataCommandImage { get; }
    }
}
