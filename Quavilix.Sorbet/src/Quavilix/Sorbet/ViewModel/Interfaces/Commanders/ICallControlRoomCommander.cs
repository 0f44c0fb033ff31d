/*
 * Exposes the CallControlRoom action to bindings as an ICommand, together with an availability
 * flag, a parameterless run method, and label text and image strings.
 */
using System.Windows.Input;

namespace Quavilix.Sorbet.ViewModel.Interfaces.Commanders
{
    public interface ICallControlRoomCommander
    {
        ICommand PerformCallControlRoom { get; }
        bool CanExecuteCallControlRoom { get; }
        void ExecuteCallControlRoom();
        string CallControlRoomCommandText { get; }
        string CallControlRoomCommandImage { get; }
    }
}
