// Stands in for Mono.Android's Android.Bluetooth: the device's adapter and the devices it finds.
// BluetoothAdapter.DefaultAdapter is host-settable (null for a device without Bluetooth), and so is
// IsEnabled. Host entries, while a discovery runs: DeviceFound(device) broadcasts ActionFound with
// the device under ExtraDevice; FinishDiscovery() ends it and broadcasts ActionDiscoveryFinished
// (as CancelDiscovery does).
using Android.Content;

namespace Android.Bluetooth
{
    public sealed class BluetoothAdapter : Java.Lang.Object
    {
        public const string ActionDiscoveryFinished = "android.bluetooth.adapter.action.DISCOVERY_FINISHED";

        public static BluetoothAdapter DefaultAdapter { get; set; } = new BluetoothAdapter();

        public bool IsEnabled { get; set; } = true;

        public bool IsDiscovering { get; private set; }

        /// <summary>
        /// Discovery here only sets IsDiscovering and runs until FinishDiscovery or
        /// CancelDiscovery. Android also broadcasts ACTION_DISCOVERY_STARTED, and ends the scan on
        /// its own after about twelve seconds.
        /// </summary>
        public bool StartDiscovery()
        {
            if (!IsEnabled)
            {
                return false;
            }

            IsDiscovering = true;
            return true;
        }

        public bool CancelDiscovery()
        {
            FinishDiscovery();
            return IsEnabled;
        }

        /// <summary>
        /// The found intent carries only ExtraDevice. Android always adds the device's class extra,
        /// and the name and RSSI extras when they are known.
        /// </summary>
        public void DeviceFound(BluetoothDevice device)
        {
            if (IsDiscovering)
            {
                Android.App.Application.Context.SendBroadcast(new Intent(BluetoothDevice.ActionFound).PutExtra(BluetoothDevice.ExtraDevice, device));
            }
        }

        public void FinishDiscovery()
        {
            if (IsDiscovering)
            {
                IsDiscovering = false;
                Android.App.Application.Context.SendBroadcast(new Intent(ActionDiscoveryFinished));
            }
        }
    }

    public sealed class BluetoothDevice : Java.Lang.Object, Android.OS.IParcelable
    {
        public const string ActionFound = "android.bluetooth.device.action.FOUND";
        public const string ExtraDevice = "android.bluetooth.device.extra.DEVICE";

        public BluetoothDevice(string address, string name, BluetoothDeviceType type, Bond bondState, BluetoothClass bluetoothClass)
        {
            Address = address;
            Name = name;
            Type = type;
            BondState = bondState;
            BluetoothClass = bluetoothClass;
        }

        public string Address { get; }

        public string Name { get; }

        public BluetoothDeviceType Type { get; }

        public Bond BondState { get; }

        public BluetoothClass BluetoothClass { get; }
    }

    public sealed class BluetoothClass : Java.Lang.Object
    {
        public BluetoothClass(MajorDeviceClass majorDeviceClass)
        {
            MajorDeviceClass = majorDeviceClass;
        }

        public MajorDeviceClass MajorDeviceClass { get; }

        public static class Device
        {
            public static class Major
            {
                public const MajorDeviceClass Phone = MajorDeviceClass.Phone;
            }
        }
    }

    public enum Bond
    {
        None = 10,
        Bonding = 11,
        Bonded = 12
    }

    public enum BluetoothDeviceType
    {
        Unknown = 0,
        Classic = 1,
        Le = 2,
        Dual = 3
    }

    public enum MajorDeviceClass
    {
        Misc = 0x0000,
        Computer = 0x0100,
        Phone = 0x0200,
        Networking = 0x0300,
        AudioVideo = 0x0400,
        Peripheral = 0x0500,
        Imaging = 0x0600,
        Wearable = 0x0700,
        Toy = 0x0800,
        Health = 0x0900,
        Uncategorized = 0x1F00
    }
}
