/*
 * Exposes the MoveDown action to bindings as an ICommand, with an availability flag, a
 * parameterless run method, and label text and image strings.
 */
using System.Windows.Input;

namespace Quavilix.Sorbet.ViewModel.Interfaces.Commanders
{
    public interface IMoveDownCommander
    {
        ICommand PerformMoveDown { get; }
        bool CanExecuteMoveDown { get; }
        void ExecuteMoveDown();
        string MoveDownCommandText { get; }
        string MoveDownCommandImage { get; }
    }
}
