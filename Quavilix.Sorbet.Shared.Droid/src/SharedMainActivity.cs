/*
 * Hosts the Xamarin.Forms app in a single Android activity. The activity registers its platform
 * services in the SimpleIoc container, and it also registers itself under many service interfaces
 * that it implements directly. OnCreate sets the layouts, initialises Forms, maps and dialogs,
 * registers the scanner and the other services, loads the App and forwards any push notification
 * captured before launch. It then sets the soft-input mode, the face-tracker factory and the
 * toolbar. Resume and pause turn NFC foreground dispatch on and off. OnNewIntent routes each
 * intent by NfcMode to read, write or erase, and results go through the MVVM Light messenger on
 * the UI thread.
 */
using System;
using System.Reflection;
using System.Threading.Tasks;
using Android.App;
using Android.Bluetooth;
using Android.Content;
using Android.Content.PM;
using Android.Gms.Vision;
using Android.Nfc;
using Android.OS;
using Android.Provider;
using Android.Runtime;
using Android.Views;
using GalaSoft.MvvmLight.Ioc;
using Quavilix.Sorbet.Shared.Droid.Controls;
using Quavilix.Sorbet.View;
using Quavilix.Sorbet.ViewModel;
using Quavilix.Sorbet.ViewModel.Interfaces.Commanders;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace Quavilix.Sorbet.Shared.Droid
{
    /// <summary>
    /// Each `() =&gt; this` registration in RegisterServices returns this instance. So view models
    /// reach NFC, permissions, keyboard, Bluetooth, delayed actions and the other interfaces listed
    /// here through the activity that was running when RegisterServices ran.
    /// </summary>
    public class SharedMainActivity : global::Xamarin.Forms.Platform.Android.FormsAppCompatActivity, ViewModel.Interfaces.IPushNotificationForwarder, ViewModel.Interfaces.Handlers.IIsPortraitHandler, Providers.Interfaces.IApplicationIdentifierProvider, Providers.Interfaces.IApplicationVersionProvider, ViewModel.Interfaces.IPushNotificationDismisser, ViewModel.Interfaces.IPushNotificationRegistrar, ViewModel.Interfaces.Handlers.INfcResultForwarder, Providers.Interfaces.INfcProvider, Model.Interfaces.INfcReader, Model.Interfaces.INfcWriter, ViewModel.Interfaces.Handlers.IShiftItemReminderHandler, Sorbet.Service.Interfaces.IExtendedDelayedActionService, Sorbet.Service.Interfaces.IDelayedActionService, Sorbet.Service.Interfaces.IThemeSetter, Sorbet.Service.Interfaces.IExtendedPermissionRequester, Sorbet.Service.Interfaces.IPermissionRequester, Sorbet.Service.Interfaces.IKeyboardService, Sorbet.Service.Interfaces.ILocationStateService, Sorbet.Service.Interfaces.IApplicationCacheService, Sorbet.Service.Interfaces.IContactCreationService, Sorbet.Service.Interfaces.IVideoCallService, Sorbet.Service.Interfaces.IDateTimeSyncService, MultiProcessor.IFactory, Sorbet.Service.Interfaces.IToolbarService, Sorbet.Service.Interfaces.IBluetoothService
    {
        /// <summary>
        /// Set on every RegisterNfcAdapter call from OnResume. It is null when the device reports
        /// no NFC adapter, and then UnregisterNfcAdapter does nothing.
        /// </summary>
        private NfcAdapter _nfcAdapter;
        /// <summary>
        /// Created by StartDiscovery and registered for both device-found and discovery-finished
        /// broadcasts. StopDiscovery unregisters and nulls it; OnDestroy unregisters it if it is
        /// still set.
        /// </summary>
        private DeviceDiscoveredReceiver _deviceDiscoveredReceiver;
        /// <summary>
        /// Reassigned from BluetoothAdapter.DefaultAdapter by both StartDiscovery and
        /// StopDiscovery. It stays null until one of them runs, so OnDestroy skips CancelDiscovery
        /// in that case.
        /// </summary>
        private BluetoothAdapter _bluetoothAdapter;

        /// <summary>
        /// Backing field for HasNfc. It changes only through the setter, so HasNfcChanged fires
        /// once per real change.
        /// </summary>
        private bool _hasNfc;
        /// <summary>
        /// Filled by the AndroidNfcService getter the first time the container returns a non-null
        /// instance.
        /// </summary>
        private Service.Interfaces.INfcService _androidNfcService;

        /// <summary>
        /// Wraps the base menu preparation. Any exception is shown in the error dialog and false is
        /// returned, which tells Android not to display the menu this time.
        /// </summary>
        public override bool OnPrepareOptionsMenu(IMenu menu)
        {
            try
            {
                return base.OnPrepareOptionsMenu(menu);
            }
            catch (Exception ex)
            {
                ShowAlertDialog("Error", ex);
                return false;
            }
        }

        /// <summary>
        /// Shows the exception's full ToString text (type, message and stack trace) under the given
        /// title, with one Cancel button that only dismisses the dialog. It then tags the exception
        /// with this method's name through the project's Tag extension.
        /// </summary>
        private void ShowAlertDialog(string title, Exception exception)
        {
            var builder = new AlertDialog.Builder(this);
            builder.SetTitle(title);
            builder.SetMessage(exception.ToString());
            builder.SetNegativeButton("Cancel", (sender, args) => { });
            builder.Show();
            
            exception?.Tag(nameof(ShowAlertDialog));
        }

        protected override void OnResume()
        {
            // The base call runs first, then the scanner gets its resume hook. Errors from the
            // scanner are swallowed, so NFC dispatch is still registered afterwards.
            base.OnResume();

            try
            {
                // The null-conditional call skips the hook when no scanner instance comes back
                // from the container.
                var scannerService = SimpleIoc.Default.GetInstanceWithErrorHandling<Sorbet.Service.Interfaces.IScannerService>();
                scannerService?.OnResume();
            }
            catch (Exception)
            {
            }
            // Foreground dispatch is only valid while the activity is resumed, and OnPause undoes
            // it through UnregisterNfcAdapter, so the two calls stay paired.
            RegisterNfcAdapter();
        }

        protected override void OnDestroy()
        {
            // Teardown after the base call: the scanner's destroy hook, any running Bluetooth scan
            // and the discovery receiver. Everything sits in one try with an empty catch, so a
            // failure in one step silently skips the steps after it.
            base.OnDestroy();

            try
            {
                var scannerService = SimpleIoc.Default.GetInstanceWithErrorHandling<Sorbet.Service.Interfaces.IScannerService>();
                scannerService?.OnDestroy();
                // Stops a scan started by StartDiscovery so it does not keep running after the
                // activity is gone.
                _bluetoothAdapter?.CancelDiscovery();

                if (_deviceDiscoveredReceiver != null)
                {
                    UnregisterReceiver(_deviceDiscoveredReceiver);
                }

            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Enables NFC foreground dispatch so tag intents come back to this activity through
        /// OnNewIntent. It sets HasNfc to true when an adapter exists and never sets it back to
        /// false. Exceptions are tagged and dropped.
        /// </summary>
        private void RegisterNfcAdapter()
        {
            try
            {
                _nfcAdapter = NfcAdapter.GetDefaultAdapter(this);
                if (_nfcAdapter != null)
                {
                    // SingleTop makes the pending intent reach the running instance through
                    // OnNewIntent instead of creating a new activity. GetType() keeps a derived
                    // activity targeting itself.
                    var intent = new Intent(this, GetType()).AddFlags(ActivityFlags.SingleTop);
                    // CancelCurrent replaces any pending intent left by an earlier resume with
                    // this new one.
                    const PendingIntentFlags flags = PendingIntentFlags.CancelCurrent;
                    var pendingIntent = PendingIntent.GetActivity(this, 0, intent, flags);
                    // First filter: NDEF-discovered intents whose data URI uses the NFC
                    // external-type scheme with authority "ext" and one of the two paths below.
                    // The 0 argument is PatternMatcher's literal matching, so the paths must match
                    // exactly.
                    var appLogFilter = new IntentFilter(NfcAdapter.ActionNdefDiscovered);
                    appLogFilter.AddDataScheme("vnd.android.nfc");
                    appLogFilter.AddDataAuthority("ext", null);
                    appLogFilter.AddDataPath("/com.quavilix.smarttask:log", 0);
                    appLogFilter.AddDataPath("/com.quavilix.smarttask:chk", 0);
                    // Second filter matches any discovered tag, so a tag whose data fits neither
                    // path is still dispatched to this activity.
                    var tagDetectedFilter = new IntentFilter(NfcAdapter.ActionTagDiscovered);
                    var intentFiltersArray = new[] { appLogFilter, tagDetectedFilter };
                    // A null tech list means no filtering by tag technology beyond the two intent
                    // filters.
                    _nfcAdapter.EnableForegroundDispatch(this, pendingIntent, intentFiltersArray, null);
                    // Set only after dispatch was enabled without an exception, so a failure above
                    // leaves HasNfc unchanged.
                    HasNfc = true;
                }
            }
            catch (Exception exception)
            {
                exception.Tag(nameof(RegisterNfcAdapter));
            }
        }

        protected override void OnPause()
        {
            // Mirrors OnResume: the scanner's pause hook runs first with its errors tagged, then
            // foreground dispatch is disabled. The NFC step runs even when the scanner hook fails.
            base.OnPause();
            try
            {
                var scannerService = SimpleIoc.Default.GetInstanceWithErrorHandling<Sorbet.Service.Interfaces.IScannerService>();
                scannerService?.OnPause();
            }
            catch (Exception exception)
            {
                exception.Tag(nameof(OnPause));
            }
            UnregisterNfcAdapter();
        }

        /// <summary>
        /// Disables dispatch only when RegisterNfcAdapter found an adapter.
        /// </summary>
        private void UnregisterNfcAdapter()
        {
            if (_nfcAdapter != null)
            {
                _nfcAdapter.DisableForegroundDispatch(this);
            }
        }
        
        /// <summary>
        /// Order matters. The layout ids must be set before base.OnCreate reads them. Forms must be
        /// initialised before the App is built. Services must be registered before LoadApplication
        /// so the App's view models can resolve them. Any exception skips the remaining steps,
        /// shows the error dialog and leaves Created false.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            try
            {
                // Static layout ids that FormsAppCompatActivity uses for its tab bar and toolbar.
                FormsAppCompatActivity.TabLayoutResource = Resource.Layout.Tabbar;
                FormsAppCompatActivity.ToolbarResource = Resource.Layout.Toolbar;

                base.OnCreate(bundle);

                global::Xamarin.Forms.Forms.Init(this, bundle);
                Xamarin.FormsMaps.Init(this, bundle);
                // The dialog library is given a factory that returns this activity.
                var userDialogs = Acr.UserDialogs.UserDialogs.Init(() => this);
                
                // Runs before the scanner's OnCreate hook below and before any OnResume, both of
                // which resolve IScannerService.
                RegisterScannerService();
                RegisterServices();

                // Static context for the signature renderer; it holds a reference to this
                // activity.
                SignatureViewRenderer.CurrentContext = this;

                try
                {
                    // Fixes: NoSuchFieldException: ViewConfiguration.sHasPermanentMenuKey_Callback.Invoke ()
                    // By removing hardware menu button
                    var config = ViewConfiguration.Get(this);
                    // Reflection on the platform ViewConfiguration. If the private field exists,
                    // it is made accessible and forced to false. Any failure is ignored, which
                    // leaves the device default in place.
                    var menuKeyField = config.Class.GetDeclaredField("sHasPermanentMenuKey");
                    if (menuKeyField != null)
                    {
                        menuKeyField.Accessible = true;
                        menuKeyField.SetBoolean(config, false);
                    }
                }
                catch (Exception)
                {
                    // ignoring it
                }

                // Copies each Forms view's StyleId into the native view's ContentDescription,
                // which accessibility services and UI test tools read. Views with a null, empty or
                // whitespace StyleId are left unchanged.
                Forms.ViewInitialized += (s, e) =>
                {
                    if (!string.IsNullOrWhiteSpace(e?.View?.StyleId) && e.NativeView != null && e.View != null)
                    {
                        e.NativeView.ContentDescription = e.View.StyleId;
                    }
                };

                // The App is built with a null argument. Its StartUpType, read below, decides
                // whether analytics start.
                var app = new View.App(null);
                LoadApplication(app);
                // Runs after service registration and LoadApplication. It resolves
                // IRemoteNotificationsService from the container.
                RegisterForPushNotifications();

                // StartAnalyticsService is an empty virtual hook in this class, and it is called
                // only on a New start-up.
                if (app.StartUpType == StartUpType.New)
                {
                    StartAnalyticsService();
                }

                // A notification stored by the messaging service before this activity existed is
                // forwarded once and then cleared, so a later OnCreate does not replay it.
                if (Service.AndroidFirebaseMessagingService.PushNotification != null)
                {
                    PushNotificationForwarder?.ForwardPushNotification(Service.AndroidFirebaseMessagingService
                        .PushNotification);
                    Service.AndroidFirebaseMessagingService.PushNotification = null;
                }
                try
                {
                    // Scanner create hook. Failures are caught and their message discarded, so
                    // startup continues.
                    var scannerService = SimpleIoc.Default.GetInstanceWithErrorHandling<Sorbet.Service.Interfaces.IScannerService>();
                    scannerService?.OnCreate();
                }
                catch (Exception exception)
                {
                    var message = exception.Message;
                }

                // Reads Application.Current, so it must come after LoadApplication.
                SetWindowSoftInputModeAdjust();

                // The base version makes this activity the face-tracker factory for the image
                // capture renderer.
                CreateFactory();

                SetToolbar();
                
                // Static flag, set only when every step above finished without an exception.
                Created = true;
            }
            catch (Exception exception)
            {
                ShowAlertDialog("Error", exception);
            }
        }

        /// <summary>
        /// Chooses Resize, which shrinks the layout above the soft keyboard. For one manufacturer
        /// and model pair it chooses Pan, which shifts the window instead. Both strings are
        /// upper-cased before comparing, so letter case in the device info does not matter.
        /// </summary>
        private static void SetWindowSoftInputModeAdjust()
        {
            var adjustType = Xamarin.Forms.PlatformConfiguration.AndroidSpecific.WindowSoftInputModeAdjust.Resize;
            if (Plugin.DeviceInfo.CrossDeviceInfo.Current.Manufacturer.ToUpper() == "ZEBRA TECHNOLOGIES" && Plugin.DeviceInfo.CrossDeviceInfo.Current.Model.ToUpper() == "TC57")
            {
                adjustType = Xamarin.Forms.PlatformConfiguration.AndroidSpecific.WindowSoftInputModeAdjust.Pan;
            }
            Xamarin.Forms.PlatformConfiguration.AndroidSpecific.Application.UseWindowSoftInputModeAdjust(Xamarin.Forms.Application.Current.On<Xamarin.Forms.PlatformConfiguration.Android>(),
                adjustType);
        }

        /// <summary>
        /// Starts a fresh Bluetooth scan when an adapter exists and is enabled; otherwise it does
        /// nothing. Each call creates a new receiver, registers it for device-found and
        /// discovery-finished broadcasts, and cancels any scan in progress before starting, so the
        /// scan restarts. Exceptions are tagged and dropped.
        /// </summary>
        public void StartDiscovery()
        {
            try
        {
            _bluetoothAdapter = BluetoothAdapter.DefaultAdapter;
            if (_bluetoothAdapter != null && _bluetoothAdapter.IsEnabled)
            {
                _deviceDiscoveredReceiver = new DeviceDiscoveredReceiver(this);

                var filterFound = new IntentFilter(BluetoothDevice.ActionFound);
                RegisterReceiver(_deviceDiscoveredReceiver, filterFound);
                
                var filterFinished = new IntentFilter(BluetoothAdapter.ActionDiscoveryFinished);
                RegisterReceiver(_deviceDiscoveredReceiver, filterFinished);

                if (_bluetoothAdapter.IsDiscovering)
                {
                    _bluetoothAdapter.CancelDiscovery();
                }
                _bluetoothAdapter.StartDiscovery();
            }
        }
        catch (Exception exception)
            {
                exception.Tag(nameof(StartDiscovery));
            }
        }
        #region IBluetoothService implementation

        /// <summary>
        /// Cancels a running scan, then unregisters the receiver and nulls it, so OnDestroy or a
        /// repeated StopDiscovery does not unregister it twice. When the adapter is missing or
        /// disabled, nothing happens, including the receiver cleanup.
        /// </summary>
        public void StopDiscovery()
        {
            _bluetoothAdapter = BluetoothAdapter.DefaultAdapter;
            if (_bluetoothAdapter != null && _bluetoothAdapter.IsEnabled)
            {
                if (_bluetoothAdapter.IsDiscovering)
                {
                    _bluetoothAdapter.CancelDiscovery();
                }

                if (_deviceDiscoveredReceiver != null)
                {
                    UnregisterReceiver(_deviceDiscoveredReceiver);
                    _deviceDiscoveredReceiver = null;
                }
            }
        }
        #endregion

        #region IToolbarService implementation

        /// <summary>
        /// Finds the view with the toolbar id and makes it the support action bar. OnCreate calls
        /// this after LoadApplication has built the content.
        /// </summary>
        public void SetToolbar()
        {
            global::Android.Support.V7.Widget.Toolbar toolbar = FindViewById<global::Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);
            SetSupportActionBar(toolbar);
        }

        #endregion
        /// <summary>
        /// Virtual, so a derived activity can supply a different factory. The base version gives
        /// the renderer this activity, whose Create builds one face tracker per detected item.
        /// </summary>
        protected virtual void CreateFactory()
        {
            ImageCaptureSurfaceViewRenderer.Factory = this;
        }
        
        /// <summary>
        /// Registers each Android service class for its interface, then registers this activity
        /// under every interface it serves itself. Two services get this activity as a static
        /// Context before their registration so their instances can use it. The method is virtual,
        /// so a derived activity can register more or different services.
        /// </summary>
        protected virtual void RegisterServices()
        {
            SimpleIoc.Default.RegisterWithCheck<Sorbet.Service.Interfaces.IDatabaseService, Service.SorbetSqliteDatabaseService>();
            SimpleIoc.Default.RegisterWithCheck<Model.Interfaces.IClientDevice, Service.AndroidClientDevice>();
            // Factory registrations: the container returns the plugin's Current instance instead
            // of building a new object.
            SimpleIoc.Default.RegisterWithCheck(() => Plugin.Geolocator.CrossGeolocator.Current);
            SimpleIoc.Default.RegisterWithCheck<Providers.IExtendedGeoLocationProvider, Service.SorbetGeoLocationProvider>();
            SimpleIoc.Default.RegisterWithCheck(() => Plugin.Connectivity.CrossConnectivity.Current);
            SimpleIoc.Default.RegisterWithCheck<Sorbet.Service.Interfaces.IAnalyticsService, Service.AppCenterAnalyticsService>();
            SimpleIoc.Default.RegisterWithCheck<Sorbet.Service.Interfaces.IHapticFeedbackService, Service.AndroidHapticFeedbackService>();
            SimpleIoc.Default.RegisterWithCheck<Sorbet.Service.Interfaces.IExternalCommunicationService, Service.AndroidExternalCommunicationService>();
            SimpleIoc.Default.RegisterWithCheck<Sorbet.Service.Interfaces.IPhoneService, Service.AndroidPhoneService>();
            SimpleIoc.Default.RegisterWithCheck<Sorbet.Service.Interfaces.IWebService, Service.AndroidWebService>();
            SimpleIoc.Default.RegisterWithCheck<Sorbet.Service.Interfaces.IExtendedCameraService, Service.SorbetCameraService>();
            SimpleIoc.Default.RegisterWithCheck<Sorbet.Service.Interfaces.IEncryptionService, Service.AndroidEncryptionService>();
            SimpleIoc.Default.RegisterWithCheck<Sorbet.Service.Interfaces.ITextToSpeechService, Service.AndroidTextToSpeechService>();
            SimpleIoc.Default.RegisterWithCheck<Sorbet.Service.Interfaces.IXmlValidatorService, Service.AndroidXmlValidatorService>();
            SimpleIoc.Default.RegisterWithCheck<Shared.Droid.Service.Interfaces.INfcService, Service.AndroidNfcService>();
            SimpleIoc.Default.RegisterWithCheck<Sorbet.Service.Interfaces.IMemoryService, Service.AndroidMemoryService>();
            // The static Context has to be in place before anything resolves IAppStoreService.
            Service.AndroidAppStoreService.Context = this;
            SimpleIoc.Default.RegisterWithCheck<Sorbet.Service.Interfaces.IAppStoreService, Service.AndroidAppStoreService>();
            SimpleIoc.Default.RegisterWithCheck<Sorbet.Service.Interfaces.IEstimoteService, Service.AndroidEstimoteService>();
            SimpleIoc.Default.RegisterWithCheck<Sorbet.Service.Interfaces.IFacialRecognitionService, Sorbet.Service.FacialRecognitionService>();
            SimpleIoc.Default.RegisterWithCheck<Sorbet.Service.Interfaces.ISoundFeedbackService, Service.AndroidSoundFeedbackService>();
            SimpleIoc.Default.RegisterWithCheck<Sorbet.Service.Interfaces.IImageGalleryService, Service.AndroidImageGalleryService>();
            SimpleIoc.Default.RegisterWithCheck<Sorbet.Service.Interfaces.IDownloadService, Service.AndroidDownloadService>();
            // Same rule as the app-store service: the Context is set first, then the service is
            // registered.
            Service.AndroidSecureStorageService.Context = this;
            SimpleIoc.Default.RegisterWithCheck<Sorbet.Service.Interfaces.ISecureStorageService, Service.AndroidSecureStorageService>();
            SimpleIoc.Default.RegisterWithCheck<Sorbet.Service.Interfaces.IColorService, Service.AndroidColorService>();
            SimpleIoc.Default.RegisterWithCheck<Sorbet.Service.Interfaces.IExternalFileService, Service.AndroidExternalFileService>();
            SimpleIoc.Default.RegisterWithCheck<Sorbet.Service.Interfaces.IVideoGalleryService, Service.AndroidVideoGalleryService>();
            SimpleIoc.Default.RegisterWithCheck<Sorbet.Service.Interfaces.IThemeService, Service.AndroidThemeService>();
            
            // Each of these factories returns this same activity, so all the interfaces below
            // share its state, such as NfcMode and the staged NDEF message.
            SimpleIoc.Default.RegisterWithCheck<ViewModel.Interfaces.Handlers.IIsPortraitHandler>(() => this);
            SimpleIoc.Default.RegisterWithCheck<Providers.Interfaces.IApplicationIdentifierProvider>(() => this);
            SimpleIoc.Default.RegisterWithCheck<Providers.Interfaces.IApplicationVersionProvider>(() => this);
            SimpleIoc.Default.RegisterWithCheck<ViewModel.Interfaces.IPushNotificationDismisser>(() => this);
            SimpleIoc.Default.RegisterWithCheck<ViewModel.Interfaces.IPushNotificationRegistrar>(() => this);
            SimpleIoc.Default.RegisterWithCheck<Providers.Interfaces.INfcProvider>(() => this);
            SimpleIoc.Default.RegisterWithCheck<Model.Interfaces.INfcReader>(() => this);
            SimpleIoc.Default.RegisterWithCheck<Model.Interfaces.INfcWriter>(() => this);
            SimpleIoc.Default.RegisterWithCheck<ViewModel.Interfaces.Handlers.IShiftItemReminderHandler>(() => this);
            SimpleIoc.Default.RegisterWithCheck<Sorbet.Service.Interfaces.IExtendedDelayedActionService>(() => this);
            SimpleIoc.Default.RegisterWithCheck<Sorbet.Service.Interfaces.IThemeSetter>(() => this);
            SimpleIoc.Default.RegisterWithCheck<ViewModel.Interfaces.IPushNotificationForwarder>(() => this);
            SimpleIoc.Default.RegisterWithCheck<Sorbet.Service.Interfaces.IExtendedPermissionRequester>(() => this);
            SimpleIoc.Default.RegisterWithCheck<Sorbet.Service.Interfaces.IKeyboardService>(() => this);
            SimpleIoc.Default.RegisterWithCheck<Sorbet.Service.Interfaces.ILocationStateService>(() => this);
            SimpleIoc.Default.RegisterWithCheck<Sorbet.Service.Interfaces.IApplicationCacheService>(() => this);
            SimpleIoc.Default.RegisterWithCheck<Sorbet.Service.Interfaces.IContactCreationService>(() => this);
            SimpleIoc.Default.RegisterWithCheck<Sorbet.Service.Interfaces.IVideoCallService>(() => this);
            SimpleIoc.Default.RegisterWithCheck<Sorbet.Service.Interfaces.IDateTimeSyncService>(() => this);
            SimpleIoc.Default.RegisterWithCheck<Sorbet.Service.Interfaces.IToolbarService>(() => this);
            SimpleIoc.Default.RegisterWithCheck<Sorbet.Service.Interfaces.IBluetoothService>(() => this);
        }

        /// <summary>
        /// Sends the notification on the PushNotificationAlert token from the UI thread, so
        /// receivers that touch the UI run on the main thread.
        /// </summary>
        public void ForwardPushNotification(Model.Interfaces.IPushNotification iPushNotification)
        {
            RunOnUiThread(() =>
                {
                    ViewModelLocator.Current.AggregateService.Messenger
                        .Send(iPushNotification, MessageToken.PushNotificationAlert);
                }
            );
        }

        /// <summary>
        /// Shortcut overload with no OK or cancel callbacks.
        /// </summary>
        public void SendAlertMessage(Model.NavigationMessageType alertMessageType, string title, string message)
        {
            SendAlertMessage(alertMessageType, title, message, null, null);
        }

        /// <summary>
        /// Wraps the type, title, text and optional callbacks in a MessageResponse and sends it on
        /// the Alert token from the UI thread.
        /// </summary>
        public void SendAlertMessage(Model.NavigationMessageType alertMessageType, string title, string message,
            Action okAction, Action cancelAction)
        {
            RunOnUiThread(() =>
                {
                    ViewModelLocator.Current.AggregateService.Messenger.Send(
                        new MessageResponse(alertMessageType, title, message, okAction, cancelAction), MessageToken.Alert);
                }
            );
        }

        /// <summary>
        /// Resolved from the container on every read. After RegisterServices it resolves to this
        /// activity, so the calls in OnCreate and OnNewIntent end up in ForwardPushNotification.
        /// </summary>
        public ViewModel.Interfaces.IPushNotificationForwarder PushNotificationForwarder =>
            SimpleIoc.Default.GetInstance<ViewModel.Interfaces.IPushNotificationForwarder>();

        /// <summary>
        /// Every new intent, whether from a notification tap or an NFC dispatch, first goes through
        /// push-notification extraction and forwarding, then through the current NfcMode. A mode
        /// other than Read, Write or Erase does nothing. Exceptions are tagged and dropped, so a
        /// failure in the notification step also skips the NFC step.
        /// </summary>
        protected override void OnNewIntent(Intent intent)
        {
            base.OnNewIntent(intent);

            try
            {
                // Whatever GetPushNotification returns is forwarded as is; no check is made here.
                var pushNotification = Service.Extensions.GetPushNotification(intent);
                PushNotificationForwarder?.ForwardPushNotification(pushNotification);
                
                switch (NfcMode)
                {
                    case Model.NfcMode.Read:
                        ProcessNfcRead(intent);
                        break;
                    case Model.NfcMode.Write:
                        ProcessNfcWrite(intent);
                        break;
                    case Model.NfcMode.Erase:
                        ProcessNfcErase(intent);
                        break;
                }
            }
            catch (Exception exception)
            {
                exception.Tag(nameof(OnNewIntent));
            }
        }

        /// <summary>
        /// Takes the tag from the intent and starts the erase. Because EraseTag is async void, this
        /// method returns before the erase finishes.
        /// </summary>
        private void ProcessNfcErase(Intent intent)
        {
            if (AndroidNfcService != null)
            {
                var tag = AndroidNfcService.GetTag(intent);
                EraseTag(tag);
            }
        }

        /// <summary>
        /// The result comes back only through ForwardNfcResult, and exceptions are tagged here
        /// because no caller can await this method.
        /// </summary>
        private async void EraseTag(Android.Nfc.Tag tag)
        {
            try
            {
                if (AndroidNfcService != null)
                {
                    var nfcResult = await AndroidNfcService.EraseTag(tag);
                    ForwardNfcResult(nfcResult);
                }

            }
            catch (Exception exception)
            {
                exception.Tag(nameof(EraseTag));
            }
        }

        /// <summary>
        /// Takes the tag from the intent and starts the write. Because WriteTag is async void, this
        /// method returns before the write finishes.
        /// </summary>
        private void ProcessNfcWrite(Intent intent)
        {
            if (AndroidNfcService != null)
            {
                var tag = AndroidNfcService.GetTag(intent);
                WriteTag(tag);
            }
        }

        /// <summary>
        /// Writes the message staged by ProcessPayload, using the MakeReadOnly flag stored with it.
        /// With nothing staged, a Failure result is sent and the tag is not touched.
        /// </summary>
        private async void WriteTag(Android.Nfc.Tag tag)
        {
            try
            {
                if (AndroidNfcService != null)
                {
                    if (CurrentNdefMessage != null)
                    {
                        var nfcResult = await AndroidNfcService.WriteTag(tag, CurrentNdefMessage, MakeReadOnly);
                        ForwardNfcResult(nfcResult);
                        // The payload is cleared after one write attempt, whatever its outcome, so
                        // a second tag tap reports Failure until a new payload is staged.
                        ResetPayload();
                    }
                    else
                    {
                        ForwardNfcResult(new Model.NfcResult(Model.NfcResultStatus.Failure));
                    }
                }
            }
            catch (Exception exception)
            {
                exception.Tag(nameof(WriteTag));
            }
        }

        /// <summary>
        /// Sends one NfcResult for each NDEF message, holding the first record's payload decoded as
        /// UTF-8; other records are ignored. A message with no records throws at records[0], which
        /// OnNewIntent catches and tags, ending the loop. Example: a record staged by
        /// ProcessPayload with payload "A1" holds bytes 41 31 and is read back as "A1".
        /// </summary>
        private void ProcessNfcRead(Intent intent)
        {
            if (AndroidNfcService != null)
            {
                var messages = AndroidNfcService.GetNdefMessages(intent);
                foreach (var message in messages)
                {
                    var records = message.GetRecords();
                    var bytes = records[0].GetPayload();
                    var text = System.Text.Encoding.UTF8.GetString(bytes);
                    ForwardNfcResult(new Model.NfcResult(text));
                }
            }
        }

        /// <summary>
        /// Initialises the barcode library with the application, then registers one of two
        /// IScannerService implementations depending on the manufacturer.
        /// </summary>
        private void RegisterScannerService()
        {
            ZXing.Mobile.MobileBarcodeScanner.Initialize(Application);
            if (Plugin.DeviceInfo.CrossDeviceInfo.Current.Manufacturer.ToUpper() == "ZEBRA TECHNOLOGIES")
            {
                RegisterZebraEMDKScannerService();
            }
            else
            {
                RegisterAndroidScannerService();
            }
        }

        /// <summary>
        /// Virtual, so a derived activity can register another scanner. Unlike the rest of the
        /// class it uses plain Register instead of RegisterWithCheck.
        /// </summary>
        protected virtual void RegisterZebraEMDKScannerService()
        {
            SimpleIoc.Default.Register<Sorbet.Service.Interfaces.IScannerService, Quavilix.Sorbet.Shared.Droid.Service.ZebraEMDKScannerService>();
        }

        private void RegisterAndroidScannerService()
        {
            // The static context is set before registration so the scanner instance can use this
            // activity.
            Service.AndroidScannerService.CurrentContext = this;
            SimpleIoc.Default.Register<Sorbet.Service.Interfaces.IScannerService, Service.AndroidScannerService>();
        }

        protected virtual void StartAnalyticsService()
        {
        }
        
        /// <summary>
        /// The base handler always runs first. On a page whose view model is an IQuitCommander,
        /// false is returned whatever base returned. Otherwise, a first Back press (RepeatCount 0)
        /// on the root page of the navigation stack moves the task to the background instead of
        /// finishing the activity. All other keys return the base result.
        /// </summary>
        public override bool OnKeyDown([GeneratedEnum] Keycode keyCode, KeyEvent e)
        {
            var result = base.OnKeyDown(keyCode, e);
            if (ViewLocator.Current.NavigationManager.CurrentNavigationPage.CurrentPage.BindingContext is IQuitCommander)
            {
                return false;
            }

            if (ViewLocator.Current.NavigationManager.CurrentNavigationPage.Navigation.NavigationStack.Count == 1 &&
                keyCode == Keycode.Back &&
                e.RepeatCount == 0)
            {
                MoveTaskToBack(true);
                return true;
            }

            return result;
        }

        /// <summary>
        /// Rotation is reported relative to the device's natural orientation. For phones, 0 or 180
        /// degrees counts as portrait. For tablets, 90 or 270 counts as portrait, except for one
        /// manufacturer, whose tablets use the phone rule. The setter ignores any value.
        /// </summary>
        public bool IsPortrait
        {
            get
            {
                if (Device.Idiom == TargetIdiom.Tablet)
                {
                    if (Plugin.DeviceInfo.CrossDeviceInfo.Current.Manufacturer.ToUpper() == "SAMSUNG")
                    {
                        return WindowManager.DefaultDisplay.Rotation == SurfaceOrientation.Rotation0 || WindowManager.DefaultDisplay.Rotation == SurfaceOrientation.Rotation180;
                    }

                    return WindowManager.DefaultDisplay.Rotation == SurfaceOrientation.Rotation90 || WindowManager.DefaultDisplay.Rotation == SurfaceOrientation.Rotation270;
                }

                return WindowManager.DefaultDisplay.Rotation == SurfaceOrientation.Rotation0 || WindowManager.DefaultDisplay.Rotation == SurfaceOrientation.Rotation180;
            }
            set {}
        }

        public virtual string ApplicationVersion => Assembly.GetExecutingAssembly().GetName().Version.ToString();

        /// <summary>
        /// Base value is 0. It is virtual so a derived activity can return its own identifier.
        /// </summary>
        public virtual int ApplicationIdentifier => 0;

        /// <summary>
        /// Cancels every notification this app has posted. Failures, including a null or failed
        /// cast of the system service, are ignored.
        /// </summary>
        public void DismissAll()
        {
            try
            {
                var notificationManager = (global::Android.App.NotificationManager)GetSystemService("notification");
                notificationManager.CancelAll();
            }
            catch (Exception)
            {
            }
        }
        public override void OnBackPressed()
        {
            // The platform back handling runs first, then the current view model can react through
            // IBackHandler.
            base.OnBackPressed();
            PerformBack();
        }

        /// <summary>
        /// Only a binding context that implements IBackHandler is called; any other view model is
        /// skipped.
        /// </summary>
        private static void PerformBack()
        {
            if (ViewLocator.Current.NavigationManager.CurrentNavigationPage.CurrentPage.BindingContext is Sorbet.ViewModel.Interfaces.Handlers.IBackHandler backHandler)
            {
                backHandler.HandleBack();
            }
        }

        /// <summary>
        /// On a quit-commander page the item is swallowed: base is not called and true is returned.
        /// On any other page, base handles the item and then the view model's back handler runs as
        /// well, so toolbar items also trigger the back logic.
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            bool result = true;
            if (!(ViewLocator.Current.NavigationManager.CurrentNavigationPage.CurrentPage.BindingContext is IQuitCommander))
            {
                result = base.OnOptionsItemSelected(item);
                PerformBack();
            }

            return result;
        }

        public event EventHandler PushNotificationRegistrationCompleted;

        public void RaisePushNotificationRegistrationCompleted()
        {
            // Raises the event synchronously on the calling thread, with empty EventArgs.
            PushNotificationRegistrationCompleted?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// Creates the notification channel before assigning the registration id, and does nothing
        /// when the service reports that it is unavailable. RemoteNotificationsService is resolved
        /// again for each of the three calls.
        /// </summary>
        public virtual void RegisterForPushNotifications()
        {
            if (RemoteNotificationsService.IsAvailable())
            {
                RemoteNotificationsService.CreateNotificationChannel();
                RemoteNotificationsService.AssignPushRegistrationId();
            }
        }

        /// <summary>
        /// Resolved from the container with GetInstance on every read.
        /// </summary>
        public Sorbet.Service.Interfaces.IRemoteNotificationsService RemoteNotificationsService => SimpleIoc.Default.GetInstance<Sorbet.Service.Interfaces.IRemoteNotificationsService>();

        /// <summary>
        /// Every NFC outcome (read text, write status, erase status) goes out on the NfcResult
        /// token from the UI thread, so receivers always run on the main thread.
        /// </summary>
        public void ForwardNfcResult(Model.NfcResult nfcResult)
        {
            RunOnUiThread(() =>
                {
                    ViewModelLocator.Current.AggregateService.Messenger
                        .Send(nfcResult, MessageToken.NfcResult);
                }
            );
        }

        public bool HasNfc
        {
            get => _hasNfc;
            // Assigning the current value again does nothing, so subscribers see only real
            // changes.
            set
            {
                if (value != _hasNfc)
                {
                    _hasNfc = value;
                    RaiseHasNfcChanged();
                }
            }
        }

        private void RaiseHasNfcChanged()
        {
            HasNfcChanged?.Invoke();
        }

        /// <summary>
        /// Selects what OnNewIntent does with the next tag intent; the value is read once for each
        /// intent.
        /// </summary>
        public Model.NfcMode NfcMode { get; set; }

        public event Action HasNfcChanged;

        public event Action LocationStateChanged;

        /// <summary>
        /// Stages a single-record NDEF message for the next write. The record has the external
        /// type, the mimeType string as its UTF-8 type bytes, an empty id, and the payload as
        /// UTF-8. For example, type "x:y" gives type bytes 78 3A 79. If building the record throws,
        /// the exception is tagged and the previously staged message and MakeReadOnly stay as they
        /// were.
        /// </summary>
        public void ProcessPayload(string payload, string mimeType, bool makeReadOnly)
        {
            try
            {
                var mimeBytes = System.Text.Encoding.UTF8.GetBytes(mimeType);
                var dataBytes = System.Text.Encoding.UTF8.GetBytes(payload);
                var id = new byte[0];
                var record = new NdefRecord(NdefRecord.TnfExternalType, mimeBytes, id, dataBytes);
                CurrentNdefMessage = new NdefMessage(record);
                MakeReadOnly = makeReadOnly;
            }
            catch (Exception exception)
            {
                exception.Tag(nameof(ProcessPayload));
            }
        }

        /// <summary>
        /// Clears only the message. MakeReadOnly keeps its last value until the next
        /// ProcessPayload.
        /// </summary>
        public void ResetPayload()
        {
            CurrentNdefMessage = null;
        }

        /// <summary>
        /// Null means nothing is staged, and WriteTag then reports Failure.
        /// </summary>
        public NdefMessage CurrentNdefMessage { get; set; }

        public bool MakeReadOnly { get; set; }

        /// <summary>
        /// Resolved from the container on first use and cached. While the field is still null, each
        /// read tries to resolve it again.
        /// </summary>
        public Shared.Droid.Service.Interfaces.INfcService AndroidNfcService
        {
            get
            {
                if (_androidNfcService == null)
                {
                    _androidNfcService = SimpleIoc.Default.GetInstance<Shared.Droid.Service.Interfaces.INfcService>();
                }

                return _androidNfcService;
            }
        }

        public Action PostRequestLocationPermissionAction { get; set; }

        public Action PostRequestCameraPermissionAction { get; set; }

        public Action PostRequestStoragePermissionAction { get; set; }

        public Action PostRequestReadContactsPermissionAction { get; set; }

        public Action PostRequestCallPhonePermissionAction { get; set; }

        public Action PostRequestReadPhoneStatePermissionAction { get; set; }

        public Action PostRequestWriteContactsPermissionAction { get; set; }

        public Action PostRequestRecordAudioPermissionAction { get; set; }

        public Action PostRequestModifyAudioSettingsPermissionAction { get; set; }

        public Action PostRequestInternetPermissionAction { get; set; }

        public Action PostRequestAccessNetworkStatePermissionAction { get; set; }
        
        /// <summary>
        /// Static, so it tells whether any instance's OnCreate completed. It is set only at the end
        /// of OnCreate.
        /// </summary>
        public static bool Created {
            get;
            private set;
        }

        /// <summary>
        /// Runs the action once after the delay. The timer is started on the main thread, and the
        /// callback returns false, which stops the Forms timer after its first tick. For example, a
        /// 2-second delay runs the action once, about 2 seconds after the timer starts.
        /// </summary>
        public void ProcessDelayedAction(TimeSpan delay, Action action)
        {
            Device.BeginInvokeOnMainThread(() =>
                Device.StartTimer(delay, () =>
                    {
                        action();
                        return false;
                    }
                )
            );
        }

        /// <summary>
        /// Repeating variant: func runs every delay period, on the timer's schedule, until it
        /// returns false.
        /// </summary>
        public void ProcessDelayedAction(TimeSpan delay, Func<bool> func)
        {
            Device.BeginInvokeOnMainThread(() =>
                Device.StartTimer(delay, func)
            );
        }

        public void SetTheme(string[] colors)
        {
        }

        public virtual void Add(Model.ShiftItemReminder shiftItemReminder)
        {
        }

        public virtual void Remove(Model.ShiftItemReminder shiftItemReminder)
        {
        }

        public Task<bool> RequestLocationPermission()
        {
            // Every Request method sets the shared requester's Activity to this instance before
            // asking, so each request acts on the activity that made it.
            Service.SorbetPermissionRequester.Current.Activity = this;
            // After the location request, the view models are told that a permission request
            // ended, so they re-read the location state.
            Service.SorbetPermissionRequester.Current.PostRequestLocationPermissionAction = delegate
            {
                // Only a view model derived from ExtendedViewModelBase gets the message; any other
                // binding context is skipped by the as-cast.
                if (View.NavigationManager.CurrentBindingContext != null)
                {
                    (View.NavigationManager.CurrentBindingContext as ExtendedViewModelBase)?.SendActionMessage(ActionMessageType.PostPermissionRequest);
                }
            };
            return Service.SorbetPermissionRequester.Current.RequestLocationPermission();
        }

        /// <summary>
        /// Unlike the location and read-contacts requests, this request and the remaining ones set
        /// no post-request callback, so any callback the requester already holds stays as it is.
        /// </summary>
        public Task<bool> RequestCameraPermission()
        {
            Service.SorbetPermissionRequester.Current.Activity = this;
            return Service.SorbetPermissionRequester.Current.RequestCameraPermission();
        }

        public Task<bool> RequestStoragePermission()
        {
            Service.SorbetPermissionRequester.Current.Activity = this;
            return Service.SorbetPermissionRequester.Current.RequestStoragePermission();
        }

        public Task<bool> RequestReadContactsPermission()
        {
            Service.SorbetPermissionRequester.Current.Activity = this;
            // After the read-contacts request, the view models are told that a permission
            // request ended.
            Service.SorbetPermissionRequester.Current.PostRequestReadContactsPermissionAction = delegate
            {
                if (View.NavigationManager.CurrentBindingContext != null)
                {
                    (View.NavigationManager.CurrentBindingContext as ExtendedViewModelBase)?.SendActionMessage(ActionMessageType.PostPermissionRequest);
                }
            };

            return Service.SorbetPermissionRequester.Current.RequestReadContactsPermission();
        }

        public Task<bool> RequestCallPhonePermission()
        {
            Service.SorbetPermissionRequester.Current.Activity = this;
            return Service.SorbetPermissionRequester.Current.RequestCallPhonePermission();
        }

        public Task<bool> RequestReadPhoneStatePermission()
        {
            Service.SorbetPermissionRequester.Current.Activity = this;
            return Service.SorbetPermissionRequester.Current.RequestReadPhoneStatePermission();
        }

        public Task<bool> RequestWriteContactsPermission()
        {
            Service.SorbetPermissionRequester.Current.Activity = this;
            return Service.SorbetPermissionRequester.Current.RequestWriteContactsPermission();
        }

        public Task<bool> RequestRecordAudioPermission()
        {
            Service.SorbetPermissionRequester.Current.Activity = this;
            return Service.SorbetPermissionRequester.Current.RequestRecordAudioPermission();
        }

        public Task<bool> RequestModifyAudioSettingsPermission()
        {
            Service.SorbetPermissionRequester.Current.Activity = this;
            return Service.SorbetPermissionRequester.Current.RequestModifyAudioSettingsPermission();
        }

        public Task<bool> RequestInternetPermission()
        {
            Service.SorbetPermissionRequester.Current.Activity = this;
            return Service.SorbetPermissionRequester.Current.RequestInternetPermission();
        }

        public Task<bool> RequestAccessNetworkStatePermission()
        {
            Service.SorbetPermissionRequester.Current.Activity = this;
            return Service.SorbetPermissionRequester.Current.RequestAccessNetworkStatePermission();
        }

        /// <summary>
        /// Passes every permission result straight to the shared requester; the base method is not
        /// called.
        /// </summary>
        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
            Service.SorbetPermissionRequester.Current.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }

        /// <summary>
        /// Hides the soft keyboard from the focused view's window. With no focused view it does
        /// nothing.
        /// </summary>
        public void DismissKeyboard()
        {
            var keyboardService =
                (Android.Views.InputMethods.InputMethodManager)GetSystemService("input_method");
            var currentFocus = CurrentFocus;
            if (currentFocus != null)
            {
                keyboardService.HideSoftInputFromWindow(currentFocus.WindowToken,
                    Android.Views.InputMethods.HideSoftInputFlags.None);
            }
        }

        public Task<string> ScanAsync()
        {
            return Task.FromResult(string.Empty);
        }

        public void ClearApplicationCache()
        {
            try
            {
                // ClearApplicationUserData erases all of the app's local data, not just its cache.
                // Failures are tagged.
                var service = GetSystemService(ActivityService);
                var manager = (ActivityManager) service;
                manager.ClearApplicationUserData();
            }
            catch (Exception exception)
            {
                exception.Tag(nameof(ClearApplicationCache));
            }
        }

        /// <summary>
        /// Async void. It awaits the write-contacts permission, then opens the system
        /// insert-contact screen prefilled with the name and phone number; the contact is stored
        /// only if the user saves it there. A denied permission does nothing, and exceptions are
        /// tagged.
        /// </summary>
        public async void CreateContact(string name, string number)
        {
            try
            {
                bool requestWriteContactsPermissionsResult = await RequestWriteContactsPermission();
                if (requestWriteContactsPermissionsResult)
                {
                    // Sends the create contacts intend to dial bar for a new contact
                    Intent intent = new Intent("android.intent.action.INSERT");
                    intent.SetType("vnd.android.cursor.dir/contact");
                    intent.PutExtra("name", name);
                    intent.PutExtra("phone", number);

                    this.StartActivity(intent);
                }
            }
            catch (Exception exception)
            {
                exception.Tag(nameof(CreateContact));
            }
        }

        /// <summary>
        /// Queries the contacts data table for rows of the video-call mime type under the messaging
        /// app's account whose display name equals the name exactly; a null name is matched as an
        /// empty string. Any matching row gives true. A null cursor or an exception gives false.
        /// </summary>
        public bool ContactExists(string name)
        {
            try
            {
                var cursor = ContentResolver.Query(ContactsContract.Data.ContentUri, new string[] { "_id" }, "account_type = 'com.whatsapp' AND mimetype = 'vnd.android.cursor.item/vnd.com.whatsapp.video.call' AND display_name = ?", new string[] { name ?? string.Empty }, "display_name");
                if (cursor != null)
                {
                    long contactId = -1L;
                    while (cursor.MoveToNext())
                    {
                        // Keeps only the last row's id. Any row at all moves it away from the -1
                        // start value.
                        contactId = cursor.GetLong(cursor.GetColumnIndex("_id"));
                    }

                    // The cursor is closed before returning on this path.
                    if (!cursor.IsClosed)
                        cursor.Close();

                    if (contactId == -1L)
                        return false;
                    else
                        return true;
                }

                return false;
            }
            catch (Exception exception)
            {
                exception.Tag(nameof(ContactExists));
            }

            return false;
        }

        /// <summary>
        /// Returns NumberNotPresent when no matching contact row exists or the query returns null. It
        /// returns Failure on an exception or a denied permission, and Success once the call intent
        /// has been started.
        /// </summary>
        public async Task<Sorbet.Service.VideoCallResult> Call(string name)
        {
            try
            {
                // The read-contacts permission is requested before call-phone. A denial of either
                // one ends in Failure.
                bool requestReadContactsPermissionResult = await RequestReadContactsPermission();
                if (requestReadContactsPermissionResult)
                {
                    bool requestCallPhonePermissionResult = await RequestCallPhonePermission();
                    if (requestCallPhonePermissionResult)
                    {
                        // Fetch WhatsApp contact at id via name
                        var cursor = ContentResolver.Query(ContactsContract.Data.ContentUri, new string[] { "_id" }, "account_type = 'com.whatsapp' AND mimetype = 'vnd.android.cursor.item/vnd.com.whatsapp.video.call' AND display_name = ?", new string[] { name ?? string.Empty }, "display_name");
                        if (cursor != null)
                        {
                            long contactId = -1L;
                            while (cursor.MoveToNext())
                            {
                                contactId = cursor.GetLong(cursor.GetColumnIndex("_id"));
                            }

                            if (!cursor.IsClosed)
                                cursor.Close();

                            // -1 means the loop saw no matching row.
                            if (contactId == -1L)
                                return Sorbet.Service.VideoCallResult.NumberNotPresent;

                            // Start video call
                            Intent intent = new Intent();
                            intent.SetAction(Intent.ActionView);
                            intent.SetDataAndType(Android.Net.Uri.Parse("content://com.android.contacts/data/" + contactId.ToString()), "vnd.android.cursor.item/vnd.com.whatsapp.voip.call");
                            intent.SetPackage("com.whatsapp");
                            this.StartActivity(intent);

                            return Sorbet.Service.VideoCallResult.Success;
                        }
                        else
                            return Sorbet.Service.VideoCallResult.NumberNotPresent;
                    }
                }
            }
            catch (Exception exception)
            {
                exception.Tag(nameof(Call));
            }

            // Reached when either permission is denied or an exception was tagged above.
            return Sorbet.Service.VideoCallResult.Failure;
        }

        /// <summary>
        /// Reads the global auto-time setting, where 1 means on. Any other value, or a failure
        /// while reading it (for example a missing setting), gives false.
        /// </summary>
        public bool IsAutoDateTimeEnabled
        {
            get
            {
                try
                {
                    int autoTime;
                    if (global::Android.OS.Build.VERSION.SdkInt >= global::Android.OS.BuildVersionCodes.JellyBeanMr1)
                    {
                        // Device android OS level is 17 or more
                        autoTime = global::Android.Provider.Settings.Global.GetInt(ContentResolver, global::Android.Provider.Settings.Global.AutoTime);
                    }
                    else
                    {
                        // Device android OS level is less than 17
                        autoTime = global::Android.Provider.Settings.Global.GetInt(ContentResolver, global::Android.Provider.Settings.Global.AutoTime);
                    }

                    // Matching status returned to 1
                    if (autoTime == 1)
                    {
                        return true;
                    }
                }
                catch (Exception exception)
                {
                    exception.Tag(nameof(IsAutoDateTimeEnabled));
                }

                return false;
            }
        }

        /// <summary>
        /// Reads the global auto-time-zone setting, where 1 means on. Any other value, or a failure
        /// while reading it, gives false.
        /// </summary>
        public bool IsAutoTimeZoneEnabled
        {
            get
            {
                try
                {
                    int autoTimeZone;
                    if (global::Android.OS.Build.VERSION.SdkInt >= global::Android.OS.BuildVersionCodes.JellyBeanMr1)
                    {
                        // Device android OS level is 17 or more
                        autoTimeZone = global::Android.Provider.Settings.Global.GetInt(ContentResolver, global::Android.Provider.Settings.Global.AutoTimeZone);
                    }
                    else
                    {
                        // Device android OS level is less than 17
                        autoTimeZone = global::Android.Provider.Settings.Global.GetInt(ContentResolver, global::Android.Provider.Settings.Global.AutoTimeZone);
                    }

                    // Matching status returned to 1
                    if (autoTimeZone == 1)
                    {
                        return true;
                    }
                }
                catch (Exception exception)
                {
                    exception.Tag(nameof(IsAutoTimeZoneEnabled));
                }
                
                return false;
            }
        }

        /// <summary>
        /// Callbacks for Bluetooth discovery results; this class only stores them.
        /// </summary>
        public Action<Model.SimpleBluetoothDevice> DeviceDiscovered { get; set; }
        
        public Action DeviceDiscoveryFinished { get; set; }

        /// <summary>
        /// Tracker factory for the vision multiprocessor. Each new detected item gets its own
        /// GraphicFaceTracker, which draws on the renderer's overlay and uses its camera source.
        /// The item argument is not used.
        /// </summary>
        public Tracker Create(Java.Lang.Object item)
        {
            return new GraphicFaceTracker(ImageCaptureSurfaceViewRenderer.GraphicOverlay, ImageCaptureSurfaceViewRenderer.CameraSource);
        }

        /// <summary>
        /// Each time the window regains focus, the current view model is sent OnWindowFocusChanged,
        /// so it can act once the screen is visible again.
        /// </summary>
        public override void OnWindowFocusChanged(bool hasFocus)
        {
            base.OnWindowFocusChanged(hasFocus);
            // Loss of focus is ignored, as is any binding context not derived from
            // ExtendedViewModelBase. The view model's own type is sent along with the message.
            if (hasFocus && View.ViewLocator.Current.BindingContext != null)
            {
                if (View.ViewLocator.Current.BindingContext is ExtendedViewModelBase viewModelBase)
                {
                    viewModelBase.SendActionMessage(ActionMessageType.OnWindowFocusChanged, viewModelBase.GetType());
                }
            }
        }

        /// <summary>
        /// Starts as NotSet; this class only stores the value and never changes it.
        /// </summary>
        public Model.LocationState LocationState { get; set; } = Model.LocationState.NotSet;
    }
}
