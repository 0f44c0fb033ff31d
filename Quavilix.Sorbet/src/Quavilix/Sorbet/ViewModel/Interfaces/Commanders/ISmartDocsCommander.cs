/*
 * Smart-docs command whose execute method takes a CommandOrigin argument, next to its ICommand,
 * bool gate, and text and image strings.
 */
using System.Windows.Input;

namespace Quavilix.Sorbet.ViewModel.Interfaces.Commanders
{
    public interface ISmartDocsCommander
    {
        ICommand PerformSmartDocs { get; }

        bool CanExecuteSmartDocs { get; }

        void ExecuteSmartDocs(CommandOrigin commandOrigin);

        string SmartDocsCommandText { get; }

        string SmartDocsCommandImage { get; }
    }
}
