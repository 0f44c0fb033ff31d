/*
 * Exposes the ManuallyCompleteShift action to bindings as an ICommand, together with its
 * availability flag, a parameterless run method, and label text and image strings for display.
 */
using System.Windows.Input;

namespace Quavilix.Sorbet.ViewModel.Interfaces.Commanders
{
    public interface IManuallyCompleteShiftCommander
    {
        ICommand PerformManuallyCompleteShift { get; }
        bool CanExecuteManuallyCompleteShift { get; }
        void ExecuteManuallyCompleteShift();
        string ManuallyCompleteShiftCommandText { get; }
        string ManuallyCompleteShiftCommandImage { get; }
    }
}
