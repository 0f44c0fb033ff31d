/*
 * Exposes the Back action to bindings as an ICommand, with an availability flag, a run method, and
 * label text and image strings.
 */
using System.Windows.Input;

namespace Quavilix.Sorbet.ViewModel.Interfaces.Commanders
{
    public interface IBackCommander
    {
        ICommand PerformBack { get; }
        bool CanExecuteBack { get; }
        void ExecuteBack();
        string BackCommandText { get; }
        string BackCommandImage { get; }
    }
}
