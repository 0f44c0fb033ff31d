/*
 * Exposes the Call action to bindings as an ICommand, with an availability flag, a run method, and
 * label text and image strings.
 */
using System.Windows.Input;

namespace Quavilix.Sorbet.ViewModel.Interfaces.Commanders
{
    public interface ICallCommander
    {
        ICommand PerformCall { get; }
        bool CanExecuteCall { get; }
        void ExecuteCall();
        string CallCommandText { get; }
        string CallCommandImage { get; }
    }
}
