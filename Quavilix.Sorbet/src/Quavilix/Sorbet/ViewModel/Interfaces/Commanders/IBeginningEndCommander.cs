/*
 * Exposes the BeginningEnd action to bindings as an ICommand, together with its availability flag,
 * a parameterless run method, and label text and image strings.
 */
using System.Windows.Input;

namespace Quavilix.Sorbet.ViewModel.Interfaces.Commanders
{
    public interface IBeginningEndCommander
    {
        ICommand PerformBeginningEnd { get; }
        bool CanExecuteBeginningEnd { get; }
        void ExecuteBeginningEnd();
        string BeginningEndCommandText { get; }
        string BeginningEndCommandImage { get; }
    }
}
