using System.Windows.Input;

namespace Quavilix.Sorbet.ViewModel.Interfaces.Commanders
{
    /// <summary>
    /// Toggle command for the can-switch setting, exposing an ICommand, a bool gate, a
    /// parameterless execute method, and both the text and image strings.
    /// </summary>
    public interface IToggleCanSwitchCommander
    {
        ICommand PerformToggleCanSwitch { get; }

        bool CanExecuteToggleCanSwitch { get; }

        void ExecuteToggleCanSwitch();

        string ToggleCanSwitchCommandText { get; }

        string ToggleCanSwitchCommandImage { get; }
    }
}
