/*
 * Groups a swap ICommand with its bool gate, a parameterless execute method, and text and image
 * strings.
 */
using System.Windows.Input;

namespace Quavilix.Sorbet.ViewModel.Interfaces.Commanders
{
    public interface ISwapCommander
    {
        ICommand PerformSwap { get; }

        bool CanExecuteSwap { get; }

        void ExecuteSwap();

        string SwapCommandText { get; }

        string SwapCommandImage { get; }
    }
}
