/*
 * Exposes the EmailControlRoom action to bindings as an ICommand, together with an availability
 * flag, a parameterless run method, and label text and image strings.
 */
using System.Windows.Input;

namespace Quavilix.Sorbet.ViewModel.Interfaces.Commanders
{
    public interface IEmailControlRoomCommander
    {
        ICommand PerformEmailControlRoom { get; }
        bool CanExecuteEmailControlRoom { get; }
        void ExecuteEmailControlRoom();
        string EmailControlRoomCommandText { get; }
        string EmailControlRoomCommandImage { get; }
    }
}
