/*
 * Exposes the Navigate action to bindings as an ICommand, with an availability flag, a
 * parameterless run method, and label text and image strings.
 */
using System.Windows.Input;

namespace Quavilix.Sorbet.ViewModel.Interfaces.Commanders
{
    public interface INavigateCommander
    {
        ICommand PerformNavigate { get; }
        bool CanExecuteNavigate { get; }
        void ExecuteNavigate();
        string NavigateCommandText { get; }
        string NavigateCommandImage { get; }
    }
}
