using System.Windows.Input;

namespace Quavilix.Sorbet.ViewModel.Interfaces.Commanders
{
    /// <summary>
    /// Toggle command for state, with an ICommand, a bool gate, a parameterless execute method, and
    /// an image string only.
    /// </summary>
    public interface IToggleStateCommander
    {
        ICommand PerformToggleState { get; }

        bool CanExecuteToggleState { get; }

        void ExecuteToggleState();

        string ToggleStateCommandImage { get; }
    }
}
