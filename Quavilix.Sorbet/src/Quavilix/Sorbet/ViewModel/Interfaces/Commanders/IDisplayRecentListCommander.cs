/*
 * Exposes the DisplayRecentList action to bindings as an ICommand, together with its availability
 * flag, a parameterless run method, and label text and image strings.
 */
using System.Windows.Input;

namespace Quavilix.Sorbet.ViewModel.Interfaces.Commanders
{
    public interface IDisplayRecentListCommander
    {
        ICommand PerformDisplayRecentList { get; }
        bool CanExecuteDisplayRecentList { get; }
        void ExecuteDisplayRecentList();
        string DisplayRecentListCommandText { get; }
        string DisplayRecentListCommandImage { get; }
    }
}
