/*
 * Exposes the RosterTapped action as an ICommand with an availability flag and a run method.
 */
using System.Windows.Input;

namespace Quavilix.Sorbet.ViewModel.Interfaces.Commanders
{
    public interface IRosterTappedCommander
    {
        ICommand PerformRosterTapped { get; }
        bool CanExecuteRosterTapped { get; }
        void ExecuteRosterTapped();
    }
}
