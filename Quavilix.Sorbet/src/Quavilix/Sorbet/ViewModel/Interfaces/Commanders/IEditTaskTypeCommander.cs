/*
 * Exposes the EditTaskType action to bindings as an ICommand, together with an availability flag,
 * a parameterless run method, and label text and image strings.
 */
using System.Windows.Input;

namespace Quavilix.Sorbet.ViewModel.Interfaces.Commanders
{
    public interface IEditTaskTypeCommander
    {
        ICommand PerformEditTaskType { get; }
        bool CanExecuteEditTaskType { get; }
        void ExecuteEditTaskType();
        string EditTaskTypeCommandText { get; }
        string EditTaskTypeCommandImage { get; }
    }
}
