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
            Assert.True(On<FindBluetoothDevicesView>(), Screen);
            var devices = CurrentViewModel<FindBluetoothDevicesViewModel>();

            Until(() => Screen.Contains(TermValue.StartCommandText));
            Assert.Equal("tapped \"" + TermValue.StartCommandText + "\"", Tap(TermValue.StartCommandText));
            Assert.True(devices.Discovering);
            Assert.True(BluetoothAdapter.DefaultAdapter.IsDiscovering);
            Assert.Equal("bluetooth device found", _app.Host.Execute("bluetooth 00:11:22:33:44:55 Pixel"));
            _app.Host.Execute("bluetooth 00:11:22:33:44:55 Pixel");
            Assert.Contains("Label \"Pixel\"", Screen);
            Assert.Single(devices.BluetoothDevices);

            // Start again stops the scan.
            _app.Host.Execute("tap " + TermValue.StartCommandText);
            Assert.False(devices.Discovering);
            Assert.False(BluetoothAdapter.DefaultAdapter.IsDiscovering);

            BackToHome();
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
                Assert.True(_app.Host.WaitFor(() => _app.Host.CurrentPage is EstimotesView), Screen);
                var sentBefore = Sent("alex", "CheckpointShiftItem");
                Assert.Equal("beacon ranged", _app.Host.Execute("beacon " + checkpoint.XmlId));
                Assert.True(_app.Host.WaitFor(() => Screen.Contains("Label \"HP-BEACON\"")), Screen);
                // Alex's task list, open scanning since Job27, sends the beacon as an open scan.
                Until(() => Sent("alex", "CheckpointShiftItem") > sentBefore);

                _app.Host.Execute("tap " + TermValue.ClearCommandText);
                Assert.DoesNotContain("HP-BEACON", Screen);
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
            BackToHome();
        }
    }
}
