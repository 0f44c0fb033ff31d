/*
 * Exposes the Next action to bindings as an ICommand, with an availability flag, a run method, and
 * label text and image strings.
 */
using System.Windows.Input;

namespace Quavilix.Sorbet.ViewModel.Interfaces.Commanders
{
    public interface INextCommander
    {
        ICommand PerformNext { get; }
        bool CanExecuteNext { get; }
        void ExecuteNext();
        string NextCommandText { get; }
        string NextCommandImage { get; }
    }
}
