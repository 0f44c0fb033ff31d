/*
 * Exposes the ReviewTaskType action to bindings as an ICommand, together with an availability
 * flag, a parameterless run method, and label text and image strings.
 */
using System.Windows.Input;

namespace Quavilix.Sorbet.ViewModel.Interfaces.Commanders
{
    public interface IReviewTaskTypeCommander
    {
        ICommand PerformReviewTaskType { get; }
        bool CanExecuteReviewTaskType { get; }
        void ExecuteReviewTaskType();
        string ReviewTaskTypeCommandText { get; }
        string ReviewTaskTypeCommandImage { get; }
    }
}
