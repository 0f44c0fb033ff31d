/*
 * Exposes the Logon action as an ICommand, with an availability flag, a run method and label text
 * but no image string.
 */
using System.Windows.Input;

namespace Quavilix.Sorbet.ViewModel.Interfaces.Commanders
{
    public interface ILogonCommander
    {
        ICommand PerformLogon { get; }
        bool CanExecuteLogon { get; }
        void ExecuteLogon();
        string LogonCommandText { get; }
    }
}
