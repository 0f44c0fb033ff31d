/*
 * Exposes the RequestOvertime action to bindings as an ICommand, together with an availability
 * flag, a parameterless run method, and label text and image strings.
 */
using System.Windows.Input;

namespace Quavilix.Sorbet.ViewModel.Interfaces.Commanders
{
    public interface IRequestOvertimeCommander
    {
        ICommand PerformRequestOvertime { get; }
        bool CanExecuteRequestOvertime { get; }
        void ExecuteRequestOvertime();
        string RequestOvertimeCommandText { get; }
        string RequestOvertimeCommandImage { get; }
    }
}
