/*
 * Exposes the EraseTag action to bindings as an ICommand, with an availability flag, a
 * parameterless run method, and label text and image strings.
 */
using System.Windows.Input;

namespace Quavilix.Sorbet.ViewModel.Interfaces.Commanders
{
    public interface IEraseTagCommander
    {
        ICommand PerformEraseTag { get; }
        bool CanExecuteEraseTag { get; }
        void ExecuteEraseTag();
        string EraseTagCommandText { get; }
        string EraseTagCommandImage { get; }
    }
}
