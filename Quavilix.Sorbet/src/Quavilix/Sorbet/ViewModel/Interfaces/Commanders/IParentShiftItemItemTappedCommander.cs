/*
 * Exposes the ParentShiftItemItemTapped action as an ICommand with an availability flag and a
 * parameterless run method, and no text or image.
 */
using System.Windows.Input;

namespace Quavilix.Sorbet.ViewModel.Interfaces.Commanders
{
    public interface IParentShiftItemItemTappedCommander
    {
        ICommand PerformParentShiftItemItemTapped { get; }
        bool CanExecuteParentShiftItemItemTapped { get; }
        void ExecuteParentShiftItemItemTapped();
    }
}
