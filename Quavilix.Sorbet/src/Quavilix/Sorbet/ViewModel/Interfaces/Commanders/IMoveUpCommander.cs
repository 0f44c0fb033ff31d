/*
 * Exposes the MoveUp action to bindings as an ICommand, with an availability flag, a run method,
 * and label text and image strings.
 */
using System.Windows.Input;

namespace Quavilix.Sorbet.ViewModel.Interfaces.Commanders
{
    public interface IMoveUpCommander
    {
        ICommand PerformMoveUp { get; }
        bool CanExecuteMoveUp { get; }
        void ExecuteMoveUp();
        string MoveUpCommandText { get; }
        string MoveUpCommandImage { get; }
    }
}
