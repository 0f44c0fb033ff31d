/*
 * Exposes the PatrolSiteSafeResponse action to bindings as an ICommand, with an availability flag,
 * label text and image strings, and a run method that receives the PatrolSiteSafeResponse value to
 * act on.
 */
using System.Windows.Input;
using Quavilix.Sorbet.MangoModel;

namespace Quavilix.Sorbet.ViewModel.Interfaces.Commanders
{
    public interface IPatrolSiteSafeResponseCommander
    {
        ICommand PerformPatrolSiteSafeResponse { get; }
        bool CanExecutePatrolSiteSafeResponse { get; }
        void ExecutePatrolSiteSafeResponse(PatrolSiteSafeResponse response);
        string PatrolSiteSafeResponseCommandText { get; }
        string PatrolSiteSafeResponseCommandImage { get; }
    }
}
