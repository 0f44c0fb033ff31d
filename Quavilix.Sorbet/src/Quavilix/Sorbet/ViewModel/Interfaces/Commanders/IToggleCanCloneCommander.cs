using System.Windows.Input;

namespace Quavilix.Sorbet.ViewModel.Interfaces.Commanders
{
    /// <summary>
    /// Toggle command for the can-clone setting, exposing an ICommand, a bool gate, a parameterless
    /// execute method, and both text and image strings.
    /// </summary>
    public interface IToggleCanCloneCommander
    {
        ICommand PerformToggleCanClone { get; }

        bool CanExecuteToggleCanClone { get; }

        void ExecuteToggleCanClone();

        string ToggleCanCloneCommandText { get; }

        string ToggleCanCloneCommandImage { get; }
    }
}
