/*
 * Exposes the Email action to bindings as an ICommand, with an availability flag, a run method,
 * and label text and image strings.
 */
using System.Windows.Input;

namespace Quavilix.Sorbet.ViewModel.Interfaces.Commanders
{
    public interface IEmailCommander
    {
        ICommand PerformEmail { get; }
        bool CanExecuteEmail { get; }
        void ExecuteEmail();
        string EmailCommandText { get; }
        string EmailCommandImage { get; }
    }
}
