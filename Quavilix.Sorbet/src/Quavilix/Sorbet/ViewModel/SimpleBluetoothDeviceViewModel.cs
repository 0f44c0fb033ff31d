/*
 * Exposes a SimpleBluetoothDevice's address, name, type, major device class and phone flag as
 * read-only properties for binding. Each value is read straight from the wrapped model on every
 * access.
 */
using Quavilix.Sorbet.Model;

namespace Quavilix.Sorbet.ViewModel
{
    public class SimpleBluetoothDeviceViewModel : BasicViewModelBase
    {
        private readonly SimpleBluetoothDevice _simpleBluetoothDevice;

        public SimpleBluetoothDeviceViewModel(SimpleBluetoothDevice simpleBluetoothDevice) {
            _simpleBluetoothDevice = simpleBluetoothDevice;
        }

        public string Address => _simpleBluetoothDevice.Address;

        public string Name => _simpleBluetoothDevice.Name;

        public string Type => _simpleBluetoothDevice.Type;

        public string MajorDeviceClass => _simpleBluetoothDevice.MajorDeviceClass;

        public bool IsPhone => _simpleBluetoothDevice.IsPhone;
    }
}
