/*
 * Gathers the application's services, providers and device objects behind one read-only interface.
 * A consumer can take this single dependency and reach messaging, storage, location, camera, NFC,
 * configuration, feedback and other facilities through its getters.
 */
using GalaSoft.MvvmLight.Messaging;
using Quavilix.Sorbet.Model.Interfaces;
using Quavilix.Sorbet.Providers;
using Quavilix.Sorbet.Providers.Interfaces;
using Quavilix.Sorbet.ViewModel.Interfaces;
using Quavilix.Sorbet.ViewModel.Interfaces.Handlers;

namespace Quavilix.Sorbet.Service.Interfaces
{
    public interface IAggregateService
    {
        /// <summary>
        /// IMessenger comes from MVVM Light, the messaging library imported above.
        /// </summary>
        IMessenger Messenger { get; }
        IClientDevice ClientDevice { get; }
        IModelService ModelService { get; }
        IPushNotificationRegistrar PushNotificationRegistrar { get; }
        ITextToSpeechService TextToSpeechService { get; }
        /// <summary>
        /// Typed as the extended delayed-action service, so callers also get the Func&lt;bool&gt;
        /// overload.
        /// </summary>
        IExtendedDelayedActionService DelayedActionService { get; }
        /// <summary>
        /// Uses the Providers interface, which adds Populate, rather than the IGeoLocationProvider
        /// in the Service namespace.
        /// </summary>
        IExtendedGeoLocationProvider GeoLocationProvider { get; }
        IPushNotificationDismisser PushNotificationDismisser { get; }
        IKeyboardService KeyboardService { get; }
        /// <summary>
        /// Typed as the extended camera service, which adds video capture and support checks to
        /// TakePhoto.
        /// </summary>
        IExtendedCameraService CameraService { get; }
        IWebService WebService { get; }
        IScannerService ScannerService { get; }
        IPayloadService PayloadService { get; }
        IAnalyticsService AnalyticsService { get; }
        IDOLService DOLService { get; }
        ISoundFeedbackService SoundFeedbackService { get; }
        IEstimoteService EstimoteService { get; }
        IImageGalleryService ImageGalleryService { get; }
        ILocationStateService LocationStateService { get; }
        IConfigurationService ConfigurationService { get; }
        ICanCheckService CanCheckService { get; }
        INextShiftItemService NextShiftItemService { get; }
        IAppStoreService AppStoreService { get; }
        IUploadService UploadService { get; }
        ITaskingResponseService TaskingResponseService { get; }
        /// <summary>
        /// NFC is split three ways: this provider for availability and mode, the writer on the next
        /// line, and the reader further down.
        /// </summary>
        INfcProvider NfcProvider { get; }
        INfcWriter NfcWriter { get; }
        IExternalCommunicationService ExternalCommunicationService { get; }
        IHapticFeedbackService HapticFeedbackService { get; }
        IShiftItemReminderHandler ShiftItemReminderHandler { get; }
        IFilterXmlService FilterXmlService { get; }
        IFacialRecognitionService FacialRecognitionService { get; }
        IDownloadService DownloadService { get; }
        INfcReader NfcReader { get; }
        ILookupService LookupService { get; }
        IApplicationCacheService ApplicationCacheService { get; }
        IColorService ColorService { get; }
        IVideoGalleryService VideoGalleryService { get; }
        IContactCreationService ContactCreationService { get; }
        IVideoCallService VideoCallService { get; }
        IDateTimeSyncService DateTimeSyncService { get; }
        /// <summary>
        /// Typed as the extended requester, which exposes the per-permission request methods and
        /// their post-request actions.
        /// </summary>
        IExtendedPermissionRequester PermissionRequester { get; }
        IToolbarService ToolbarService { get; }
        IBluetoothService BluetoothService { get; }
        IThemeService ThemeService { get; }
        IDateTimeProvider DateTimeProvider { get; }
        IGeoFenceService GeoFenceService { get; }
    }
}
