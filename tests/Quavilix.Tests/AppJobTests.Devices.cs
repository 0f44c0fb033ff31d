using System;
using System.Collections.Generic;
using System.Linq;
using Android.Bluetooth;
using Mango.Domain.Xml;
using Quavilix.Sorbet.Model;
using Quavilix.Sorbet.Service;
using Quavilix.Sorbet.View;
using Quavilix.Sorbet.ViewModel;
using Xunit;

namespace Quavilix.Tests
{
    /// <summary>
    /// Jobs 32 and 33: nearby Bluetooth phones and beacons. Neither page has a way in that a user
    /// can take (Home's command is disabled, nothing sends NMT.Estimotes), so each test opens its
    /// page as the code would and leaves alex on Home.
    /// </summary>
    public partial class AppJobTests
    {
        [Fact]
        public void Job90_NearbyPhonesAreListedOnTheFindBluetoothDevicesPage()
        {
            var home = ViewModelLocator.Current.HomeViewModel;
            _app.Host.Run(() =>
            {
                Assert.False(home.PerformFindBluetoothDevices.CanExecute(null));
                Assert.False(home.CanShowFindBluetoothDevices);
                home.ExecuteFindBluetoothDevices();
            });
            Assert.True(_app.Host.WaitFor(() => _app.Host.CurrentPage?.Parent is FindBluetoothDevicesView), _app.Host.Execute("show"));
            var devices = (FindBluetoothDevicesViewModel)Shown().BindingContext;

            Assert.Equal("tapped \"" + TermValue.StartCommandText + "\"", _app.Host.Execute("tap " + TermValue.StartCommandText));
            Assert.True(devices.Discovering);
            Assert.True(BluetoothAdapter.DefaultAdapter.IsDiscovering);
            Assert.Equal("bluetooth device found", _app.Host.Execute("bluetooth 00:11:22:33:44:55 Pixel"));
            _app.Host.Execute("bluetooth 00:11:22:33:44:55 Pixel");
            Assert.Contains("Label \"Pixel\"", _app.Host.Execute("show"));
            Assert.Single(devices.BluetoothDevices);

            // Start again stops the scan.
            _app.Host.Execute("tap " + TermValue.StartCommandText);
            Assert.False(devices.Discovering);
            Assert.False(BluetoothAdapter.DefaultAdapter.IsDiscovering);

            _app.Host.Execute("back");
            Assert.True(_app.Host.WaitFor(() => _app.Host.CurrentPage is HomeView), _app.Host.Execute("show"));
        }

        // Paired devices and devices that are not phones are left out; a new scan starts empty.
        [Fact]
        public void Job91_OnlyUnpairedPhonesAreListed()
        {
            var devices = _app.Host.Run(() => new FindBluetoothDevicesViewModel(Services));
            _app.Host.Run(() =>
            {
                devices.ExecuteStart();
                var adapter = BluetoothAdapter.DefaultAdapter;
                adapter.DeviceFound(new BluetoothDevice("AA:00:00:00:00:01", "Paired phone", BluetoothDeviceType.Classic, Bond.Bonded, new BluetoothClass(MajorDeviceClass.Phone)));
                adapter.DeviceFound(new BluetoothDevice("AA:00:00:00:00:02", "Headset", BluetoothDeviceType.Classic, Bond.None, new BluetoothClass(MajorDeviceClass.AudioVideo)));
                adapter.DeviceFound(new BluetoothDevice("AA:00:00:00:00:03", "Phone", BluetoothDeviceType.Dual, Bond.None, new BluetoothClass(MajorDeviceClass.Phone)));
            });

            // Broadcasts reach the receiver through the main looper, before the next Run.
            _app.Host.Run(() =>
            {
                Assert.Equal("AA:00:00:00:00:03", devices.BluetoothDevices.Single().Address);
                Assert.Equal("Phone", devices.BluetoothDevices.Single().MajorDeviceClass);

                // The adapter ends the scan by itself.
                BluetoothAdapter.DefaultAdapter.FinishDiscovery();
            });
            _app.Host.Run(() =>
            {
                Assert.False(devices.Discovering);
                devices.ExecuteStart();
                Assert.Empty(devices.BluetoothDevices);
                devices.ExecuteStart();
            });
        }

