namespace Quavilix.Sorbet.Model
{
    /// <summary>
    /// A Bluetooth device found by discovery; type and major class are the platform's enum names.
    /// </summary>
    public class SimpleBluetoothDevice
    {
        public SimpleBluetoothDevice(string address, string name, string type, string majorDeviceClass)
        {
            Address = address;
            Name = name;
            Type = type;
            MajorDeviceClass = majorDeviceClass;
        }

        public string Address { get; private set; }

        public string Name { get; private set; }

        public string Type { get; private set; }

        public string MajorDeviceClass { get; private set; }

        public bool IsPhone { get; set; }
    }
}
