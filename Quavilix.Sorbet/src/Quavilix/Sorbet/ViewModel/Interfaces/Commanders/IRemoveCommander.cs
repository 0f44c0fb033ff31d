/*
 * Exposes the Remove action as an ICommand with an availability flag, run method, text and image
 * strings, and a separate no-prompt removal method.
 */
using System.Windows.Input;

namespace Quavilix.Sorbet.ViewModel.Interfaces.Commanders
{
    public interface IRemoveCommander
    {
        ICommand PerformRemove { get; }
        bool CanExecuteRemove { get; }
        void ExecuteRemove();
        string RemoveCommandText { get; }
        string RemoveCommandImage { get; }
        /// <summary>
        /// The default of true applies only when the call is made through this interface type.
        /// </summary>
        void ExecuteRemoveWithoutPrompt(bool performUpdate = true);
    }
}
