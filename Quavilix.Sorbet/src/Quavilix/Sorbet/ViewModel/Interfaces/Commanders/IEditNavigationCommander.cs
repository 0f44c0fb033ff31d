/*
 * Exposes the EditNavigation action to bindings as an ICommand, together with an availability
 * flag, a parameterless run method, and label text and image strings.
 */
using System.Windows.Input;

namespace Quavilix.Sorbet.ViewModel.Interfaces.Commanders
{
    public interface IEditNavigationCommander
    {
        ICommand PerformEditNavigation { get; }
        bool CanExecuteEditNavigation { get; }
        void ExecuteEditNavigation();
        string EditNavigationCommandText { get; }
        string EditNavigationCommandImage { get; }
    }
}
