/*
 * Exposes a smart-forms ICommand, bool gate and parameterless execute method, with a text string
 * but no image string.
 */
using System.Windows.Input;

namespace Quavilix.Sorbet.ViewModel.Interfaces.Commanders
{
    public interface ISmartFormsCommander
    {
        ICommand PerformSmartForms { get; }

        bool CanExecuteSmartForms { get; }

        void ExecuteSmartForms();

        string SmartFormsCommandText { get; }
    }
}
