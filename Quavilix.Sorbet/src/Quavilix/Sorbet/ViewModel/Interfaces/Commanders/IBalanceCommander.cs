/*
 * Exposes the Balance action to bindings as an ICommand, with an availability flag, a run method,
 * and label text and image strings.
 */
using System.Windows.Input;

namespace Quavilix.Sorbet.ViewModel.Interfaces.Commanders
{
    public interface IBalanceCommander
    {
        ICommand PerformBalance { get; }
        bool CanExecuteBalance { get; }
        void ExecuteBalance();
        string BalanceCommandText { get; }
        string BalanceCommandImage { get; }
    }
}
