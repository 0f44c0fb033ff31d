/*
 * Bundles a start ICommand with its bool gate, a parameterless execute method, and text and image
 * strings.
 */
using System.Windows.Input;

namespace Quavilix.Sorbet.ViewModel.Interfaces.Commanders
{
    public interface IStartCommander
    {
        ICommand PerformStart { get; }

        bool CanExecuteStart { get; }

        void ExecuteStart();

        string StartCommandText { get; }

        string StartCommandImage { get; }
    }
}
