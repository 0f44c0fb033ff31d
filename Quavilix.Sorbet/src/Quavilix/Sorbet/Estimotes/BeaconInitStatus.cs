/*
 * Beacon manager initialisation results; Unknown is 0, the default, and Success is 6.
 */
namespace Quavilix.Sorbet.Estimotes
{
    public enum BeaconInitStatus
    {
        Unknown = 0,

        PermissionDenied = 1,

        InvalidOperatingSystem = 2,

        LocationServicesDisabled = 3,

        BluetoothMissing = 4,

        BluetoothOff = 5,

        Success = 6
    }
}
