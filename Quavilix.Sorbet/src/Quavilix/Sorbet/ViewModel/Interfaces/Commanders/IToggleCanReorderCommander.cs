using System.Windows.Input;

namespace Quavilix.Sorbet.ViewModel.Interfaces.Commanders
{
    /// <summary>
    /// Toggle command for the can-reorder setting, exposing an ICommand, a bool gate, a
    /// parameterless execute method, and both the text and image strings.
    /// </summary>
    public interface IToggleCanReorderCommander
    {
        ICommand PerformToggleCanReorder { get; }

        bool CanExecuteToggleCanReorder { get; }

        void ExecuteToggleCanReorder();

        string ToggleCanReorderCommandText { get; }

        string ToggleCanReorderCommandImage { get; }
    }
}
