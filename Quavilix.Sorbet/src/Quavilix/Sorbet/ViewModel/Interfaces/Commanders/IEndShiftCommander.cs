/*
 * Exposes the EndShift action as an ICommand, with an availability flag, a run method and label
 * text but no image string.
 */
using System.Windows.Input;

namespace Quavilix.Sorbet.ViewModel.Interfaces.Commanders
{
    public interface IEndShiftCommander
    {
        ICommand PerformEndShift { get; }
        bool CanExecuteEndShift { get; }
        void ExecuteEndShift();
        string EndShiftCommandText { get; }
    }
}
