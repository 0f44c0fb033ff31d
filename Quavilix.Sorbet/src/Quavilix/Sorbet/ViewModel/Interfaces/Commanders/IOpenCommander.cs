/*
 * Exposes the Open action as an ICommand with an availability flag and a run method, and no text
 * or image.
 */
using System.Windows.Input;

namespace Quavilix.Sorbet.ViewModel.Interfaces.Commanders
{
    public interface IOpenCommander
    {
        ICommand PerformOpen { get; }
        bool CanExecuteOpen { get; }
        void ExecuteOpen();
    }
}
