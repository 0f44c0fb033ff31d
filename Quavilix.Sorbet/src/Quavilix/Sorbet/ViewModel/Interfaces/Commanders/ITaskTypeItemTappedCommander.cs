/*
 * Exposes a task-type item-tapped ICommand, its bool gate and a parameterless execute method, with
 * no text or image strings.
 */
using System.Windows.Input;

namespace Quavilix.Sorbet.ViewModel.Interfaces.Commanders
{
    public interface ITaskTypeItemTappedCommander
    {
        ICommand PerformTaskTypeItemTapped { get; }

        bool CanExecuteTaskTypeItemTapped { get; }

        void ExecuteTaskTypeItemTapped();
    }
}
