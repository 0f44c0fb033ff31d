/*
 * Exposes the First action to bindings as an ICommand, with an availability flag, a run method,
 * and label text and image strings.
 */
using System.Windows.Input;

namespace Quavilix.Sorbet.ViewModel.Interfaces.Commanders
{
    public interface IFirstCommander
    {
        ICommand PerformFirst { get; }
        bool CanExecuteFirst { get; }
        void ExecuteFirst();
        string FirstCommandText { get; }
        string FirstCommandImage { get; }
    }
}
