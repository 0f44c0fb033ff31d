/*
 * Exposes the ItemTapped action as an ICommand whose run method receives the tapped item typed
 * only as object.
 */
using System.Windows.Input;

namespace Quavilix.Sorbet.ViewModel.Interfaces.Commanders
{
    public interface IItemTappedCommander
    {
        ICommand PerformItemTapped { get; }
        bool CanExecuteItemTapped { get; }
        void ExecuteItemTapped(object item);
    }
}
