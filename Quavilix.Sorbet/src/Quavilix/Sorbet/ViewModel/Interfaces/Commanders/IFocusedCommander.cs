/*
 * Exposes the Focused action as an ICommand with an availability flag and a run method taking a
 * FunctionScan argument.
 */
using System.Windows.Input;

namespace Quavilix.Sorbet.ViewModel.Interfaces.Commanders
{
    public interface IFocusedCommander
    {
        ICommand PerformFocused { get; }
        bool CanExecuteFocused { get; }
        void ExecuteFocused(FunctionScan functionScan);
    }
}
