/*
 * Exposes the OnlineInfo action to bindings as an ICommand, with an availability flag, a
 * parameterless run method, and label text and image strings.
 */
using System.Windows.Input;

namespace Quavilix.Sorbet.ViewModel.Interfaces.Commanders
{
    public interface IOnlineInfoCommander
    {
        ICommand PerformOnlineInfo { get; }
        bool CanExecuteOnlineInfo { get; }
        void ExecuteOnlineInfo();
        string OnlineInfoCommandText { get; }
        string OnlineInfoCommandImage { get; }
    }
}
