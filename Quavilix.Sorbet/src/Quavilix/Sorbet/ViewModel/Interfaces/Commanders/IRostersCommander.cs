/*
 * Exposes the Rosters action to bindings as an ICommand, with an availability flag, a run method,
 * and label text and image strings.
 */
using System.Windows.Input;

namespace Quavilix.Sorbet.ViewModel.Interfaces.Commanders
{
    public interface IRostersCommander
    {
        ICommand PerformRosters { get; }
        bool CanExecuteRosters { get; }
        void ExecuteRosters();
        string RostersCommandText { get; }
        string RostersCommandImage { get; }
    }
}
