/*
 * Exposes the DisplaySiteIdentificationNumberPrompt action to bindings as an ICommand, together
 * with its availability flag, a parameterless run method, and the label text and image strings
 * shown alongside it in the view.
 */
using System.Windows.Input;

namespace Quavilix.Sorbet.ViewModel.Interfaces.Commanders
{
    public interface IDisplaySiteIdentificationNumberPromptCommander
    {
        ICommand PerformDisplaySiteIdentificationNumberPrompt { get; }
        bool CanExecuteDisplaySiteIdentificationNumberPrompt { get; }
        void ExecuteDisplaySiteIdentificationNumberPrompt();
        string DisplaySiteIdentificationNumberPromptCommandText { get; }
        string DisplaySiteIdentificationNumberPromptCommandImage { get; }
    }
}
