/*
 * Exposes the LogonPrompt action to bindings as an ICommand, with an availability flag, a
 * parameterless run method, and label text and image strings.
 */
using System.Windows.Input;

namespace Quavilix.Sorbet.ViewModel.Interfaces.Commanders
{
    public interface ILogonPromptCommander
    {
        ICommand PerformLogonPrompt { get; }
        bool CanExecuteLogonPrompt { get; }
        void ExecuteLogonPrompt();
        string LogonPromptCommandText { get; }
        string LogonPromptCommandImage { get; }
    }
}
