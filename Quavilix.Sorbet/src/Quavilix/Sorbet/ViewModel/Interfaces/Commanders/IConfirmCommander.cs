/*
 * Exposes the Confirm action to bindings as an ICommand, with an availability flag, a run method,
 * and label text and image strings.
 */
using System.Windows.Input;

namespace Quavilix.Sorbet.ViewModel.Interfaces.Commanders
{
    public interface IConfirmCommander
    {
        ICommand PerformConfirm { get; }
        bool CanExecuteConfirm { get; }
        void ExecuteConfirm();
        string ConfirmCommandText { get; }
        string ConfirmCommandImage { get; }
    }
}
