/*
 * Exposes the Previous action to bindings as an ICommand, with an availability flag, a
 * parameterless run method, and label text and image strings.
 */
using System.Windows.Input;

namespace Quavilix.Sorbet.ViewModel.Interfaces.Commanders
{
    public interface IPreviousCommander
    {
        ICommand PerformPrevious { get; }
        bool CanExecutePrevious { get; }
        void ExecutePrevious();
        string PreviousCommandText { get; }
        string PreviousCommandImage { get; }
    }
}
