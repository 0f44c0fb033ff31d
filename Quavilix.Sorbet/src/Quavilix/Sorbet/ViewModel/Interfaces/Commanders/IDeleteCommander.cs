/*
 * Exposes the Delete action to bindings as an ICommand, with an availability flag, a run method,
 * and label text and image strings.
 */
using System.Windows.Input;

namespace Quavilix.Sorbet.ViewModel.Interfaces.Commanders
{
    public interface IDeleteCommander
    {
        ICommand PerformDelete { get; }
        bool CanExecuteDelete { get; }
        void ExecuteDelete();
        string DeleteCommandText { get; }
        string DeleteCommandImage { get; }
    }
}
