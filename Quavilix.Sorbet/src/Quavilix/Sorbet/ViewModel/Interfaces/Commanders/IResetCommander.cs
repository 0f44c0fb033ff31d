/*
 * Exposes the Reset action to bindings as an ICommand, with an availability flag, a run method,
 * and label text and image strings.
 */
using System.Windows.Input;

namespace Quavilix.Sorbet.ViewModel.Interfaces.Commanders
{
    public interface IResetCommander
    {
        ICommand PerformReset { get; }
        bool CanExecuteReset { get; }
        void ExecuteReset();
        string ResetCommandText { get; }
        string ResetCommandImage { get; }
    }
}
