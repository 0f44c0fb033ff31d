/*
 * Exposes the DeviceLocationLinked action to bindings as an ICommand, together with its
 * availability flag, a parameterless run method, and label text and image strings for display.
 */
using System.Windows.Input;

namespace Quavilix.Sorbet.ViewModel.Interfaces.Commanders
{
    public interface IDeviceLocationLinkedCommander
    {
        ICommand PerformDeviceLocationLinked { get; }
        bool CanExecuteDeviceLocationLinked { get; }
        void ExecuteDeviceLocationLinked();
        string DeviceLocationLinkedCommandText { get; }
        string DeviceLocationLinkedCommandImage { get; }
    }
}
