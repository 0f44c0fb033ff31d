/*
 * Exposes the PowerSavingOn action as an ICommand with an availability flag, run method and label
 * text, plus a read-only PowerSavingOn flag.
 */
using System.Windows.Input;

namespace Quavilix.Sorbet.ViewModel.Interfaces.Commanders
{
    public interface IPowerSavingOnCommander
    {
        ICommand PerformPowerSavingOn { get; }
        bool CanExecutePowerSavingOn { get; }
        void ExecutePowerSavingOn();
        string PowerSavingOnCommandText { get; }
        bool PowerSavingOn { get; }
    }
}
