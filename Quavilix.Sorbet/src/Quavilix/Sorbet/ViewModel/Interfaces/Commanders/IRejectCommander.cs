/*
 * Exposes the Reject action to bindings as an ICommand, with an availability flag, a run method,
 * and label text and image strings.
 */
using System.Windows.Input;

namespace Quavilix.Sorbet.ViewModel.Interfaces.Commanders
{
    public interface IRejectCommander
    {
        ICommand PerformReject { get; }
        bool CanExecuteReject { get; }
        void ExecuteReject();
        string RejectCommandText { get; }
        string RejectCommandImage { get; }
    }
}
