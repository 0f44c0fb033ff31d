/*
 * Exposes the MoveBottom action to bindings as an ICommand, with an availability flag, a
 * parameterless run method, and label text and image strings.
 */
using System.Windows.Input;

namespace Quavilix.Sorbet.ViewModel.Interfaces.Commanders
{
    public interface IMoveBottomCommander
    {
        ICommand PerformMoveBottom { get; }
        bool CanExecuteMoveBottom { get; }
        void ExecuteMoveBottom();
        string MoveBottomCommandText { get; }
        string MoveBottomCommandImage { get; }
    }
}
