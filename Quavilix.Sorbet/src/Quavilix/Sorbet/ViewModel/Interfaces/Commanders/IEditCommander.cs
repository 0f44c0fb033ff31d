/*
 * Exposes the Edit action to bindings as an ICommand, with an availability flag, a run method, and
 * label text and image strings.
 */
using System.Windows.Input;

namespace Quavilix.Sorbet.ViewModel.Interfaces.Commanders
{
    public interface IEditCommander
    {
        ICommand PerformEdit { get; }
        bool CanExecuteEdit { get; }
        void ExecuteEdit();
        string EditCommandText { get; }
        string EditCommandImage { get; }
    }
}
