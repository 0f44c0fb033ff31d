/*
 * Exposes the OpenScanning action to bindings as an ICommand, together with an availability flag,
 * a parameterless run method, and label text and image strings.
 */
using System.Windows.Input;

namespace Quavilix.Sorbet.ViewModel.Interfaces.Commanders
{
    public interface IOpenScanningCommander
    {
        ICommand PerformOpenScanning { get; }
        bool CanExecuteOpenScanning { get; }
        void ExecuteOpenScanning();
        string OpenScanningCommandText { get; }
        string OpenScanningCommandImage { get; }
    }
}
