/*
 * Runs a Bluetooth scan for phones and shows what it finds as an observable list. The constructor
 * attaches two handlers to the shared Bluetooth service. The start command toggles the scan. The
 * discovered handler adds phones to the list, and the finished handler clears the Discovering
 * flag. Discovering is the state they share: the command and the finished handler both set it, and
 * its setter refreshes the start button image.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Quavilix.Sorbet.Model;
using Quavilix.Sorbet.Service;
using Quavilix.Sorbet.Service.Interfaces;
using Quavilix.Sorbet.ViewModel.Interfaces.Commanders;
using Quavilix.Sorbet.ViewModel.Interfaces.Providers;
using static Quavilix.Sorbet.ViewModel.Images;

namespace Quavilix.Sorbet.ViewModel
{
    public class FindBluetoothDevicesViewModel : ExtendedViewModelBase, IViewTitleProvider, IStartCommander
    {
        #region Constructors

        public FindBluetoothDevicesViewModel(IAggregateService aggregateService)
            : base(aggregateService)
        {
            // The list is created before the handlers are attached, so a discovery callback never
            // sees a null collection.
            BluetoothDevices = new ObservableCollection<SimpleBluetoothDeviceViewModel>();

            // These are assigned, not added, so they replace the service's current handlers. The
            // most recently built instance receives the callbacks.
            BluetoothService.DeviceDiscovered = DeviceDiscovered;
            BluetoothService.DeviceDiscoveryFinished = DeviceDiscoveryFinished;
        }

        #endregion Constructors

        #region Fields

        private bool _discovering;

        #endregion Fields

        #region Event Handlers

        /// <summary>
        /// Called when a scan ends on its own. Going through the Discovering setter swaps the image
        /// back to start, and the next ExecuteStart then begins a new scan.
        /// </summary>
        private void DeviceDiscoveryFinished()
        {
            Discovering = false;
        }

        private void DeviceDiscovered(SimpleBluetoothDevice simpleBluetoothDevice)
        {
            // Only phones are listed, and a device is added once per address however often it is
            // discovered.
            if (simpleBluetoothDevice.IsPhone)
            {
                // Linear search by address. If the same phone is reported twice, the second report
                // finds the first entry and nothing is added.
                var bluetoothDeviceViewModel = BluetoothDevices.FirstOrDefault(x => x.Address == simpleBluetoothDevice.Address);
                if (bluetoothDeviceViewModel == null)
                {
                    bluetoothDeviceViewModel = new SimpleBluetoothDeviceViewModel(simpleBluetoothDevice);

                    BluetoothDevices.Add(bluetoothDeviceViewModel);
                }
            }
        }

        #endregion Event Handlers

        #region IViewTitleProvider

        public string ViewTitle
        {
            get { return TermValue.FindBluetoothDevicesViewTitle; }
        }

        #endregion IViewTitleProvider

        #region FindBluetoothDevices

        public string FindBluetoothDevicesTitle
        {
            get { return TermValue.FindBluetoothDevicesTitle; }
        }

        #endregion FindBluetoothDevices

        #region IStartCommander

        public ICommand PerformStart
        {
            // Each read builds a new command object, and CanExecuteStart always returns true.
            get { return CreateCommand(ExecuteStart, () => CanExecuteStart); }
        }

        public bool CanExecuteStart
        {
            get { return true; }
        }

        public void ExecuteStart()
        {
            // Toggles the scan on and off. Starting clears earlier results so the list shows only
            // the current scan.
            if (Discovering)
            {
                BluetoothService.StopDiscovery();
                // If the service also raises DeviceDiscoveryFinished after stopping, the setter
                // ignores that repeated false because the value is unchanged.
                Discovering = false;
            }
            else
            {
                // Clearing happens before StartDiscovery, so devices reported early in the new
                // scan are not wiped.
                BluetoothDevices.Clear();
                BluetoothService.StartDiscovery();
                Discovering = true;
            }
        }

        public string StartCommandText
        {
            get { return TermValue.StartCommandText; }
        }

        public string StartCommandImage
        {
            // While scanning, the button shows the stop image; otherwise it shows the start image.
            get { return Discovering ? CommandImage.Stop32 : CommandImage.Start32; }
        }

        #endregion IStartCommander

        #region BluetoothDevices

        public ObservableCollection<SimpleBluetoothDeviceViewModel> BluetoothDevices { get; set; }

        #endregion BluetoothDevices

        #region Discovering

        public bool Discovering
        {
            get { return _discovering; }
            set
            {
                // The start image depends on this flag, so a change must notify StartCommandImage.
                if (_discovering != value)
                {
                    _discovering = value;

                    RaisePropertyChanged(() => StartCommandImage);
                }
            }
        }

        #endregion Discovering
    }
}
