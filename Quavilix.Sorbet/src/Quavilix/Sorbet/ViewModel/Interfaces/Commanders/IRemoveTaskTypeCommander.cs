/*
 * Exposes the RemoveTaskType action to bindings as an ICommand, together with an availability
 * flag, a parameterless run method, and label text and image strings.
 */
using System.Windows.Input;

namespace Quavilix.Sorbet.ViewModel.Interfaces.Commanders
{
    public interface IRemoveTaskTypeCommander
    {
        ICommand PerformRemoveTaskType { get; }
        bool CanExecuteRemoveTaskType { get; }
        void ExecuteRemoveTaskType();
        string RemoveTaskTypeCommandText { get; }
        string RemoveTaskTypeCommandImage { get; }
    }
}
