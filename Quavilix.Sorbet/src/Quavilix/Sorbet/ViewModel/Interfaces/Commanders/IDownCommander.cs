/*
 * Exposes the Down action to bindings as an ICommand, with an availability flag, a run method, and
 * label text and image strings.
 */
using System.Windows.Input;

namespace Quavilix.Sorbet.ViewModel.Interfaces.Commanders
{
    public interface IDownCommander
    {
        ICommand PerformDown { get; }
        bool CanExecuteDown { get; }
        void ExecuteDown();
        string DownCommandText { get; }
        string DownCommandImage { get; }
    }
}
