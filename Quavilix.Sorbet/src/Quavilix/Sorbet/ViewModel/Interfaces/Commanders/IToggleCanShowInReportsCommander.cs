using System.Windows.Input;

namespace Quavilix.Sorbet.ViewModel.Interfaces.Commanders
{
    /// <summary>
    /// Toggle command for whether something can show in reports, exposing an ICommand, a bool gate,
    /// a parameterless execute method, and both the text and image strings used to present it.
    /// </summary>
    public interface IToggleCanShowInReportsCommander
    {
        ICommand PerformToggleCanShowInReports { get; }

        bool CanExecuteToggleCanShowInReports { get; }

        void ExecuteToggleCanShowInReports();

        string ToggleCanShowInReportsCommandText { get; }

        string ToggleCanShowInReportsCommandImage { get; }
    }
}
