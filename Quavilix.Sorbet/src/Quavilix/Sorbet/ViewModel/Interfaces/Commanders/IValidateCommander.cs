using System.Windows.Input;

namespace Quavilix.Sorbet.ViewModel.Interfaces.Commanders
{
    /// <summary>
    /// Exposes a validate ICommand together with a bool gate, a parameterless execute method, and
    /// the text and image strings shown for it.
    /// </summary>
    public interface IValidateCommander
    {
        ICommand PerformValidate { get; }

        bool CanExecuteValidate { get; }

        void ExecuteValidate();

        string ValidateCommandText { get; }

        string ValidateCommandImage { get; }
    }
}
