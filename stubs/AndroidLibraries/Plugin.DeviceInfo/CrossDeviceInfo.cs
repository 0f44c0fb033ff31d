// Stands in for Plugin.DeviceInfo (Xam.Plugin.DeviceInfo): CrossDeviceInfo.Current.Manufacturer
// and Model. The device is the host's to name; "unknown" is what Android reports when it can't tell.
using Plugin.DeviceInfo.Abstractions;

namespace Plugin.DeviceInfo.Abstractions
{
    public interface IDeviceInfo
    {
        string Manufacturer { get; }
        string Model { get; }
    }
}

namespace Plugin.DeviceInfo
{
    public static class CrossDeviceInfo
    {
        private static readonly DeviceInfoImplementation Implementation = new DeviceInfoImplementation();

        public static IDeviceInfo Current => Implementation;
    }

    public class DeviceInfoImplementation : IDeviceInfo
    {
        public string Manufacturer { get; set; } = "unknown";
        public string Model { get; set; } = "unknown";
    }
}
