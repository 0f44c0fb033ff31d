/*
 * Shows device, location, network, push, battery, NFC and memory details for a diagnostics page.
 * Almost every property reads ClientDevice, GeoLocationProvider, NfcProvider or TermValue at the
 * moment it is bound, so nothing is cached here. Three service events raise property changes, so
 * bindings re-read the network, location and push values when they change. The reset command asks
 * for confirmation before the application cache is cleared.
 */
#region
using System;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using Quavilix.Sorbet.Model;
using Quavilix.Sorbet.Service;
using Quavilix.Sorbet.Service.Interfaces;
using Quavilix.Sorbet.ViewModel.Interfaces.Commanders;
using Quavilix.Sorbet.ViewModel.Interfaces.Providers;
#endregion

namespace Quavilix.Sorbet.ViewModel
{
  public class DeviceInfoViewModel : ExtendedViewModelBase, IViewTitleProvider, IResetCommander
  {
    #region Constructors and Destructors

    public DeviceInfoViewModel(IAggregateService aggregateService)
      : base(aggregateService)
    {
      // Service events hold a reference to this view model until DetachEventHandlers runs.
      AttachEventHandlers();
    }

    /// <summary>
    /// Each call adds another subscription, so pair every call with one DetachEventHandlers call.
    /// </summary>
    public void AttachEventHandlers()
    {
      GeoLocationProvider.Updated                += GeoLocationProviderOnUpdated;
      ClientDevice.NetworkStatusChanged          += ClientDeviceOnNetworkStatusChanged;
      ClientDevice.PushRegistrationIdAssigned    += ClientDeviceOnPushRegistrationIdAssigned;
    }

    public void DetachEventHandlers()
    {
      GeoLocationProvider.Updated                -= GeoLocationProviderOnUpdated;
      ClientDevice.NetworkStatusChanged          -= ClientDeviceOnNetworkStatusChanged;
      ClientDevice.PushRegistrationIdAssigned    -= ClientDeviceOnPushRegistrationIdAssigned;
    }

    /// <summary>
    /// The state placeholders are computed on read, so raising these changes makes bindings pick up
    /// the new connection texts.
    /// </summary>
    void ClientDeviceOnNetworkStatusChanged(object sender, EventArgs eventArgs)
    {
      // Force the view model to broadcast on these controls
      RaisePropertyChanged(() => ConnectedStatePlaceholder);
      RaisePropertyChanged(() => WifiStatePlaceholder);
      RaisePropertyChanged(() => MobileDataStatePlaceholder);
      RaisePropertyChanged(() => RoamingStatePlaceholder);
    }

    /// <summary>
    /// Latitude, longitude and timestamp are read from the provider on get. This handler is what
    /// refreshes them on screen.
    /// </summary>
    void GeoLocationProviderOnUpdated(object sender, EventArgs eventArgs)
    {
      RaisePropertyChanged(() => Latitude);
      RaisePropertyChanged(() => Longitude);
      RaisePropertyChanged(() => Timestamp);
    }

    void ClientDeviceOnPushRegistrationIdAssigned(object sender, EventArgs eventArgs)
    {
      RaisePropertyChanged(() => PushRegistrationId);
    }

    #endregion

    #region IViewTitleProvider
    public string ViewTitle => TermValue.DeviceInfoViewTitle;

    #endregion

    #region CLIENT INFO

    public virtual string ClientDeviceTitle => TermValue.ClientDeviceTitle;
    public string DeviceId                            => ClientDevice.UniqueIdentifier;
    public string DeviceFormFactor                    => ClientDevice.FormFactor.ToString();

    public string DeviceOS => ClientDevice.OS.ToString();

    //  Manufacturer is currently representing as a capitalized value for some devices, so we need all devices to 
    //  be converted to match.
    public string DeviceManufacturer             => ClientDevice.Manufacturer.ToUpper();
    /// <summary>
    /// Model is currently representing as a capitalized value for some devices, so we need all devices to 
    /// be converted to match.
    /// </summary>
    public string DeviceModel                    => ClientDevice.Model.ToUpper();
    /// <summary>
    /// OsPlat is currently representing as a capitalized value for some devices, so we need all devices to 
    /// be converted to match.
    /// </summary>
    public string DeviceOperatingSystem          => ClientDevice.OperatingSystem.ToUpper();
    /// <summary>
    /// Uppercased like the other device strings, so all of them expect non-null values from
    /// ClientDevice.
    /// </summary>
    public string DevicePlatformVersion          => ClientDevice.PlatformVersion.ToUpper();
    public string DevicePlatformSoftwareVersion  => ClientDevice.PlatformSoftwareVersion.ToUpper();

    /// <summary>
    /// Lower-cases the whole string and then capitalises the first character. For example, "hELLO
    /// wORLD" becomes "Hello world". An empty string is returned as given.
    /// </summary>
    public static string SentenceCase(string input)
    {
      if (input.Length < 1)
        return input;

      string value = input.ToLower();
      return value[0].ToString().ToUpper() + value.Substring(1);
    }

    #endregion

    #region GEOLOCATION

