/*
 * Declares the contract for a client device. It has settable identity, version, push registration
 * and platform details, and read-only network, memory and power-saving state. It also has four
 * events, for network status, push registration id, remaining charge and power-saving mode.
 */
using System;

namespace Quavilix.Sorbet.Model.Interfaces
{
    public interface IClientDevice
    {
        string UniqueIdentifier { get; set; }
        OS OS { get; set; }
        FormFactor FormFactor { get; set; }
        string ApplicationVersion { get; set; }
        int ApplicationIdentifier { get; set; }
        string PushRegistrationId { get; set; }
        /// <summary>
        /// These network flags have no setters in the contract, so callers can only read them.
        /// </summary>
        bool IsConnected { get; }
        bool IsMobile { get; }
        bool IsRoaming { get; }
        bool IsWifi { get; }
        event EventHandler NetworkStatusChanged;
        event EventHandler PushRegistrationIdAssigned;
        event EventHandler RemainingChargePercentChanged;
        void OpenUri(Uri uri);

        // Battery
        int RemainingChargePercent { get; set; }

        // DeviceInfo
        string Manufacturer { get; set; }
        string Model { get; set; }
        string OperatingSystem { get; set; }
        string PlatformVersion { get; set; }
        string PlatformSoftwareVersion { get; set; }
        MemoryInfo MemoryInfo { get; }

        // PowerManager
        bool PowerSavingModeEnabled { get; }
        /// <summary>
        /// Unlike the other three events, this one is a parameterless Action, so handlers receive
        /// no sender or event arguments.
        /// </summary>
        event Action PowerSavingModeChanged;
        void OpenPowerSavingSettings();
    }
}
