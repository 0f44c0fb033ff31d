/*
 * Serves as the common base for view models built on MVVM Light's ViewModelBase, and connects each
 * instance to the messenger held by the injected aggregate service. The constructor checks which
 * handler interfaces the runtime type implements and records it in static per-type registries, so
 * each concrete type has one registered instance per action token; incoming messages are then
 * filtered by comparing AssociatedType with GetType(). Outgoing traffic goes through helpers that
 * send MessageResponse objects on navigation, alert or action-type tokens. Resume and focus
 * messages run device checks, and failures are turned into alerts. Task-type and video-call
 * downloads come last, and every service is exposed through pass-through properties.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;
using Quavilix.Sorbet.Model;
using Quavilix.Sorbet.Model.Interfaces;
using Quavilix.Sorbet.MangoModel;
using Quavilix.Sorbet.Providers;
using Quavilix.Sorbet.Providers.Interfaces;
using Quavilix.Sorbet.Service;
using Quavilix.Sorbet.Service.Interfaces;
using static Quavilix.Sorbet.ViewModel.Images;
using Quavilix.Sorbet.ViewModel.Interfaces;
using Quavilix.Sorbet.ViewModel.Interfaces.Commanders;
using Quavilix.Sorbet.ViewModel.Interfaces.Handlers;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Xml;

namespace Quavilix.Sorbet.ViewModel
{
    /// <summary>
    /// Implements IAggregateService itself by forwarding every service property to the injected
    /// instance, so subclasses and bindings can reach services straight from the view model. It
    /// also implements IDownloader, so the constructor's IDownloader check is true for every
    /// instance and each one is registered in Downloaders.
    /// </summary>
    public abstract class ExtendedViewModelBase : ViewModelBase, IBusyHandler, IBackCommander, IMessageSender, IPushNotificationSaver, INotificationCommander, IAggregateService, ILocationServicesOffCommander, IPowerSavingOnCommander, IDownloader
    {
        /// <summary>
        /// Assigned first in the constructor, before any messenger call. Every service property,
        /// Messenger included, reads through it, so it must not be null.
        /// </summary>
        private readonly IAggregateService _aggregateService;
        private bool _isBusy;
        private bool _isSaving;
        private bool _downloadInProgress;
        /// <summary>
        /// Static registries keyed by concrete runtime type and shared by all view models. Each
        /// holds at most one handler per type, and registering a new instance of a type replaces
        /// the previous one. The code reaches them through the lazily creating public properties
        /// below, never through these fields directly.
        /// </summary>
        private static Dictionary<Type, IBackHandler> _backHandlers;
        private static Dictionary<Type, IRefreshable> _refreshables;
        private static Dictionary<Type, ITransitoryHandler> _transitoryHandlers;
        private static Dictionary<Type, IUploader> _uploaders;
        private static Dictionary<Type, IDownloader> _downloaders;
        private static Dictionary<Type, IResettable> _resetHandlers;
        private static Dictionary<Type, IOnAppearingHandler> _onAppearingHandlers;
        private static Dictionary<Type, IOnDisappearingHandler> _onDisappearingHandlers;
        private string _busyText;
        private string _savingText;
        /// <summary>
        /// Initialised from TermValue when the object is created, unlike _busyText and _savingText,
        /// which are assigned at the end of the constructor.
        /// </summary>
        private string _downloadText = TermValue.DownloadText;
        /// <summary>
        /// Backing collection reused by the PushNotifications getter, which refills it on every
        /// read.
        /// </summary>
        private ObservableCollection<PushNotificationViewModel> _pushNotifications;

        /// <summary>
        /// Only the assignment of _aggregateService has to come first, because every later step
        /// goes through it. Per-type registrations use ActionMessageType values as tokens, the same
        /// tokens SendActionMessage sends on.
        /// </summary>
        protected ExtendedViewModelBase(IAggregateService aggregateService)
        {
            _aggregateService = aggregateService;
            // The type check guards the cast, so RegisterHandler never receives null and never
            // calls GetType on it.
            if (this is IUploader)
            {
                RegisterHandler<IUploader>(this as IUploader, Uploaders, ActionMessageType.Upload, ProcessUpload);
            }
            if (this is IDownloader)
            {
                RegisterHandler<IDownloader>(this, Downloaders, ActionMessageType.Download, ProcessDownload);
            }
            // Transitory handlers are kept out of the Refresh and Reset registries here;
            // RegisterTransitoryHandler registers Refresh and Back for them instead.
            if (!(this is ITransitoryHandler))
            {
                if (this is IRefreshable)
                {
                    RegisterHandler<IRefreshable>(this as IRefreshable, Refreshables, ActionMessageType.Refresh, ProcessRefresh);
                }
                if (this is IResettable)
                {
                    RegisterHandler<IResettable>(this as IResettable, ResetHandlers, ActionMessageType.Reset, ProcessReset);
                }
            }
            if (this is IOnAppearingHandler)
            {
                RegisterHandler<IOnAppearingHandler>(this as IOnAppearingHandler, OnAppearingHandlers, ActionMessageType.OnAppearing, ProcessOnAppearing);
            }
            if (this is IOnDisappearingHandler)
            {
                RegisterHandler<IOnDisappearingHandler>(this as IOnDisappearingHandler, OnDisappearingHandlers, ActionMessageType.OnDisappearing, ProcessOnDisappearing);
            }
            // These four lifecycle tokens go straight onto the messenger without a per-type
            // registry. Several live instances of one type therefore all receive them.
            Messenger.Register<MessageResponse>(this, ActionMessageType.OnResume, ProcessOnResume);
            Messenger.Register<MessageResponse>(this, ActionMessageType.OnWindowFocusChanged, ProcessOnWindowFocusChanged);
            Messenger.Register<MessageResponse>(this, ActionMessageType.OnStart, ProcessOnStart);
            Messenger.Register<MessageResponse>(this, ActionMessageType.PostPermissionRequest, ProcessPostPermissionRequest);
            PropertyChanged += ExtendedViewModelBase_PropertyChanged;
            // The lambda is marked async but awaits nothing. The OfflineModeActive notice is
            // posted one second later through the delayed action service instead of being raised
            // inline. Push registration is retried on each network status change for as long as
            // the registration id is null or empty.
            _aggregateService.ClientDevice.NetworkStatusChanged += async (sender, args) =>
            {
                _aggregateService.DelayedActionService.ProcessDelayedAction(TimeSpan.FromSeconds(1), () => { RaisePropertyChanged(() => OfflineModeActive); });
                if (string.IsNullOrEmpty(_aggregateService.ClientDevice.PushRegistrationId))
                {
                    _aggregateService.PushNotificationRegistrar.RegisterForPushNotifications();
                }
            };
            // The bound EstimotePermissionDenied flag is refreshed first in every case. When
            // location access becomes Always while the service still reports its permission as
            // denied, the service is started without its usual check.
            _aggregateService.LocationStateService.LocationStateChanged += async () =>
            {
                RaisePropertyChanged(() => EstimotePermissionDenied);
                if (LocationStateService.LocationState == LocationState.Always && EstimoteService.PermissionDenied)
                {
                    await EstimoteService.StartWithoutCheck();
                }
            };
            // Refreshes the bound flag once registration finishes, whether or not an id was
            // obtained.
            PushNotificationRegistrar.PushNotificationRegistrationCompleted += (sender, args) => { RaisePropertyChanged(() => IsPushRegistrationIdEmpty); };
            _busyText = TermValue.BusyText;
            _savingText = TermValue.CreatingWorkflowText;
        }

        /// <summary>
        /// Has no type filter, so every live view model refreshes its notification-bar flags after
        /// any permission request.
        /// </summary>
        protected virtual void ProcessPostPermissionRequest(MessageResponse obj)
        {
            RaiseNotificationBarPropertyChanges();
        }

        /// <summary>
        /// Only the instance whose exact runtime type equals AssociatedType reacts; a subclass
        /// instance does not match a message tagged with its base type. After flags are refreshed
        /// and pending push notifications are dismissed, the checks run in the order date-time,
        /// time zone, mock location. Each can send its own navigation message, so one resume can
        /// send several.
        /// </summary>
        protected virtual void ProcessOnResume(MessageResponse messageResponse)
        {
            if (GetType() == messageResponse.AssociatedType)
            {
                RaiseNotificationBarPropertyChanges();
                PushNotificationDismisser.DismissAll();
                CheckIsAutoDateTimeEnabled();
                CheckIsAutoTimeZoneEnabled();
                CheckMockProviderEnabled();
            }
        }

        /// <summary>
        /// Keeps the stored MockGeoLocationProviderIssueDetected flag in step with the provider.
        /// Detection sets the flag and navigates to the issue page on every call while the
        /// condition lasts. Logon navigation happens only on the change from flagged to clear, so a
        /// device that was never flagged sends nothing.
        /// </summary>
        private void CheckMockProviderEnabled()
        {
            if (GeoLocationProvider.MockProviderEnabled)
            {
                ConfigurationService.MockGeoLocationProviderIssueDetected = true;
                SendNavigationMessage(NavigationMessageType.MockGeoLocationProviderIssue);
            }
            else if (ConfigurationService.MockGeoLocationProviderIssueDetected)
            {
                ConfigurationService.MockGeoLocationProviderIssueDetected = false;
                SendNavigationMessage(NavigationMessageType.Logon);
            }
        }

        /// <summary>
        /// Follows the same pattern as CheckIsAutoDateTimeEnabled but for the automatic time zone,
        /// with its own TimeZoneSyncIssueDetected flag; both send DateTimeSyncIssue when the
        /// setting is off. Example: time zone off gives flag true and DateTimeSyncIssue; the user
        /// turns it on and resumes, giving flag false and Logon; a later resume with it still on
        /// sends nothing.
        /// </summary>
        private void CheckIsAutoTimeZoneEnabled()
        {
            if (DateTimeSyncService.IsAutoTimeZoneEnabled)
            {
                if (ConfigurationService.TimeZoneSyncIssueDetected)
                {
                    ConfigurationService.TimeZoneSyncIssueDetected = false;
                    SendNavigationMessage(NavigationMessageType.Logon);
                }
            }
            else
            {
                ConfigurationService.TimeZoneSyncIssueDetected = true;
                SendNavigationMessage(NavigationMessageType.DateTimeSyncIssue);
            }
        }

        /// <summary>
        /// While automatic date and time is off, each call sets the flag and sends
        /// DateTimeSyncIssue. Once the setting is back on, the first call clears the flag and sends
        /// Logon, and later calls do nothing.
        /// </summary>
        private void CheckIsAutoDateTimeEnabled()
        {
            if (DateTimeSyncService.IsAutoDateTimeEnabled)
            {
                if (ConfigurationService.DateTimeSyncIssueDetected)
                {
                    ConfigurationService.DateTimeSyncIssueDetected = false;
                    SendNavigationMessage(NavigationMessageType.Logon);
                }
            }
            else
            {
                ConfigurationService.DateTimeSyncIssueDetected = true;
                SendNavigationMessage(NavigationMessageType.DateTimeSyncIssue);
            }
        }

        /// <summary>
        /// Same steps and the same exact-type filter as ProcessOnResume, run when window focus
        /// changes.
        /// </summary>
        protected virtual void ProcessOnWindowFocusChanged(MessageResponse messageResponse)
        {
            if (GetType() == messageResponse.AssociatedType)
            {
                RaiseNotificationBarPropertyChanges();
                PushNotificationDismisser.DismissAll();
                CheckIsAutoDateTimeEnabled();
                CheckIsAutoTimeZoneEnabled();
                CheckMockProviderEnabled();
            }
        }

        /// <summary>
        /// Unlike resume and focus changes, start has no type filter and skips the device checks.
        /// </summary>
        protected virtual void ProcessOnStart(MessageResponse messageResponse)
        {
            RaiseNotificationBarPropertyChanges();
            PushNotificationDismisser.DismissAll();
        }

        /// <summary>
        /// All five getters compute their values from services and have no backing field, so
        /// bindings only show new values after notices like these.
        /// </summary>
        private void RaiseNotificationBarPropertyChanges()
        {
            RaisePropertyChanged(() => LocationServicesOff);
            RaisePropertyChanged(() => EstimotePermissionDenied);
            RaisePropertyChanged(() => PowerSavingOn);
            RaisePropertyChanged(() => IsPushRegistrationIdEmpty);
            RaisePropertyChanged(() => OfflineModeActive);
        }

        /// <summary>
        /// Registered only when the type implements IOnAppearingHandler. Because of the exact-type
        /// filter, the message must carry the concrete type of the view model.
        /// </summary>
        public void ProcessOnAppearing(MessageResponse messageResponse)
        {
            if (GetType() == messageResponse.AssociatedType)
            {
                var localThis = this as IOnAppearingHandler;
                localThis?.OnAppearing();
            }
        }

        public void ProcessOnDisappearing(MessageResponse messageResponse)
        {
            if (GetType() == messageResponse.AssociatedType)
            {
                var localThis = this as IOnDisappearingHandler;
                localThis?.OnDisappearing();
            }
        }

        private void ExtendedViewModelBase_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Keeps one transitory handler per runtime type in the static TransitoryHandlers registry
        /// and registers it for Refresh and Back. The recipient is the handler, but the callbacks
        /// are this instance's ProcessRefresh and ProcessBack, so those run on the registering view
        /// model and check its type. If the type is already present, the stored handler's two
        /// registrations are passed to Unregister before the entry is replaced and registered
        /// again.
        /// </summary>
        public void RegisterTransitoryHandler(ITransitoryHandler transitoryHandler)
        {
            if (TransitoryHandlers.ContainsKey(transitoryHandler.GetType()))
            {
                _aggregateService.Messenger.Unregister<MessageResponse>(TransitoryHandlers[transitoryHandler.GetType()], ActionMessageType.Refresh, ProcessRefresh);
                _aggregateService.Messenger.Unregister<MessageResponse>(TransitoryHandlers[transitoryHandler.GetType()], ActionMessageType.Back, ProcessBack);
                TransitoryHandlers[transitoryHandler.GetType()] = transitoryHandler;
                _aggregateService.Messenger.Register<MessageResponse>(TransitoryHandlers[transitoryHandler.GetType()], ActionMessageType.Refresh, ProcessRefresh);
                _aggregateService.Messenger.Register<MessageResponse>(TransitoryHandlers[transitoryHandler.GetType()], ActionMessageType.Back, ProcessBack);
            }
            else
            {
                TransitoryHandlers.Add(transitoryHandler.GetType(), transitoryHandler);
                _aggregateService.Messenger.Register<MessageResponse>(TransitoryHandlers[transitoryHandler.GetType()], ActionMessageType.Refresh, ProcessRefresh);
                _aggregateService.Messenger.Register<MessageResponse>(TransitoryHandlers[transitoryHandler.GetType()], ActionMessageType.Back, ProcessBack);
            }
        }

        /// <summary>
        /// Shared registration path for the constructor's per-interface registries, keyed by the
        /// handler's runtime type. If an entry exists, Unregister is called for the stored handler
        /// with this token and action, then the entry is overwritten and the new handler
        /// registered; otherwise the handler is added and registered. Example: a second instance of
        /// a refreshable type replaces the first in Refreshables, so one entry remains for that
        /// type.
        /// </summary>
        public void RegisterHandler<T>(T handler, Dictionary<Type, T> handlers, ActionMessageType actionMessageType, Action<MessageResponse> action)
        {
            Type handlerType = handler.GetType();
            if (handlers.ContainsKey(handlerType))
            {
                _aggregateService.Messenger.Unregister<MessageResponse>(handlers[handlerType], actionMessageType, action);
                handlers[handlerType] = handler;
                _aggregateService.Messenger.Register<MessageResponse>(handlers[handlerType], actionMessageType, action);
            }
            else
            {
                handlers.Add(handlerType, handler);
                _aggregateService.Messenger.Register<MessageResponse>(handlers[handlerType], actionMessageType, action);
            }
        }

        /// <summary>
        /// Every command is wrapped in AnalyticRelayCommand. Properties such as PerformBack call
        /// this on each read, so each get returns a new command object.
        /// </summary>
        public ICommand CreateCommand(Action execute, Func<bool> canExecute)
        {
            return new AnalyticRelayCommand(execute, canExecute);
        }

        public ICommand CreateCommand<T>(Action<T> execute, Func<T, bool> canExecute)
        {
            return new AnalyticRelayCommand<T>(execute, canExecute);
        }

        /// <summary>
        /// Same shape as the generic CreateCommand, but builds a PerformScanCommand.
        /// </summary>
        public ICommand CreatePerformScanCommand<T>(Action<T> execute, Func<T, bool> canExecute)
        {
            return new PerformScanCommand<T>(execute, canExecute);
        }

        /// <summary>
        /// All navigation requests travel on the MessageToken.Navigation token, separate from
        /// alerts and action messages.
        /// </summary>
        public void SendNavigationMessage(NavigationMessageType navigationMessageType)
        {
            _aggregateService.Messenger.Send<MessageResponse>(new MessageResponse(navigationMessageType), MessageToken.Navigation);
        }
        /// <summary>
        /// Posts the same navigation message through DelayedActionService after 1 ms instead of
        /// sending it during the current call.
        /// </summary>
        public void SendDelayedNavigationMessage(NavigationMessageType navigationMessageType)
        {
            DelayedActionService.ProcessDelayedAction(TimeSpan.FromMilliseconds(1), () => { _aggregateService.Messenger.Send<MessageResponse>(new MessageResponse(navigationMessageType), MessageToken.Navigation); });
        }

        public void SendNavigationMessage(NavigationMessageType navigationMessageType, object bindingContext)
        {
            _aggregateService.Messenger.Send<MessageResponse>(new MessageResponse(navigationMessageType, bindingContext), MessageToken.Navigation);
        }

        protected void SendNavigationMessage(NavigationMessageType navigationMessageType, string title, string message)
        {
            _aggregateService.Messenger.Send<MessageResponse>(new MessageResponse(navigationMessageType, title, message), MessageToken.Navigation);
        }

        /// <summary>
        /// Alerts use the MessageToken.Alert token. This overload carries a navigation type along
        /// with the title and message.
        /// </summary>
        public void SendAlertMessage(NavigationMessageType alertMessageType, string title, string message, NotificationType notificationType = NotificationType.NotSet)
        {
            _aggregateService.Messenger.Send(new MessageResponse(alertMessageType, title, message, notificationType), MessageToken.Alert);
        }

        public void SendAlertMessage(string title, string message, Action okAction, Action cancelAction = null)
        {
            SendAlertMessage(title, message, NotificationType.NotSet, okAction, cancelAction);
        }

        /// <summary>
        /// Whether cancelAction is set decides the dialog kind: null gives
        /// OkMessageRequiringResponse, any other value gives OkCancelMessageRequiringResponse.
        /// okAction may be null in either case.
        /// </summary>
        public void SendAlertMessage(string title, string message, NotificationType notificationType = NotificationType.NotSet, Action okAction = null, Action cancelAction = null)
        {
            var navigationMessageType = NavigationMessageType.OkCancelMessageRequiringResponse;
            if (cancelAction == null)
            {
                navigationMessageType = NavigationMessageType.OkMessageRequiringResponse;
            }
            _aggregateService.Messenger.Send(new MessageResponse(navigationMessageType, title, message, notificationType, okAction, cancelAction), MessageToken.Alert);
        }

        /// <summary>
        /// Always sends an OK/Cancel alert with custom button texts, even when cancelAction is
        /// null.
        /// </summary>
        public void SendAlertMessage(string title, string message, Action okAction, Action cancelAction, string okText, string cancelText)
        {
            _aggregateService.Messenger.Send(new MessageResponse(NavigationMessageType.OkCancelMessageRequiringResponse, title, message, okAction, cancelAction, okText, cancelText), MessageToken.Alert);
        }

        /// <summary>
        /// Used by ProcessWarning. For Logon the text is the prefix, then " : ", then the exception
        /// message; prefix P and message M give "P : M". For any other type the title is the
        /// literal "Error" and the exception message is shown unchanged.
        /// </summary>
        private void SendAlertMessage(Exception ex, NavigationMessageType navigationMessageType)
        {
            if (navigationMessageType == NavigationMessageType.Logon)
            {
                SendAlertMessage(navigationMessageType, InvalidLogonTitle, string.Format("{0} : {1}", InvalidLogonMessagePrefix, ex.Message), NotificationType.NotSet);
            }
            else
            {
                SendAlertMessage(navigationMessageType, "Error", ex.Message, NotificationType.NotSet);
            }
        }

        /// <summary>
        /// AlertShown gates error alerts. The first call sets it and shows the alert, and the OK
        /// callback clears it after running okAction. While it is set, further calls only play the
        /// error sound, so two errors in a row give one dialog and one sound.
        /// </summary>
        protected void SendErrorAlertMessage(string title, string message, Action okAction = null)
        {
            if (!AlertShown)
            {
                AlertShown = true;
                SendAlertMessage(title, message, NotificationType.Error, () =>
                {
                    okAction?.Invoke();
                    AlertShown = false;
                });
            }
            else
            {
                SoundFeedbackService.PlaySoundNotification(NotificationType.Error);
            }
        }

        /// <summary>
        /// Action messages use the action type itself as the token, the same token RegisterHandler
        /// registers under. This overload passes no type; among the handlers here, only
        /// ProcessUpload has a branch for a message whose AssociatedType is null.
        /// </summary>
        public void SendActionMessage(ActionMessageType actionMessageType)
        {
            _aggregateService.Messenger.Send(new MessageResponse(actionMessageType), actionMessageType);
        }

        public void SendActionMessage(ActionMessageType actionMessageType, Type type)
        {
            _aggregateService.Messenger.Send(new MessageResponse(actionMessageType, type), actionMessageType);
        }

        /// <summary>
        /// typeof(T) becomes the AssociatedType, so only the registered instance whose runtime type
        /// is exactly T runs its handler.
        /// </summary>
        public void SendActionMessage<T>(ActionMessageType actionMessageType)
        {
            _aggregateService.Messenger.Send(new MessageResponse(actionMessageType, typeof(T)), actionMessageType);
        }

        /// <summary>
        /// Clears IsBusy first so the busy indicator is gone when the alert appears. The alert goes
        /// through PerformActionWithDelayedActionService, which defers it on UWP.
        /// </summary>
        protected virtual void ProcessException(Exception ex, NavigationMessageType navigationMessageType)
        {
            IsBusy = false;
            PerformActionWithDelayedActionService(() =>
            {
                SendAlertMessageWithTag(ex, navigationMessageType);
            });
        }

        /// <summary>
        /// Tags the exception for logging, then builds the alert. Logon uses the invalid-logon
        /// title and "prefix : message". Any other type uses the generic title, with
        /// GenericErrorMessagePrefix as a composite format string whose argument 0 is ex.Message.
        /// </summary>
        private void SendAlertMessageWithTag(Exception ex, NavigationMessageType navigationMessageType)
        {
            ex.Tag(nameof(SendAlertMessageWithTag));
            if (navigationMessageType == NavigationMessageType.Logon)
            {
                SendAlertMessage(navigationMessageType, InvalidLogonTitle, string.Format("{0} : {1}", InvalidLogonMessagePrefix, ex.Message), NotificationType.NotSet);
            }
            else
            {
                SendAlertMessage(
                    navigationMessageType,
                    GenericErrorTitle,
                    string.Format(GenericErrorMessagePrefix, ex.Message),
                    NotificationType.NotSet);
            }
        }

        /// <summary>
        /// After clearing IsBusy, shows the error's Message as the title and its Description as the
        /// body, with no navigation.
        /// </summary>
        protected virtual void ProcessException(ErrorException ex)
        {
            IsBusy = false;
            PerformActionWithDelayedActionService(() =>
            {
                ex.Tag(nameof(ProcessException));
                SendAlertMessage(NavigationMessageType.NotSet, ex.Error.Message, ex.Error.Description, NotificationType.NotSet);
            });
        }

        /// <summary>
        /// Wraps a plain response message in an Exception so it follows the same alert path.
        /// string.Format turns a null message into an empty string.
        /// </summary>
        protected void ProcessException(string responseMessage, NavigationMessageType navigationMessageType)
        {
            ProcessException(new Exception(string.Format("{0}", responseMessage)), navigationMessageType);
        }

        /// <summary>
        /// After clearing IsBusy, network failures send a Logon alert with the network error texts.
        /// </summary>
        protected void ProcessNetworkConnectionError()
        {
            IsBusy = false;
            PerformActionWithDelayedActionService(() =>
            {
                SendAlertMessage(NavigationMessageType.Logon, TermValue.NetworkConnectionErrorTitle, TermValue.NetworkConnectionErrorMessage, NotificationType.NotSet);
            });
        }

        /// <summary>
        /// On UWP the action is queued through DelayedActionService with a 1 ms delay; on every
        /// other OS it runs synchronously in the caller.
        /// </summary>
        private void PerformActionWithDelayedActionService(Action action)
        {
            if (ClientDevice.OS == OS.UWP)
            {
                DelayedActionService.ProcessDelayedAction(TimeSpan.FromMilliseconds(1), action);
            }
            else
            {
                action.Invoke();
            }
        }

        /// <summary>
        /// Warnings are logged at warning level and the alert is sent at once, without the UWP
        /// delay that ProcessException uses.
        /// </summary>
        protected virtual void ProcessWarning(Exception ex, NavigationMessageType navigationMessageType = NavigationMessageType.NotSet)
        {
            IsBusy = false;
            ex.Warn(nameof(ProcessWarning));
            SendAlertMessage(ex, navigationMessageType);
        }

        /// <summary>
        /// Same as the previous overload, but with a caller-supplied title and the raw exception
        /// message.
        /// </summary>
        protected virtual void ProcessWarning(string title, Exception ex, NavigationMessageType navigationMessageType = NavigationMessageType.NotSet)
        {
            IsBusy = false;
            ex.Warn(nameof(ProcessWarning));
            SendAlertMessage(navigationMessageType, title, ex.Message, NotificationType.NotSet);
        }

        public string InvalidLogonTitle => TermValue.InvalidLogonTitle;
        public string GenericErrorTitle => TermValue.GenericErrorTitle;

        public string InvalidLogonMessagePrefix => TermValue.InvalidLogonMessagePrefix;

        public string GenericErrorMessagePrefix => TermValue.GenericErrorMessagePrefix;

        #region ICommandResponder

        /// <summary>
        /// A null AssociatedType makes every registered uploader run Upload, while a set type
        /// limits the call to the exact match.
        /// </summary>
        public void ProcessUpload(MessageResponse messageResponse)
        {
            if (messageResponse.AssociatedType != null)
            {
                if (GetType() == messageResponse.AssociatedType)
                {
                    var localThis = this as IUploader;
                    localThis?.Upload();
                }
            }
            else
            {
                var localThis = this as IUploader;
                localThis?.Upload();
            }
        }

        /// <summary>
        /// Runs Download with its default arguments, no push type and IsBusy on, for the instance
        /// whose exact type matches. Being async void, it returns control to the messenger at its
        /// first await.
        /// </summary>
        public async void ProcessDownload(MessageResponse messageResponse)
        {
            if (GetType() == messageResponse.AssociatedType)
            {
                var localThis = (this as IDownloader);
                await localThis?.Download();
            }
        }

        public void ProcessRefresh(MessageResponse messageResponse)
        {
            if (GetType() == messageResponse.AssociatedType)
            {
                var localThis = this as IRefreshable;
                localThis?.Refresh();
            }
        }

        public void ProcessReset(MessageResponse messageResponse)
        {
            if (GetType() == messageResponse.AssociatedType)
            {
                var localThis = this as IResettable;
                localThis?.Reset();
            }
        }

        /// <summary>
        /// Has no type filter. It is registered in RegisterTransitoryHandler, so it runs on each
        /// registering view model for every Back message and calls HandleBack when that instance
        /// implements IBackHandler.
        /// </summary>
        public void ProcessBack(MessageResponse messageResponse)
        {
            var localThis = this as IBackHandler;
            localThis?.HandleBack();
        }

        public ICommand PerformBack => CreateCommand(ExecuteBack, () => CanExecuteBack);

        public bool CanExecuteBack => true;

        /// <summary>
        /// Sends GoBack navigation first, then a Refresh action message that carries no type.
        /// </summary>
        public virtual void ExecuteBack()
        {
            SendNavigationMessage(NavigationMessageType.GoBack);
            SendActionMessage(ActionMessageType.Refresh);
        }

        /// <summary>
        /// Raises the change notice only when the value actually changes, unlike IsSaving and the
        /// text properties, which notify on every set.
        /// </summary>
        public bool IsBusy
        {
            get => _isBusy;
            set
            {
                if (_isBusy != value)
                {
                    _isBusy = value;
                    RaisePropertyChanged(() => IsBusy);
                }
            }
        }

        public virtual string BusyText
        {
            get { return _busyText; }
            set
            {
                _busyText = value;
                RaisePropertyChanged(nameof(BusyText));
            }
        }

        public bool IsSaving
        {
            get => _isSaving;
            set
            {
                _isSaving = value;
                RaisePropertyChanged(() => IsSaving);
            }
        }

        public string SavingText
        {
            get { return _savingText; }
            set
            {
                _savingText = value;
                RaisePropertyChanged(nameof(SavingText));
            }
        }

        /// <summary>
        /// Buttons are hidden on Windows Phone and UWP and shown on every other OS; the group and
        /// non-group variants both follow this value.
        /// </summary>
        public bool ShowButtons => _aggregateService.ClientDevice.OS != OS.WindowsPhone && _aggregateService.ClientDevice.OS != OS.UWP;

        public bool ShowGroupButtons => ShowButtons;

        public bool ShowNonGroupButtons => ShowButtons;

        public static IBackHandler BackHandler { get; set; }
        /// <summary>
        /// Created on first read; the ?? assignment stores the new dictionary in the static field,
        /// so all later reads from every instance get the same one.
        /// </summary>
        public static Dictionary<Type, IRefreshable> Refreshables => _refreshables ?? (_refreshables = new Dictionary<Type, IRefreshable>());
        public static Dictionary<Type, IResettable> ResetHandlers => _resetHandlers ?? (_resetHandlers = new Dictionary<Type, IResettable>());
        public static Dictionary<Type, IOnAppearingHandler> OnAppearingHandlers => _onAppearingHandlers ?? (_onAppearingHandlers = new Dictionary<Type, IOnAppearingHandler>());
        public static Dictionary<Type, IOnDisappearingHandler> OnDisappearingHandlers => _onDisappearingHandlers ?? (_onDisappearingHandlers = new Dictionary<Type, IOnDisappearingHandler>());
        public static Dictionary<Type, IUploader> Uploaders => _uploaders ?? (_uploaders = new Dictionary<Type, IUploader>());
        public static Dictionary<Type, IDownloader> Downloaders => _downloaders ?? (_downloaders = new Dictionary<Type, IDownloader>());
        public static Dictionary<Type, IBackHandler> BackHandlers => _backHandlers ?? (_backHandlers = new Dictionary<Type, IBackHandler>());
        public static Dictionary<Type, ITransitoryHandler> TransitoryHandlers => _transitoryHandlers ?? (_transitoryHandlers = new Dictionary<Type, ITransitoryHandler>());

        public string BackCommandText => TermValue.BackCommandText;

        public string BackCommandImage => CommandImage.Done;

        #endregion ICommandResponder

        #region ISaveable

        /// <summary>
        /// Each read clears the same collection and refills it from ModelService with at most 10
        /// message-type notifications, newest ReceivedDateTime first. Example: with 15 message
        /// notifications and 3 of other types, the getter returns the 10 latest messages. If
        /// ModelService.PushNotifications is null, the collection comes back empty.
        /// </summary>
        public ObservableCollection<PushNotificationViewModel> PushNotifications
        {
            get
            {
                if (_pushNotifications == null)
                {
                    _pushNotifications = new ObservableCollection<PushNotificationViewModel>();
                }
                _pushNotifications.Clear();
                if (ModelService.PushNotifications != null)
                {
                    foreach (var pushNotification in ModelService.PushNotifications.Where(x => x.GetPushNotificationType() == PushNotificationType.Message).OrderByDescending(x => x.ReceivedDateTime).Take(10))
                    {
                        _pushNotifications.Add(CreatePushNotificationViewModel(pushNotification));
                    }
                }
                return _pushNotifications;
            }
            // Assigns a new collection, but the next read clears and refills it, so assigned
            // contents do not outlast a get.
            set
            {
                _pushNotifications = value;
                RaisePropertyChanged(() => PushNotifications);
            }
        }

        /// <summary>
        /// Each item view model gets the same aggregate service, so it reaches the same services as
        /// this base.
        /// </summary>
        private PushNotificationViewModel CreatePushNotificationViewModel(PushNotification pushNotification)
        {
            return new PushNotificationViewModel(pushNotification, _aggregateService);
        }

        /// <summary>
        /// Only a concrete PushNotification is processed; any other IPushNotification is ignored
        /// and raises no notice. After the model processes it, the list and its counted title are
        /// both re-raised so bindings rebuild them.
        /// </summary>
        public void Save(IPushNotification iPushNotification)
        {
            if (iPushNotification is PushNotification pushNotification)
            {
                _aggregateService.ModelService.Process(pushNotification);
                RaisePropertyChanged(() => PushNotifications);
                RaisePropertyChanged(() => PushNotificationsTitle);
            }
        }

        /// <summary>
        /// Reading PushNotifications rebuilds the list, so the count shown is at most 10.
        /// </summary>
        public string PushNotificationsTitle => $"{TermValue.PushNotificationsTitle} ({PushNotifications.Count})";

        #endregion ISaveable

        public bool PendingNotificationsPresent => false;

        #region Offline Mode

        public string OfflineModeText => TermValue.OfflineModeText;

        /// <summary>
        /// True whenever the device reports no connection. The constructor's network handler
        /// re-raises it one second after each status change.
        /// </summary>
        public bool OfflineModeActive => !_aggregateService.ClientDevice.IsConnected;

        public string PushRegistrationIdEmptyText => TermValue.PushRegistrationIdEmptyText;

        /// <summary>
        /// A null or an empty id both count as missing. The registrar's completion event re-raises
        /// this flag.
        /// </summary>
        public bool IsPushRegistrationIdEmpty => string.IsNullOrEmpty(ClientDevice.PushRegistrationId);

        #endregion Offline Mode

        #region INotificationCommand

        public ICommand PerformNotification => CreateCommand(ExecuteNotification, () => CanExecuteNotification);

        public bool CanExecuteNotification => true;

        public void ExecuteNotification()
        {
            SendNavigationMessage(NavigationMessageType.Notification);
        }

        public string NotificationCommandText => TermValue.NotificationCommandText;

        public string NotificationCommandImage => CommandImage.Notification;

        #endregion

        /// <summary>
        /// Passes the caller's member name through to the base without extra handling.
        /// </summary>
        public override void RaisePropertyChanged([CallerMemberName]string
            propertyName = null)
        {
            base.RaisePropertyChanged(propertyName);
        }

        /// <summary>
        /// Swallows any exception thrown while raising the event and tags it with the declaring
        /// type's full name and the property name joined by a dot; for () =&gt; IsBusy the tag ends
        /// in "ExtendedViewModelBase.IsBusy". The cast requires the lambda body to be a property
        /// access such as () =&gt; IsBusy.
        /// </summary>
        public override void RaisePropertyChanged<T>(System.Linq.Expressions.Expression<Func<T>> propertyExpression)
        {
            try
            {
                base.RaisePropertyChanged(propertyExpression);
            }
            catch (Exception ex)
            {
                PropertyInfo member = (PropertyInfo)((System.Linq.Expressions.MemberExpression)propertyExpression.Body).Member;
                ex.Tag(string.Format("{0}.{1}", member.DeclaringType.FullName, member.Name));
            }
        }

        /// <summary>
        /// Repeats the raise until the base call finishes without throwing, tagging each failed
        /// attempt the same way RaisePropertyChanged does.
        /// </summary>
        protected virtual void RaisePropertyChangedUntilSuccessful<T>(System.Linq.Expressions.Expression<Func<T>> propertyExpression)
        {
            bool success = false;
            while (!success)
            {
                try
                {
                    base.RaisePropertyChanged(propertyExpression);
                    success = true;
                }
                catch (Exception ex)
                {
                    PropertyInfo member = (PropertyInfo)((System.Linq.Expressions.MemberExpression)propertyExpression.Body).Member;
                    ex.Tag(string.Format("{0}.{1}", member.DeclaringType.FullName, member.Name));
                }
            }
        }

        #region IAggregateService

        /// <summary>
        /// Pass-through properties that implement IAggregateService. Each read goes to the injected
        /// aggregate; nothing is cached here.
        /// </summary>
        public IMessenger Messenger => _aggregateService.Messenger;
        public IClientDevice ClientDevice => _aggregateService.ClientDevice;
        public IModelService ModelService => _aggregateService.ModelService;
        public IPushNotificationRegistrar PushNotificationRegistrar => _aggregateService.PushNotificationRegistrar;
        public ITextToSpeechService TextToSpeechService => _aggregateService.TextToSpeechService;
        public IExtendedDelayedActionService DelayedActionService => _aggregateService.DelayedActionService;
        public IExtendedGeoLocationProvider GeoLocationProvider => _aggregateService.GeoLocationProvider;
        public IPushNotificationDismisser PushNotificationDismisser => _aggregateService.PushNotificationDismisser;
        public IKeyboardService KeyboardService => _aggregateService.KeyboardService;
        public IExtendedCameraService CameraService => _aggregateService.CameraService;
        public IWebService WebService => _aggregateService.WebService;
        public IScannerService ScannerService => _aggregateService.ScannerService;
        public IPayloadService PayloadService => _aggregateService.PayloadService;
        public IAnalyticsService AnalyticsService => _aggregateService.AnalyticsService;
        public IDOLService DOLService => _aggregateService.DOLService;
        public ISoundFeedbackService SoundFeedbackService => _aggregateService.SoundFeedbackService;
        public IEstimoteService EstimoteService => _aggregateService.EstimoteService;
        public IAggregateService AggregateService => _aggregateService;
        public IImageGalleryService ImageGalleryService => _aggregateService.ImageGalleryService;
        public ILocationStateService LocationStateService => _aggregateService.LocationStateService;
        public IConfigurationService ConfigurationService => _aggregateService.ConfigurationService;
        public ICanCheckService CanCheckService => _aggregateService.CanCheckService;
        public INextShiftItemService NextShiftItemService => _aggregateService.NextShiftItemService;
        public IAppStoreService AppStoreService => _aggregateService.AppStoreService;
        public IUploadService UploadService => _aggregateService.UploadService;
        public ITaskingResponseService TaskingResponseService => _aggregateService.TaskingResponseService;
        public INfcProvider NfcProvider => _aggregateService.NfcProvider;
        public INfcWriter NfcWriter => _aggregateService.NfcWriter;
        public IExternalCommunicationService ExternalCommunicationService => _aggregateService.ExternalCommunicationService;
        public IHapticFeedbackService HapticFeedbackService => _aggregateService.HapticFeedbackService;
        public IShiftItemReminderHandler ShiftItemReminderHandler => _aggregateService.ShiftItemReminderHandler;
        public IFilterXmlService FilterXmlService => _aggregateService.FilterXmlService;
        public IFacialRecognitionService FacialRecognitionService => _aggregateService.FacialRecognitionService;
        public IDownloadService DownloadService => _aggregateService.DownloadService;
        public INfcReader NfcReader => _aggregateService.NfcReader;
        public ILookupService LookupService => _aggregateService.LookupService;
        public IApplicationCacheService ApplicationCacheService => _aggregateService.ApplicationCacheService;
        public IColorService ColorService => _aggregateService.ColorService;
        public IVideoGalleryService VideoGalleryService => _aggregateService.VideoGalleryService;
        public IContactCreationService ContactCreationService => _aggregateService.ContactCreationService;
        public IVideoCallService VideoCallService => _aggregateService.VideoCallService;
        public IDateTimeSyncService DateTimeSyncService => _aggregateService.DateTimeSyncService;
        public IExtendedPermissionRequester PermissionRequester => _aggregateService.PermissionRequester;
        public IToolbarService ToolbarService => _aggregateService.ToolbarService;
        public IBluetoothService BluetoothService => _aggregateService.BluetoothService;
        public IThemeService ThemeService => _aggregateService.ThemeService;
        public IDateTimeProvider DateTimeProvider => _aggregateService.DateTimeProvider;
        public IGeoFenceService GeoFenceService => _aggregateService.GeoFenceService;

        #endregion IAggregateService

        #region Memory

        /// <summary>
        /// The N0 format uses group separators and no decimals, so 1234567 shows as "1,234,567" in
        /// a culture that groups with commas.
        /// </summary>
        public string MaxMemory => ClientDevice.MemoryInfo.MaxMemory.ToString("N0");
        public string FreeMemory => ClientDevice.MemoryInfo.FreeMemory.ToString("N0");
        public string TotalMemory => ClientDevice.MemoryInfo.TotalMemory.ToString("N0");
        public string UsedMemory => ClientDevice.MemoryInfo.UsedMemory.ToString("N0");
        public bool LocationServicesOff => GeoLocationProvider.LocationServicesOff;

        #endregion Memory

        public string LocationServicesOffCommandText => TermValue.LocationServicesOff;
        public ICommand PerformLocationServicesOff => CreateCommand(ExecuteLocationServicesOff, () => CanExecuteLocationServicesOff);

        /// <summary>
        /// Opens the location settings. CanExecuteLocationServicesOff is always true, so the
        /// command is always enabled.
        /// </summary>
        public void ExecuteLocationServicesOff()
        {
            GeoLocationProvider.DisplayLocationServicesSettings();
        }

        public bool CanExecuteLocationServicesOff => true;
        public ICommand PerformPowerSavingOn => CreateCommand(ExecutePowerSavingOn, () => CanExecutePowerSavingOn);

        public bool CanExecutePowerSavingOn => true;

        /// <summary>
        /// Opens the power-saving settings. Like the location command, it is always enabled.
        /// </summary>
        public void ExecutePowerSavingOn()
        {
            ClientDevice.OpenPowerSavingSettings();
        }

        public string PowerSavingOnCommandText => TermValue.PowerSavingOnCommandText;
        public bool PowerSavingOn => ClientDevice.PowerSavingModeEnabled;

        /// <summary>
        /// Read and written by SendErrorAlertMessage as the gate for error dialogs; the setter is
        /// public, so code outside the class can also set it.
        /// </summary>
        public bool AlertShown { get; set; }
        /// <summary>
        /// True only when configuration allows the service and its permission is denied. With the
        /// service disabled, the flag stays false.
        /// </summary>
        public bool EstimotePermissionDenied => ConfigurationService.AllowEstimoteService && EstimoteService.PermissionDenied;

        public string EstimotePermissionDeniedText => TermValue.EstimotePermissionDeniedText;
        public string PleaseWaitText => TermValue.PleaseWaitText;

        #region TaskType

        /// <summary>
        /// Collects the task type ids referenced by every activity of every run-sheet job, skipping
        /// Guid.Empty and duplicates (compared with XmlIdReferenceEqualityComparer), and passes
        /// them to PerformDownloadTaskTypes. With no run sheet or no jobs, the list is empty and
        /// nothing is requested.
        /// </summary>
        protected async Task DownloadTaskTypesForRunSheet()
        {
            var downloadableXmlIds = new List<Mango.Domain.Xml.XmlIdReference>();
            if (ModelService.RunSheet != null && ModelService.RunSheet.Jobs != null)
            {
                foreach (RunSheetJob runSheetJob in ModelService.RunSheet.Jobs)
                {
                    foreach (RunSheetJobActivity activity in runSheetJob.Activities)
                    {
                        if (activity.TaskTypeXmlId != Guid.Empty)
                        {
                            var xmlIdReference = new Mango.Domain.Xml.XmlIdReference { XmlId = activity.TaskTypeXmlId };
                            if (!downloadableXmlIds.Contains(xmlIdReference, new XmlIdReferenceEqualityComparer()))
                            {
                                downloadableXmlIds.Add(xmlIdReference);
                            }
                        }
                    }
                }
            }
            await PerformDownloadTaskTypes(downloadableXmlIds);
        }

        /// <summary>
        /// Requests only ids that are not in ModelService.TaskTypes. Example: run-sheet ids A, B
        /// and C with B stored locally sends A and C; if all three are stored, no request is made.
        /// Any exception from the request or the save is tagged and not rethrown.
        /// </summary>
        private async Task PerformDownloadTaskTypes(List<Mango.Domain.Xml.XmlIdReference> downloadableXmlIds)
        {
            var downloadableReference = downloadableXmlIds.Where(xmlidreference => ModelService.TaskTypes.All(tasktype => tasktype.XmlId != xmlidreference.XmlId)).ToList();

            if (downloadableReference.Count > 0)
            {
                var tasking = new Mango.Domain.Xml.Tasking
                {
                    References = new Mango.Domain.Xml.XmlIdReferenceList
                    {
                        Reference = downloadableReference
                    }
                };
                try
                {
                    var response = await WebService.RequestTaskTypes(ModelService.Logon, Mango.Domain.Xml.XmlSerializationUtilities.ToXml<Mango.Domain.Xml.Tasking>(tasking));
                    // On success the static TaskTypes is cleared, filled from the response when
                    // data is present, and then saved. On failure nothing changes.
                    if (response.Success || tasking.References.Reference.Count == 0)
                    {
                        TaskTypes = null;
                        if (response.Data != null)
                        {
                            TaskTypes = response.Data.Tasking.TaskTypes;
                        }
                        await ProcessSave(downloadableReference);
                    }
                }
                catch (Exception ex)
                {
                    ex.Tag(nameof(PerformDownloadTaskTypes));
                }
            }
        }

        /// <summary>
        /// Static, so one downloaded set is shared by all view models and replaced by each
        /// successful download.
        /// </summary>
        public static List<Mango.Domain.Xml.TaskType> TaskTypes { get; set; }

        /// <summary>
        /// Stamps each downloaded task type with the app version, Exported set to true and the
        /// local time, stores them, then removes obsolete task types using the requested
        /// references. When a successful response had no data, TaskTypes is null and the model is
        /// reset instead.
        /// </summary>
        private async Task ProcessSave(List<Mango.Domain.Xml.XmlIdReference> reference)
        {
            if (TaskTypes != null)
            {
                foreach (Mango.Domain.Xml.TaskType taskType in TaskTypes)
                {
                    taskType.ApplicationVersion = ClientDevice.ApplicationVersion;
                    taskType.Exported = true;
                    taskType.LastExportDateTime = DateTime.Now;
                }
                await ModelService.SetTaskTypes(TaskTypes);
                await ModelService.RemoveObsoleteTaskTypes(reference);
            }
            else
            {
                await ModelService.ResetAsync();
            }
        }

        #endregion TaskType

        #region IDownloader

        /// <summary>
        /// By default only video-call requests can be downloaded; the method is virtual, so
        /// subclasses can change this.
        /// </summary>
        public virtual bool CanDownload(PushNotificationType pushNotificationType)
        {
            return pushNotificationType == PushNotificationType.VideoCallRequest;
        }

        /// <summary>
        /// Stores the push type, the busy choice and a Home navigation default on the instance,
        /// then passes the instance and SpecificDownload to Extensions.Download.
        /// NavigationMessageType is reset to Home on every call.
        /// </summary>
        public virtual async Task<bool> Download(PushNotificationType pushNotificationType = PushNotificationType.NotSet, bool useIsBusy = true)
        {
            PushNotificationType = pushNotificationType;
            UseIsBusy = useIsBusy;
            NavigationMessageType = NavigationMessageType.Home;
            return await Extensions.Download(this, SpecificDownload);
        }

        public PushNotificationType PushNotificationType { get; set; }
        public bool UseIsBusy { get; set; }

        public NavigationMessageType NavigationMessageType { get; set; }

        /// <summary>
        /// Handles only VideoCallRequest. If every permission is granted and the config is fetched,
        /// it navigates to the video call page with a new VideoCallViewModel as binding context and
        /// returns true. Any other push type, or a refused permission, leaves Failure and returns
        /// false; a SuccessWithoutNavigation result would return true without navigating.
        /// </summary>
        protected virtual async Task<bool> SpecificDownload(PushNotificationType pushNotificationType)
        {
            bool result = false;
            var downloadResult = DownloadResult.Failure;
            var navigationMessageType = NavigationMessageType.NotSet;
            object bindingContext = null;
            if (pushNotificationType == PushNotificationType.VideoCallRequest)
            {
                if (await ProcessVideoCallRequest())
                {
                    navigationMessageType = NavigationMessageType.VideoCall;
                    bindingContext = new VideoCallViewModel(AggregateService);
                    downloadResult = DownloadResult.Success;
                }
            }

            if (downloadResult == DownloadResult.Success || downloadResult == DownloadResult.SuccessWithoutNavigation)
            {
                result = true;
            }
            if (downloadResult == DownloadResult.Success)
            {
                SendNavigationMessage(navigationMessageType, bindingContext);
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Asks for camera, storage, record-audio, modify-audio-settings, internet and
        /// network-state permissions in that order. The first refusal returns false, and the
        /// remaining permissions are not requested. Only when all six are granted is the video call
        /// configuration fetched for the current logon and stored on ModelService.
        /// </summary>
        protected async Task<bool> ProcessVideoCallRequest()
        {
            if (await PermissionRequester.RequestCameraPermission())
            {
                if (await PermissionRequester.RequestStoragePermission())
                {
                    if (await PermissionRequester.RequestRecordAudioPermission())
                    {
                        if (await PermissionRequester.RequestModifyAudioSettingsPermission())
                        {
                            if (await PermissionRequester.RequestInternetPermission())
                            {
                                if (await PermissionRequester.RequestAccessNetworkStatePermission())
                                {
                                    ModelService.VideoCallConfig = await WebService.GetVideoCallConfig(ModelService.Logon);
                                    return true;
                                }
                            }
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Virtual, and raises a change notice on every set, even when the value is unchanged.
        /// </summary>
        public virtual bool DownloadInProgress { get => _downloadInProgress; set { _downloadInProgress = value; RaisePropertyChanged(nameof(DownloadInProgress)); } }

        public string DownloadText { get => _downloadText; set { _downloadText = value; RaisePropertyChanged(nameof(DownloadText)); } }

        #endregion
    }
}
