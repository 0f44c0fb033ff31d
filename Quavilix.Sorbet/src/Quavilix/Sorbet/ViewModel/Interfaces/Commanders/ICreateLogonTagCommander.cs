/*
 * Exposes the CreateLogonTag action to bindings as an ICommand, together with an availability
 * flag, a parameterless run method, and label text and image strings.
 */
using System.Windows.Input;

namespace Quavilix.Sorbet.ViewModel.Interfaces.Commanders
{
    public interface ICreateLogonTagCommander
    {
        ICommand PerformCreateLogonTag { get; }
        bool CanExecuteCreateLogonTag { get; }
        void ExecuteCreateLogonTag();
        string CreateLogonTagCommandText { get; }
        string CreateLogonTagCommandImage { get; }
    }
}
