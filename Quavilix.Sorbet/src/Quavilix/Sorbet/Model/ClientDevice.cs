/*
 * Describes the device the app runs on for IClientDevice consumers. Identity, OS, form factor, app
 * version, hardware and platform strings and the push registration id are plain settable
 * properties. Network, battery and power-saving state each come with a change event, raised only
 * through private raisers in this class, so outside code can only subscribe.
 */
using System;
using Quavilix.Sorbet.Model.Interfaces;

namespace Quavilix.Sorbet.Model
{
    public class ClientDevice : IClientDevice
    {
        public string UniqueIdentifier { get; set; }
        public OS OS { get; set; }
        public FormFactor FormFactor { get; set; }
        public string ApplicationVersion { get; set; }
        /// <summary>
        /// WithDeviceData copies this into OptionsXmlDeviceData.AppIdentifier, and sends OS there
        /// as its enum name through ToString.
        /// </summary>
        public int ApplicationIdentifier { get; set; }

        public string PushRegistrationId { get; set; }

        public bool IsConnected
        {
            get { return true; }
        }

        public bool IsMobile
        {
            get { return true; }
        }

        public bool IsRoaming
        {
            get { return true; }
        }

        public bool IsWifi
        {
            get { return true; }
        }

        public event EventHandler NetworkStatusChanged;
        public event EventHandler PushRegistrationIdAssigned;

        public void OpenUri(Uri uri)
        {
        }

        public int RemainingChargePercent { get; set; }
        public event EventHandler RemainingChargePercentChanged;

        public string Manufacturer { get; set; }

        public string Model { get; set; }

        public string OperatingSystem { get; set; }

        /// <summary>
        /// Passes this device as sender with a new EventArgs. The null check makes a raise with no
        /// subscribers a no-op, and the two raisers below follow the same pattern.
        /// </summary>
        private void RaiseRemainingChargePercentChanged()
        {
            if (RemainingChargePercentChanged != null) { RemainingChargePercentChanged.Invoke(this, new EventArgs()); }
        }

        private void RaisePushRegistrationIdAssigned()
        {
            if (PushRegistrationIdAssigned != null) { PushRegistrationIdAssigned.Invoke(this, new EventArgs()); }
        }

        private void RaiseNetworkStatusChanged()
        {
            if (NetworkStatusChanged != null) { NetworkStatusChanged.Invoke(this, new EventArgs()); }
        }

        public string PlatformVersion { get; set; }

        public string PlatformSoftwareVersion { get; set; }

        public MemoryInfo MemoryInfo { get; }

        public bool PowerSavingModeEnabled { get; }

        public event Action PowerSavingModeChanged;

        public void OpenPowerSavingSettings()
        {
        }

        private void RaisePowerSavingModeChanged()
        {
            // The null-conditional call covers the same no-subscriber case. The event is a plain
            // Action, so no sender or arguments are passed.
            PowerSavingModeChanged?.Invoke();
        }
    }
}
