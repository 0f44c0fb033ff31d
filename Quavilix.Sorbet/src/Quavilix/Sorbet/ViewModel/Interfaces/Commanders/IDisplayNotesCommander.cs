/*
 * Exposes the DisplayNotes action to bindings as an ICommand, together with an availability flag,
 * a parameterless run method, and label text and image strings.
 */
using System.Windows.Input;

namespace Quavilix.Sorbet.ViewModel.Interfaces.Commanders
{
    public interface IDisplayNotesCommander
    {
        ICommand PerformDisplayNotes { get; }
        bool CanExecuteDisplayNotes { get; }
        void ExecuteDisplayNotes();
        string DisplayNotesCommandText { get; }
        string DisplayNotesCommandImage { get; }
    }
}
