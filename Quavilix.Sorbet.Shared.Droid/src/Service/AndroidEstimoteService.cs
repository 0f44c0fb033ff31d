using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.Bluetooth;
using GalaSoft.MvvmLight.Messaging;
using Quavilix.Sorbet.Estimotes;
using Quavilix.Sorbet.Service.Interfaces;
using Quavilix.Sorbet.ViewModel;

namespace Quavilix.Sorbet.Shared.Droid.Service
{
    /// <summary>
    /// Watches for the beacons of the checkpoints still to be scanned. Each beacon's proximity
    /// UUID is its checkpoint's XmlId; a registered beacon ranged immediate or near is reported
    /// like a scan, as an EstimoteDevice on MessageToken.Process.
    /// </summary>
    public class AndroidEstimoteService : IEstimoteService
    {
        private readonly IConfigurationService _configurationService;
        private readonly IExtendedPermissionRequester _permissionRequester;
        private readonly IMessenger _messenger;
        private readonly Dictionary<Guid, string> _checkpoints = new Dictionary<Guid, string>();

        public AndroidEstimoteService(IConfigurationService configurationService, IExtendedPermissionRequester permissionRequester, IMessenger messenger)
        {
            _configurationService = configurationService;
            _permissionRequester = permissionRequester;
            _messenger = messenger;
        }

        public bool IsActive { get; set; }

        public bool PermissionDenied { get; set; }

        public event Action StatusChanged;

        /// <summary>
        /// Only where the account allows beacons; ranging needs the location permission, and a
        /// refusal leaves the service inactive with PermissionDenied set.
        /// </summary>
        public async Task Start()
        {
            if (!_configurationService.AllowEstimoteService)
            {
                return;
            }

            if (!await _permissionRequester.RequestLocationPermission())
            {
                PermissionDenied = true;
                IsActive = false;
                StatusChanged?.Invoke();
                return;
            }

            await StartWithoutCheck();
        }

        /// <summary>
        /// Ranging runs while the device's Bluetooth is on.
        /// </summary>
        public Task StartWithoutCheck()
        {
            var adapter = BluetoothAdapter.DefaultAdapter;
            PermissionDenied = false;
            IsActive = adapter != null && adapter.IsEnabled;
            StatusChanged?.Invoke();
            return Task.CompletedTask;
        }

        /// <summary>
        /// Keys are checkpoint XmlIds (the beacons' UUIDs), values their checkpoint codes.
        /// </summary>
        public void Register(Dictionary<Guid, string> keyValues)
        {
            lock (_checkpoints)
            {
                foreach (var pair in keyValues)
                {
                    _checkpoints[pair.Key] = pair.Value;
                }
            }
        }

        public void Remove(string identifier, Guid uuid)
        {
            lock (_checkpoints)
            {
                _checkpoints.Remove(uuid);
            }
        }

        public void RemoveAll()
        {
            lock (_checkpoints)
            {
                _checkpoints.Clear();
            }
        }

        /// <summary>
        /// The beacons the beacon manager ranged. Each registered one at immediate or near range is
        /// reported on the UI thread, where the task list handles it.
        /// </summary>
        public void Ranged(IEnumerable<EstimoteSdk.Recognition.Packets.Beacon> packets)
        {
            if (!IsActive)
            {
                return;
            }

            foreach (var beacon in packets.Select(packet => new Estimotes.Beacon(packet)))
            {
                if ((beacon.Proximity == Proximity.Immediate || beacon.Proximity == Proximity.Near) && IsRegistered(beacon.Uuid))
                {
                    var device = new EstimoteDevice { Uuid = beacon.Uuid };
                    Xamarin.Forms.Device.BeginInvokeOnMainThread(() => _messenger.Send(device, MessageToken.Process));
                }
            }
        }

        private bool IsRegistered(string uuid)
        {
            lock (_checkpoints)
            {
                return Guid.TryParse(uuid, out var xmlId) && _checkpoints.ContainsKey(xmlId);
            }
        }
    }
}
