/*
 * Bundles the application's service, provider and handler dependencies into one object, so a
 * consumer can take a single IAggregateService instead of each dependency separately. The
 * constructor receives every dependency and copies it into a matching get-only property. The set
 * of services is therefore fixed once the object is built and cannot be swapped later. Nothing is
 * created, checked or combined here; each property just hands back the instance that was passed
 * in. Elsewhere in this document, AppThemeColorService reaches the client device through
 * ViewModelLocator.Current.AggregateService.ClientDevice, which is how consumers read services
 * from it.
 */
namespace Quavilix.Sorbet.Service
{
    using GalaSoft.MvvmLight.Messaging;
    using Interfaces;
    using Model.Interfaces;
    using Providers;
    using Quavilix.Sorbet.Providers.Interfaces;
    using ViewModel.Interfaces;
    using ViewModel.Interfaces.Handlers;

    /// <summary>
    /// Implements IAggregateService purely by storage. No member here does work of its own, so all
    /// behaviour belongs to the individual services, and replacing one means passing a different
    /// instance to the constructor.
    /// </summary>
    public class AggregateService : IAggregateService
    {
        /// <summary>
        /// Takes each dependency as its own parameter, and no argument is checked for null. A null
        /// is stored as given and only surfaces when a consumer reads that property and calls
        /// through it.
        /// </summary>
        public AggregateService(
            IMessenger messenger,
            IAnalyticsService analyticsService,
            IClientDevice clientDevice,
            IResolver resolver,
            IModelService modelService,
            IPushNotificationRegistrar pushNotificationRegistrar,
	        ITextToSpeechService textToSpeechService,
            IExtendedDelayedActionService delayedActionService,
            IExtendedGeoLocationProvider geoLocationProvider,
            IPushNotificationDismisser pushNotificationDismisser,
            IKeyboardService keyboardService,
            IExtendedCameraService cameraService,
            IWebService webService,
            IScannerService scannerService,
            IPayloadService payloadService,
            IDOLService dolService,
            ISoundFeedbackService soundFeedbackService,
            IEstimoteService estimoteService,
            IImageGalleryService imageGalleryService,
            ILocationStateService locationStateService,
            IConfigurationService configurationService,
            ICanCheckService canCheckService,
            INextShiftItemService nextShiftItemService,
            IAppStoreService appStoreService,
            IUploadService uploadService,
            ITaskingResponseService taskingResponseService,
            INfcProvider nfcProvider,
            INfcWriter nfcWriter,
            IExternalCommunicationService externalCommunicationService,
            IHapticFeedbackService hapticFeedbackService,
            IShiftItemReminderHandler shiftItemReminderHandler,
            // ReSharper disable once SuggestBaseTypeForParameter
            IFilterXmlService filterXmlService,
            IFacialRecognitionService facialRecognitionService,
			IDownloadService downloadService,
			INfcReader nfcReader,
            ILookupService smartFormsDesignerService,
            IApplicationCacheService applicationCacheService,
            IColorService colorService,
            IVideoGalleryService videoGalleryService,
            IContactCreationService contactCreationService,
            IVideoCallService videoCallService,
            IDateTimeSyncService dateTimeSyncService,
            IExtendedPermissionRequester permissionRequester,
            IToolbarService toolbarService,
            IBluetoothService bluetoothService,
            IThemeService themeService,
            IDateTimeProvider dateTimeProvider,
            IGeoFenceService geoFenceService
           )
        {
            // Each assignment pairs one parameter with the property of the same role. Adding a
            // dependency takes a new parameter, an assignment here and a get-only property below.
            // Consumers that reach it through IAggregateService also need a matching member on
            // that interface.
            Messenger = messenger;
            AnalyticsService = analyticsService;
            ClientDevice = clientDevice;
            Resolver = resolver;
            ModelService = modelService;
            PushNotificationRegistrar = pushNotificationRegistrar;
            TextToSpeechService = textToSpeechService;
            DelayedActionService = delayedActionService;
            GeoLocationProvider = geoLocationProvider;
            PushNotificationDismisser = pushNotificationDismisser;
            KeyboardService = keyboardService;
            CameraService = cameraService;
            WebService = webService;
            ScannerService = scannerService;
            PayloadService = payloadService;
            DOLService = dolService;
            SoundFeedbackService = soundFeedbackService;
            EstimoteService = estimoteService;
            ImageGalleryService = imageGalleryService;
            LocationStateService = locationStateService;
            ConfigurationService = configurationService;
            CanCheckService = canCheckService;
            NextShiftItemService = nextShiftItemService;
            AppStoreService = appStoreService;
            UploadService = uploadService;
            TaskingResponseService = taskingResponseService;
            // NfcProvider, NfcWriter and NfcReader arrive as three separate dependencies; nothing
            // in this class ties them to one another.
            NfcProvider = nfcProvider;
            NfcWriter = nfcWriter;
            ExternalCommunicationService = externalCommunicationService;
            HapticFeedbackService = hapticFeedbackService;
            ShiftItemReminderHandler = shiftItemReminderHandler;
            FilterXmlService = filterXmlService;
            FacialRecognitionService = facialRecognitionService;
			DownloadService = downloadService;
            NfcReader = nfcReader;
            // The parameter named smartFormsDesignerService is what fills LookupService; its type
            // is ILookupService, so only the names differ while the instance is the same.
            LookupService = smartFormsDesignerService;
            ApplicationCacheService = applicationCacheService;
            ColorService = colorService;
            VideoGalleryService = videoGalleryService;
            ContactCreationService = contactCreationService;
            VideoCallService = videoCallService;
            DateTimeSyncService = dateTimeSyncService;
            PermissionRequester = permissionRequester;
            ToolbarService = toolbarService;
            BluetoothService = bluetoothService;
            ThemeService = themeService;
            DateTimeProvider = dateTimeProvider;
            // All assignments finish before the constructor returns, so no property reads as unset
            // after construction and no further initialisation call is needed.
            GeoFenceService = geoFenceService;
        }

