/*
 * Exposes the End action to bindings as an ICommand, with an availability flag, a run method, and
 * text and image strings.
 */
using System.Windows.Input;

namespace Quavilix.Sorbet.ViewModel.Interfaces.Commanders
{
    public interface IEndCommander
    {
        ICommand PerformEnd { get; }
        bool CanExecuteEnd { get; }
        void ExecuteEnd();
        string EndCommandText { get; }
        string EndCommandImage { get; }
    }
}
