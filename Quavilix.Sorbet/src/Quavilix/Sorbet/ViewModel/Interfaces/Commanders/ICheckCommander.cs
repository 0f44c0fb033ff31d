/*
 * Exposes the Check action to bindings as an ICommand, with an availability flag, a run method,
 * and label text and image strings.
 */
using System.Windows.Input;

namespace Quavilix.Sorbet.ViewModel.Interfaces.Commanders
{
    public interface ICheckCommander
    {
        ICommand PerformCheck { get; }
        bool CanExecuteCheck { get; }
        void ExecuteCheck();
        string CheckCommandText { get; }
        string CheckCommandImage { get; }
    }
}