        /// <summary>
        /// Every property has only a getter, so it can be assigned only in the constructor, and
        /// every reader of this object sees the same instances for its whole lifetime.
        /// </summary>
        public IMessenger Messenger { get; }

        public IPayloadService PayloadService { get; }

        public IAnalyticsService AnalyticsService { get; }

        public IDOLService DOLService { get; }

        public IClientDevice ClientDevice { get; }

        public IResolver Resolver { get; }

        public IModelService ModelService { get; }

        public IPushNotificationRegistrar PushNotificationRegistrar { get; }

        public ITextToSpeechService TextToSpeechService { get; }

        public IExtendedDelayedActionService DelayedActionService { get; }

        public IExtendedGeoLocationProvider GeoLocationProvider { get; }

        public IPushNotificationDismisser PushNotificationDismisser { get; }

        public IKeyboardService KeyboardService { get; }

        public IExtendedCameraService CameraService { get; }

        public IWebService WebService { get; }

        public IScannerService ScannerService { get; }

        public ISoundFeedbackService SoundFeedbackService { get; }

        public IEstimoteService EstimoteService { get; }

        public IImageGalleryService ImageGalleryService { get; }

        public ILocationStateService LocationStateService { get; }

        public IConfigurationService ConfigurationService { get; }

        public ICanCheckService CanCheckService { get; }

        public INextShiftItemService NextShiftItemService { get; }

        public IAppStoreService AppStoreService { get; }

        public IUploadService UploadService { get; }

        public ITaskingResponseService TaskingResponseService { get; }

        public INfcProvider NfcProvider { get; }

        public INfcWriter NfcWriter { get; }

        public IExternalCommunicationService ExternalCommunicationService { get; }

        public IHapticFeedbackService HapticFeedbackService { get; }

        public IShiftItemReminderHandler ShiftItemReminderHandler { get; }

        // ReSharper disable once UnusedAutoPropertyAccessor.Global
        public IFilterXmlService FilterXmlService { get; }

        public IFacialRecognitionService FacialRecognitionService { get; }

		public IDownloadService DownloadService { get; }

		public INfcReader NfcReader { get; }

        public ILookupService LookupService { get; }

        public IApplicationCacheService ApplicationCacheService { get; }

        public IColorService ColorService { get; }

        public IVideoGalleryService VideoGalleryService { get; }

        public IContactCreationService ContactCreationService { get; }

        public IVideoCallService VideoCallService { get; }

        public IDateTimeSyncService DateTimeSyncService { get; }

        public IExtendedPermissionRequester PermissionRequester { get; }

        public IToolbarService ToolbarService { get; }

        public IBluetoothService BluetoothService { get; }

        public IThemeService ThemeService { get; }

        public IDateTimeProvider DateTimeProvider { get; }

        public IGeoFenceService GeoFenceService { get; }
    }
}
