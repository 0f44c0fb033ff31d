/*
 * Exposes the Close action to bindings as an ICommand, with an availability flag, a run method,
 * and label text and image strings.
 */
using System.Windows.Input;

namespace Quavilix.Sorbet.ViewModel.Interfaces.Commanders
{
    public interface ICloseCommander
    {
        ICommand PerformClose { get; }
        bool CanExecuteClose { get; }
        void ExecuteClose();
        string CloseCommandText { get; }
        string CloseCommandImage { get; }
    }
}
