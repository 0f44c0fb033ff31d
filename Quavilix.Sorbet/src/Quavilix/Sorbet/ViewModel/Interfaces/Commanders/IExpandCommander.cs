/*
 * Exposes the Expand action as an ICommand with an availability flag, run method, text and image
 * strings, plus a settable IsExpanded flag.
 */
using System.Windows.Input;

namespace Quavilix.Sorbet.ViewModel.Interfaces.Commanders
{
    public interface IExpandCommander
    {
        ICommand PerformExpand { get; }
        bool CanExecuteExpand { get; }
        void ExecuteExpand();
        string ExpandCommandText { get; }
        string ExpandCommandImage { get; }
        bool IsExpanded { get; set; }
    }
}
