/*
 * Bundles an add-entry command with its can-execute check, a direct execute call, and its label
 * text and image.
 */
using System.Windows.Input;

namespace Quavilix.Sorbet.ViewModel.Interfaces.Commanders
{
    public interface IAddEntryCommander
    {
        ICommand PerformAddEntry { get; }

        bool CanExecuteAddEntry { get; }

        void ExecuteAddEntry();

        string AddEntryCommandText { get; }

        string AddEntryCommandImage { get; }
    }
}
