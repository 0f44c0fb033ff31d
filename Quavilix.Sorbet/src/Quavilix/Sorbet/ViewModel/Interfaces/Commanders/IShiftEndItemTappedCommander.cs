/*
 * Exposes a shift-end item-tapped ICommand, its bool gate and a parameterless execute method, with
 * no text or image strings.
 */
using System.Windows.Input;

namespace Quavilix.Sorbet.ViewModel.Interfaces.Commanders
{
    public interface IShiftEndItemTappedCommander
    {
        ICommand PerformShiftEndItemTapped { get; }

        bool CanExecuteShiftEndItemTapped { get; }

        void ExecuteShiftEndItemTapped();
    }
}
