/*
 * Exposes the PendingActivitiesResponse action to bindings as an ICommand, with an availability
 * flag, label text and image strings, and a run method that receives the PendingActivitiesResponse
 * value to act on.
 */
using System.Windows.Input;
using Quavilix.Sorbet.MangoModel;

namespace Quavilix.Sorbet.ViewModel.Interfaces.Commanders
{
    public interface IPendingActivitiesResponseCommander
    {
        ICommand PerformPendingActivitiesResponse { get; }
        bool CanExecutePendingActivitiesResponse { get; }
        void ExecutePendingActivitiesResponse(PendingActivitiesResponse response);
        string PendingActivitiesResponseCommandText { get; }
        string PendingActivitiesResponseCommandImage { get; }
    }
}