        [Fact]
        public void Job92_ABeaconOfACheckpointIsListedOnTheEstimotesPage()
        {
            var checkpoint = new CheckPoint { XmlId = Guid.NewGuid(), CheckPointCode = "HP-BEACON", Name = "Beacon" };
            _app.Host.Run(() =>
            {
                // A checkpoint of the tasking, whose beacon the task list registers for the patrol
                // it works, with ranging on.
                Services.ModelService.Checkpoints.Add(checkpoint);
                Services.EstimoteService.Register(new Dictionary<Guid, string> { { checkpoint.XmlId, checkpoint.CheckPointCode } });
                Services.EstimoteService.StartWithoutCheck();
                ViewModelLocator.Current.HomeViewModel.SendNavigationMessage(NavigationMessageType.Estimotes);
            });
            try
            {
                Assert.True(_app.Host.WaitFor(() => _app.Host.CurrentPage is EstimotesView), _app.Host.Execute("show"));
                Assert.Equal("beacon ranged", _app.Host.Execute("beacon " + checkpoint.XmlId));
                Assert.True(_app.Host.WaitFor(() => _app.Host.Execute("show").Contains("Label \"HP-BEACON\"")), _app.Host.Execute("show"));

                _app.Host.Execute("tap " + TermValue.ClearCommandText);
                Assert.DoesNotContain("HP-BEACON", _app.Host.Execute("show"));
            }
            finally
            {
                _app.Host.Run(() =>
                {
                    Services.ModelService.Checkpoints.Remove(checkpoint);
                    Services.EstimoteService.RemoveAll();
                    Services.EstimoteService.IsActive = false;
                });
            }
            _app.Host.Execute("back");
            Assert.True(_app.Host.WaitFor(() => _app.Host.CurrentPage is HomeView), _app.Host.Execute("show"));
        }

        // Only beacons of registered checkpoints, ranged near or immediate while ranging is on.
        [Fact]
        public void Job93_OnlyNearBeaconsOfRegisteredCheckpointsAreReported()
        {
            var checkpoint = new CheckPoint { XmlId = Guid.NewGuid(), CheckPointCode = "HP-BEACON", Name = "Beacon" };
            var estimotes = ViewModelLocator.Current.EstimotesViewModel;
            _app.Host.Run(() =>
            {
                Services.ModelService.Checkpoints.Add(checkpoint);
                Services.EstimoteService.Register(new Dictionary<Guid, string> { { checkpoint.XmlId, checkpoint.CheckPointCode } });
            });
            try
            {
                _app.Host.Execute("beacon " + checkpoint.XmlId);
                _app.Host.Run(() => Services.EstimoteService.StartWithoutCheck());
                _app.Host.Execute("beacon " + checkpoint.XmlId + " -90");
                _app.Host.Execute("beacon " + Guid.NewGuid());
                _app.Host.Execute("beacon " + checkpoint.XmlId + " -40");
                // Reports reach the page through the main looper, in order.
                Assert.True(_app.Host.WaitFor(() => _app.Host.Run(() => estimotes.Estimotes.Count) > 0));
                _app.Host.Run(() => Assert.Equal("HP-BEACON", estimotes.Estimotes.Single().FriendlyName));
            }
            finally
            {
                _app.Host.Run(() =>
                {
                    estimotes.ExecuteClear();
                    Services.ModelService.Checkpoints.Remove(checkpoint);
                    Services.EstimoteService.RemoveAll();
                    Services.EstimoteService.IsActive = false;
                });
            }
        }
    }
}
