/*
 * Exposes a smart-form ICommand together with a bool gate, a parameterless execute method, and
 * text and image strings.
 */
using System.Windows.Input;

namespace Quavilix.Sorbet.ViewModel.Interfaces.Commanders
{
    public interface ISmartFormCommander
    {
        ICommand PerformSmartForm { get; }

        bool CanExecuteSmartForm { get; }

        void ExecuteSmartForm();

        string SmartFormCommandText { get; }

        string SmartFormCommandImage { get; }
    }
}
