/*
 * Exposes the DOL action to bindings as an ICommand, with an availability flag, a run method, and
 * text and image strings.
 */
using System.Windows.Input;

namespace Quavilix.Sorbet.ViewModel.Interfaces.Commanders
{
    public interface IDOLCommander
    {
        ICommand PerformDOL { get; }
        bool CanExecuteDOL { get; }
        void ExecuteDOL();
        string DOLCommandText { get; }
        string DOLCommandImage { get; }
    }
}
