/*
 * Exposes the OpenSmartDoc action to bindings as an ICommand, together with an availability flag,
 * a parameterless run method, and label text and image strings.
 */
using System.Windows.Input;

namespace Quavilix.Sorbet.ViewModel.Interfaces.Commanders
{
    public interface IOpenSmartDocCommander
    {
        ICommand PerformOpenSmartDoc { get; }
        bool CanExecuteOpenSmartDoc { get; }
        void ExecuteOpenSmartDoc();
        string OpenSmartDocCommandText { get; }
        string OpenSmartDocCommandImage { get; }
    }
}
