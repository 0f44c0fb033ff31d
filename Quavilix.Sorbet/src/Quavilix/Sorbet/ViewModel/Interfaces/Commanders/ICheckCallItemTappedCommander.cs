/*
 * Exposes the CheckCallItemTapped action as an ICommand, with an availability flag and a
 * parameterless run method; it has no text or image strings.
 */
using System.Windows.Input;

namespace Quavilix.Sorbet.ViewModel.Interfaces.Commanders
{
    public interface ICheckCallItemTappedCommander
    {
        ICommand PerformCheckCallItemTapped { get; }
        bool CanExecuteCheckCallItemTapped { get; }
        void ExecuteCheckCallItemTapped();
    }
}
