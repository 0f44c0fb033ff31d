/*
 * Exposes the OpenTaskType action to bindings as an ICommand, together with an availability flag,
 * a parameterless run method, and label text and image strings.
 */
using System.Windows.Input;

namespace Quavilix.Sorbet.ViewModel.Interfaces.Commanders
{
    public interface IOpenTaskTypeCommander
    {
        ICommand PerformOpenTaskType { get; }
        bool CanExecuteOpenTaskType { get; }
        void ExecuteOpenTaskType();
        string OpenTaskTypeCommandText { get; }
        string OpenTaskTypeCommandImage { get; }
    }
}
