/*
 * Exposes the FindBluetoothDevices action to bindings as an ICommand, together with its
 * availability flag, a parameterless run method, and label text and image strings for display.
 */
using System.Windows.Input;

namespace Quavilix.Sorbet.ViewModel.Interfaces.Commanders
{
    public interface IFindBluetoothDevicesCommander
    {
        ICommand PerformFindBluetoothDevices { get; }
        bool CanExecuteFindBluetoothDevices { get; }
        void ExecuteFindBluetoothDevices();
        string FindBluetoothDevicesCommandText { get; }
        string FindBluetoothDevicesCommandImage { get; }
    }
}
