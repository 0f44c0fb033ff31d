/*
 * Exposes the RemoveTaskTypeStep action to bindings as an ICommand, together with its availability
 * flag, a parameterless run method, and label text and image strings.
 */
using System.Windows.Input;

namespace Quavilix.Sorbet.ViewModel.Interfaces.Commanders
{
    public interface IRemoveTaskTypeStepCommander
    {
        ICommand PerformRemoveTaskTypeStep { get; }
        bool CanExecuteRemoveTaskTypeStep { get; }
        void ExecuteRemoveTaskTypeStep();
        string RemoveTaskTypeStepCommandText { get; }
        string RemoveTaskTypeStepCommandImage { get; }
    }
}