    public string Latitude  => GeoLocationProvider.Latitude.ToString();
    public string Longitude => GeoLocationProvider.Longitude.ToString();
    public string Timestamp => GeoLocationProvider.Timestamp.ToString();

    #endregion

    #region APPLICATION INFO

    public string ApplicationVersion => ClientDevice.ApplicationVersion;

    #endregion

    #region PLACEHOLDERS

    public string DeviceIdPlaceholder                     => TermValue.DeviceIdPlaceholder;
    public string DeviceFormFactorPlaceholder             => TermValue.DeviceFormFactorPlaceholder;
    public string DeviceOSPlaceholder                     => TermValue.DeviceOSPlaceholder;
    public string DeviceManufacturerPlaceholder           => TermValue.DeviceManufacturerPlaceholder;
    public string DeviceModelPlaceholder                  => TermValue.DeviceModelPlaceholder;
    public string DeviceOperatingSystemPlaceholder        => TermValue.DeviceOperatingSystemPlaceholder;
    public string DevicePlatformVersionPlaceholder        => TermValue.DevicePlatformVersionPlaceholder;
    public string DevicePlatformSoftwareVersionPlaceholder => TermValue.DevicePlatformSoftwareVersionPlaceholder;
    public string ApplicationVersionPlaceholder           => TermValue.ApplicationVersionPlaceholder;

    public string LatitudePlaceholder  => TermValue.LatitudePlaceholder;
    public string LongitudePlaceholder => TermValue.LongitudePlaceholder;
    public string TimestampPlaceholder => TermValue.TimestampPlaceholder;

    #endregion

    #region CONNECTION INFO PLACEHOLDERS

    public string ConnectionInfoPlaceholder => TermValue.ConnectionInfoPlaceholder;

    /// <summary>
    /// No handler is tied to this value other than the network status change above.
    /// </summary>
    public string ConnectedStatePlaceholder =>
      ClientDevice.IsConnected ? TermValue.ConnectedPlaceholder : TermValue.NotConnectedPlaceholder;

    public string WifiStatePlaceholder => ClientDevice.IsWifi ? TermValue.WifiConnectedPlaceholder : TermValue.WifiNotConnectedPlaceholder;
    public string MobileDataStatePlaceholder => ClientDevice.IsMobile ? TermValue.MobileDataConnectedPlaceholder : TermValue.MobileDataNotConnectedPlaceholder;
    public string RoamingStatePlaceholder => ClientDevice.IsRoaming ? TermValue.RoamingPlaceholder : TermValue.NotRoamingPlaceholder;

    #endregion

    #region Push Notification Info
    public string PushRegistrationIdPlaceholder => TermValue.PushRegistrationIdPlaceholder;
    public string PushRegistrationId => ClientDevice.PushRegistrationId;
    #endregion
    /// <summary>
    /// Uses fixed text rather than a TermValue. No event here refreshes it after the first read.
    /// </summary>
    public string RemainingChargePercent => $"Remaining Battery: {ClientDevice.RemainingChargePercent}";

    #region NFC INFO PLACEHOLDERS

    public string NfcCapabilityPlaceholder => TermValue.NfcCapabilityPlaceholder;
    /// <summary>
    /// No NFC event is subscribed here, so this text only changes when the binding is read again.
    /// </summary>
    public string NfcCapability => NfcProvider.HasNfc ? TermValue.NfcCapabilityTrueText : TermValue.NfcCapabilityFalseText;

    #endregion

    #region MEMORY INFO > 

    public string MaxMemoryPlaceholder => TermValue.MaxMemoryPlaceholder;

    public string FreeMemoryPlaceholder => TermValue.FreeMemoryPlaceholder;

    public string TotalMemoryPlaceholder => TermValue.TotalMemoryPlaceholder;

    public string UsedMemoryPlaceholder => TermValue.UsedMemoryPlaceholder;
    public string HeapUsagePlaceholder => TermValue.HeapUsagePlaceholder;
    /// <summary>
    /// "P0" multiplies by 100 and rounds to a whole percent. For example, 0.4567 gives 46%, with
    /// spacing and symbol chosen by the current culture.
    /// </summary>
    public string HeapUsage => ClientDevice.MemoryInfo.HeapUsage().ToString("P0");

    public string UsagePlaceholder => TermValue.UsagePlaceholder;
    public string Usage => ClientDevice.MemoryInfo.Usage().ToString("P0");

    #endregion

    #region RESET

    public ICommand PerformReset => CreateCommand(ExecuteReset, () => CanExecuteReset);

    /// <summary>
    /// Reset is offered only on Android.
    /// </summary>
    public bool CanExecuteReset => ClientDevice.OS == OS.Android;

    /// <summary>
    /// Nothing is cleared until the alert's first callback runs. The second callback is empty.
    /// </summary>
    public void ExecuteReset()
    {
      SendAlertMessage(TermValue.ResetSettingsTitle,
        TermValue.ResetSettingsMessage,
        () =>
        {
          ApplicationCacheService.ClearApplicationCache();
        },
        () => {});
    }

    public string ResetCommandText => TermValue.ResetCommandText;

    public string ResetCommandImage => Images.CommandImage.Reset;

    #endregion
  }
}
