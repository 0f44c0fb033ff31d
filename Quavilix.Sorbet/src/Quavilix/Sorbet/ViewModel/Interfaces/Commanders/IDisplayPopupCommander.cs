/*
 * Exposes the DisplayPopup action to bindings as an ICommand, together with an availability flag,
 * a parameterless run method, and label text and image strings.
 */
using System.Windows.Input;

namespace Quavilix.Sorbet.ViewModel.Interfaces.Commanders
{
    public interface IDisplayPopupCommander
    {
        ICommand PerformDisplayPopup { get; }
        bool CanExecuteDisplayPopup { get; }
        void ExecuteDisplayPopup();
        string DisplayPopupCommandText { get; }
        string DisplayPopupCommandImage { get; }
    }
}
