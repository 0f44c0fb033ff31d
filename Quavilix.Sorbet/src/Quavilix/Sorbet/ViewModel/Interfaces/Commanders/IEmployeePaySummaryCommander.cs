/*
 * Exposes the EmployeePaySummary action to bindings as an ICommand, together with its availability
 * flag, a parameterless run method, and label text and image strings.
 */
using System.Windows.Input;

namespace Quavilix.Sorbet.ViewModel.Interfaces.Commanders
{
    public interface IEmployeePaySummaryCommander
    {
        ICommand PerformEmployeePaySummary { get; }
        bool CanExecuteEmployeePaySummary { get; }
        void ExecuteEmployeePaySummary();
        string EmployeePaySummaryCommandText { get; }
        string EmployeePaySummaryCommandImage { get; }
    }
}
