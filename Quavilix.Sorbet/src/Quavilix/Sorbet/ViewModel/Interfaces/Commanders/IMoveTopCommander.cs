/*
 * Exposes the MoveTop action to bindings as an ICommand, with an availability flag, a run method,
 * and label text and image strings.
 */
using System.Windows.Input;

namespace Quavilix.Sorbet.ViewModel.Interfaces.Commanders
{
    public interface IMoveTopCommander
    {
        ICommand PerformMoveTop { get; }
        bool CanExecuteMoveTop { get; }
        void ExecuteMoveTop();
        string MoveTopCommandText { get; }
        string MoveTopCommandImage { get; }
    }
}
