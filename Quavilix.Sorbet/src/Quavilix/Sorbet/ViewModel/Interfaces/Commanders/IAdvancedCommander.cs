/*
 * Bundles an advanced command with its can-execute check, a direct execute call and its label
 * text.
 */
using System.Windows.Input;

namespace Quavilix.Sorbet.ViewModel.Interfaces.Commanders
{
    public interface IAdvancedCommander
    {
        ICommand PerformAdvanced { get; }

        bool CanExecuteAdvanced { get; }

        void ExecuteAdvanced();

        string AdvancedCommandText { get; }
    }
}
