/*
 * Bridges Android Bluetooth discovery broadcasts to the shared IBluetoothService. Each found
 * device that is not bonded is wrapped in a SimpleBluetoothDevice and handed to the service's
 * DeviceDiscovered callback, and the end of a discovery scan fires DeviceDiscoveryFinished.
 */
using Quavilix.Sorbet.Model;
using Quavilix.Sorbet.Service.Interfaces;

namespace Quavilix.Sorbet.Shared.Droid
{
    public class DeviceDiscoveredReceiver : Android.Content.BroadcastReceiver
    {
        private IBluetoothService _bluetoothService;

        public DeviceDiscoveredReceiver(IBluetoothService bluetoothService)
        {
            _bluetoothService = bluetoothService;
        }

        public override void OnReceive(Android.Content.Context context, Android.Content.Intent intent)
        {
            // Any action other than the two below falls through the switch and is ignored.
            switch (intent.Action)
            {
                //Device has been discoverd
                case Android.Bluetooth.BluetoothDevice.ActionFound:
                    Android.Bluetooth.BluetoothDevice foundDevice = (Android.Bluetooth.BluetoothDevice)intent.GetParcelableExtra(Android.Bluetooth.BluetoothDevice.ExtraDevice);

                    //No need for paired phones
                    if (foundDevice.BondState != Android.Bluetooth.Bond.Bonded)
                    {
                        // Type and major class are passed as their enum names in string form.
                        var simpleBluetoothDevice = new SimpleBluetoothDevice(foundDevice.Address, foundDevice.Name, foundDevice.Type.ToString(), foundDevice.BluetoothClass.MajorDeviceClass.ToString());
                        // IsPhone is only ever set to true here, so any other major class keeps
                        // whatever default SimpleBluetoothDevice gives it.
                        if (foundDevice.BluetoothClass.MajorDeviceClass == Android.Bluetooth.BluetoothClass.Device.Major.Phone)
                            simpleBluetoothDevice.IsPhone = true;

                        // If no handler is attached, the device is dropped silently.
                        _bluetoothService.DeviceDiscovered?.Invoke(simpleBluetoothDevice);
                    }

                    break;

                // Discovery has finished
                case Android.Bluetooth.BluetoothAdapter.ActionDiscoveryFinished:
                    _bluetoothService.DeviceDiscoveryFinished?.Invoke();
                    break;
            }
        }
    }
}
