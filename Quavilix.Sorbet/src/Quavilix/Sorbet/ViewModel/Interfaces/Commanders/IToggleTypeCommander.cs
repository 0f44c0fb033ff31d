using System.Windows.Input;

namespace Quavilix.Sorbet.ViewModel.Interfaces.Commanders
{
    /// <summary>
    /// Toggle command for type, with an ICommand, a bool gate, a parameterless execute method, and
    /// an image string only.
    /// </summary>
    public interface IToggleTypeCommander
    {
        ICommand PerformToggleType { get; }

        bool CanExecuteToggleType { get; }

        void ExecuteToggleType();

        string ToggleTypeCommandImage { get; }
    }
}
