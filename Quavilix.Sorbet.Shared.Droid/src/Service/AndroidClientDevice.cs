using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using Android.App;
using Android.Content;
using Android.OS;
using Plugin.DeviceInfo;
using Quavilix.Sorbet.Model;
using Quavilix.Sorbet.Model.Interfaces;
using Quavilix.Sorbet.Providers.Interfaces;
using Quavilix.Sorbet.Service.Interfaces;

namespace Quavilix.Sorbet.Shared.Droid.Service
{
    /// <summary>
    /// The device as the app reports it (web service headers, options XML, device info screen).
    /// The app version and identifier come from the main activity; the network state is read from
    /// the connectivity service each time, and its changes raise NetworkStatusChanged.
    /// </summary>
    public class AndroidClientDevice : IClientDevice
    {
        private const string UniqueIdentifierFileName = ".deviceid";
        private const string BatterySaverSettings = "android.settings.BATTERY_SAVER_SETTINGS";

        private readonly IMemoryService _memoryService;
        private string _pushRegistrationId = string.Empty;
        private int _remainingChargePercent = 100;

        public AndroidClientDevice(IApplicationVersionProvider applicationVersionProvider, IApplicationIdentifierProvider applicationIdentifierProvider, IMemoryService memoryService)
        {
            _memoryService = memoryService;
            ApplicationVersion = applicationVersionProvider.ApplicationVersion;
            ApplicationIdentifier = applicationIdentifierProvider.ApplicationIdentifier;
            UniqueIdentifier = ReadOrCreateUniqueIdentifier();
            FormFactor = Application.Context.Resources.Configuration.SmallestScreenWidthDp >= 600 ? FormFactor.Tablet : FormFactor.Phone;
            Manufacturer = CrossDeviceInfo.Current.Manufacturer;
            Model = CrossDeviceInfo.Current.Model;
            PlatformVersion = ((int)Build.VERSION.SdkInt).ToString(CultureInfo.InvariantCulture);
            PlatformSoftwareVersion = Build.VERSION.SdkInt.ToString();

            Application.Context.RegisterReceiver(new NetworkReceiver(this), new IntentFilter(Android.Net.ConnectivityManager.ConnectivityAction));
        }

        /// <summary>
        /// A random 64-bit hex id made at the first start and kept in the app's files, as Android
        /// keeps ANDROID_ID per app and device: the same device reports the same id on every run.
        /// </summary>
        public string UniqueIdentifier { get; set; }

        public OS OS { get; set; } = OS.Android;

        public FormFactor FormFactor { get; set; }

        public string ApplicationVersion { get; set; }

        public int ApplicationIdentifier { get; set; }

        /// <summary>
        /// Each assignment of a non-empty id raises PushRegistrationIdAssigned.
        /// </summary>
        public string PushRegistrationId
        {
            get => _pushRegistrationId;
            set
            {
                _pushRegistrationId = value ?? string.Empty;
                if (_pushRegistrationId.Length > 0)
                {
                    PushRegistrationIdAssigned?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        public bool IsConnected => ((Android.Net.ConnectivityManager)Application.Context.GetSystemService(Context.ConnectivityService)).ActiveNetworkInfo?.IsConnected == true;

        /// <summary>
        /// Any cellular link that is up, while the device is connected.
        /// </summary>
        public bool IsMobile => IsConnected && UpInterfaces().Any(n => n.NetworkInterfaceType == NetworkInterfaceType.Ppp
            || n.NetworkInterfaceType == NetworkInterfaceType.Wwanpp
            || n.NetworkInterfaceType == NetworkInterfaceType.Wwanpp2);

        /// <summary>
        /// The device has no telephony, so it never roams.
        /// </summary>
        public bool IsRoaming => false;

        /// <summary>
        /// Any unmetered link that is up (Wi-Fi, or Ethernet where the device has it), while the
        /// device is connected.
        /// </summary>
        public bool IsWifi => IsConnected && UpInterfaces().Any(n => n.NetworkInterfaceType == NetworkInterfaceType.Wireless80211
            || n.NetworkInterfaceType == NetworkInterfaceType.Ethernet);

        public event EventHandler NetworkStatusChanged;

        public event EventHandler PushRegistrationIdAssigned;

        public event EventHandler RemainingChargePercentChanged;

        public void OpenUri(Uri uri)
        {
            StartActivity(new Intent(Intent.ActionView).SetDataAndType(Android.Net.Uri.Parse(uri.AbsoluteUri), null));
        }

        /// <summary>
        /// Starts at 100: the device reports no battery, so it runs on mains power. A change raises
        /// RemainingChargePercentChanged.
        /// </summary>
        public int RemainingChargePercent
        {
            get => _remainingChargePercent;
            set
            {
                if (_remainingChargePercent != value)
                {
                    _remainingChargePercent = value;
                    RemainingChargePercentChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        public string Manufacturer { get; set; }

        public string Model { get; set; }

        public string OperatingSystem { get; set; } = "Android";

        public string PlatformVersion { get; set; }

        public string PlatformSoftwareVersion { get; set; }

        public MemoryInfo MemoryInfo => _memoryService.GetInfo();

        /// <summary>
        /// The device has no battery saver, so it is never on and PowerSavingModeChanged never fires.
        /// </summary>
        public bool PowerSavingModeEnabled => false;

        public event Action PowerSavingModeChanged
        {
            add { }
            remove { }
        }

        public void OpenPowerSavingSettings()
        {
            StartActivity(new Intent(BatterySaverSettings));
        }

        private static void StartActivity(Intent intent)
        {
            try
            {
                Application.Context.StartActivity(intent);
            }
            catch (Exception exception)
            {
                exception.Tag(nameof(StartActivity));
            }
        }

        private class NetworkReceiver : BroadcastReceiver
        {
            private readonly AndroidClientDevice _device;

            public NetworkReceiver(AndroidClientDevice device)
            {
                _device = device;
            }

            public override void OnReceive(Context context, Intent intent)
            {
                _device.NetworkStatusChanged?.Invoke(_device, EventArgs.Empty);
            }
        }

        private static NetworkInterface[] UpInterfaces()
        {
            return NetworkInterface.GetAllNetworkInterfaces().Where(n => n.OperationalStatus == OperationalStatus.Up).ToArray();
        }

        private static string ReadOrCreateUniqueIdentifier()
        {
            var folder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
            var path = Path.Combine(folder, UniqueIdentifierFileName);
            if (File.Exists(path))
            {
                var stored = File.ReadAllText(path).Trim();
                if (stored.Length > 0)
                {
                    return stored;
                }
            }

            var bytes = new byte[8];
            using (var random = RandomNumberGenerator.Create())
            {
                random.GetBytes(bytes);
            }

            var identifier = string.Concat(bytes.Select(b => b.ToString("x2")));
            Directory.CreateDirectory(folder);
            File.WriteAllText(path, identifier);
            return identifier;
        }
    }
}
