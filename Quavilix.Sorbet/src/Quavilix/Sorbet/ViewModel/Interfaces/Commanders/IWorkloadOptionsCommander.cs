using System.Windows.Input;

namespace Quavilix.Sorbet.ViewModel.Interfaces.Commanders
{
    /// <summary>
    /// Workload-options command carrying two separate bool flags, one gating execution and one
    /// gating whether it is shown, plus an ICommand, an execute method, and text and image strings.
    /// </summary>
    public interface IWorkloadOptionsCommander
    {
        ICommand PerformWorkloadOptions { get; }

        bool CanExecuteWorkloadOptions { get; }

        bool CanShowWorkloadOptions { get; }

        void ExecuteWorkloadOptions();

        string WorkloadOptionsCommandText { get; }

        string WorkloadOptionsCommandImage { get; }
    }
}
