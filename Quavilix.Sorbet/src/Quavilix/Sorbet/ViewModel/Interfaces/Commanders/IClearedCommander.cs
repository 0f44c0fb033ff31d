/*
 * Exposes the Cleared action as an ICommand with an availability flag and a run method, and no
 * text or image.
 */
using System.Windows.Input;

namespace Quavilix.Sorbet.ViewModel.Interfaces.Commanders
{
    public interface IClearedCommander
    {
        ICommand PerformCleared { get; }
        bool CanExecuteCleared { get; }
        void ExecuteCleared();
    }
}
