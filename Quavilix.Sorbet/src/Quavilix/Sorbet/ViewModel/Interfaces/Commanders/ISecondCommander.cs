/*
 * Pairs the "Second" ICommand with a bool gate, a parameterless execute method, and text and image
 * strings for display.
 */
using System.Windows.Input;

namespace Quavilix.Sorbet.ViewModel.Interfaces.Commanders
{
    public interface ISecondCommander
    {
        ICommand PerformSecond { get; }

        bool CanExecuteSecond { get; }

        void ExecuteSecond();

        string SecondCommandText { get; }

        string SecondCommandImage { get; }
    }
}
