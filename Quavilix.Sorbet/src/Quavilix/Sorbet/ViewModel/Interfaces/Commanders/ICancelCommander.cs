/*
 * Exposes the Cancel action as an ICommand, with an availability flag, a run method and label text
 * but no image string.
 */
using System.Windows.Input;

namespace Quavilix.Sorbet.ViewModel.Interfaces.Commanders
{
    public interface ICancelCommander
    {
        ICommand PerformCancel { get; }
        bool CanExecuteCancel { get; }
        void ExecuteCancel();
        string CancelCommandText { get; }
    }
}
