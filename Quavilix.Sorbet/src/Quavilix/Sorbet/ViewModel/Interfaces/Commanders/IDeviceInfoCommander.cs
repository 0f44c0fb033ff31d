/*
 * Exposes the DeviceInfo action to bindings as an ICommand, with an availability flag, a
 * parameterless run method, and label text and image strings.
 */
using System.Windows.Input;

namespace Quavilix.Sorbet.ViewModel.Interfaces.Commanders
{
    public interface IDeviceInfoCommander
    {
        ICommand PerformDeviceInfo { get; }
        bool CanExecuteDeviceInfo { get; }
        void ExecuteDeviceInfo();
        string DeviceInfoCommandText { get; }
        string DeviceInfoCommandImage { get; }
    }
}
