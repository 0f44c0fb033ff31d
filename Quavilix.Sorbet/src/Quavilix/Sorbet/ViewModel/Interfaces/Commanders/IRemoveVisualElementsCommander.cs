/*
 * Exposes the RemoveVisualElements action to bindings as an ICommand, together with its
 * availability flag, a parameterless run method, and label text and image strings for display.
 */
using System.Windows.Input;

namespace Quavilix.Sorbet.ViewModel.Interfaces.Commanders
{
    public interface IRemoveVisualElementsCommander
    {
        ICommand PerformRemoveVisualElements { get; }
        bool CanExecuteRemoveVisualElements { get; }
        void ExecuteRemoveVisualElements();
        string RemoveVisualElementsCommandText { get; }
        string RemoveVisualElementsCommandImage { get; }
    }
}
