/*
 * Bundles a switch ICommand with its bool gate, a parameterless execute method, and text and image
 * strings.
 */
using System.Windows.Input;

namespace Quavilix.Sorbet.ViewModel.Interfaces.Commanders
{
    public interface ISwitchCommander
    {
        ICommand PerformSwitch { get; }

        bool CanExecuteSwitch { get; }

        void ExecuteSwitch();

        string SwitchCommandText { get; }

        string SwitchCommandImage { get; }
    }
}
