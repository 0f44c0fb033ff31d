/*
 * Drives the home screen of the app. It builds the home tiles, each as image, text and optional
 * countdown values, and exposes the commands behind them, reading rosters, absences, the run sheet
 * and configuration from ModelService. Most commands are disabled while DownloadInProgress is
 * true, and its setter re-notifies those command properties. Download hands SpecificDownload to
 * Extensions.Download; SpecificDownload fetches data for a push notification type, then calls
 * Refresh, which nulls the cached tile lists so they rebuild, and may navigate. A PostLogon
 * message starts a task-type sync between ProcessPreSave and ProcessPostSave, and the pay summary
 * sits behind a password popup driven by PromptForPassword.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using GalaSoft.MvvmLight.Messaging;
using Quavilix.Sorbet.Model;
using System.Windows.Input;
using Quavilix.Sorbet.Service.Interfaces;
using Quavilix.Sorbet.MangoModel;
using Quavilix.Sorbet.ViewModel.Interfaces;
using Quavilix.Sorbet.ViewModel.Interfaces.Providers;
using Quavilix.Sorbet.ViewModel.Interfaces.Commanders;
using Quavilix.Sorbet.ViewModel.Interfaces.Handlers;
using Quavilix.Sorbet.Service;
using System.Security.Cryptography;
using System.Net.Http;
using Newtonsoft.Json;
using Quavilix.Sorbet.View.Controls;
using System.Linq.Expressions;
using Mango.Domain.Xml;
using Task = System.Threading.Tasks.Task;
using System.Runtime.CompilerServices;

namespace Quavilix.Sorbet.ViewModel
{
    /// <summary>
    /// Every tile follows the same pattern: a Perform property wraps Execute and a CanExecute
    /// predicate through CreateCommand, with Text and Image properties and sometimes a CanShow
    /// flag.
    /// </summary>
    public class HomeViewModel : ExtendedViewModelBase,
        IRostersCommander,
        IViewTitleProvider,
        IRefreshable,
        ILogOffCommander,
        ICallControlRoomCommander,
        IMyMessagesCommander,
        IEmailControlRoomCommander,
        IRequestOvertimeCommander,
        IMyHolidaysCommander,
        IMyCertificatesCommander,
        IPlaceOrderCommander,
        IDownloader,
        IMyExtraWorkCommander,
        IDeviceInfoCommander,
        IAdvancedCommander,
        IOnAppearingHandler,
        IRunSheetCommander,
        IEmployeePaySummaryCommander,
        IConfirmCommander,
        ICancelCommander,
        IUploader,
        IRegisterFaceCommander,
        IFindBluetoothDevicesCommander,
        ISOSCommander,
        ISmartFormsCommander
    {

        /// <summary>
        /// Used only by ExecuteAdvanced, which asks this view model for workload options.
        /// </summary>
        readonly LogonViewModel _logonViewModel;
        /// <summary>
        /// This and the next two view models are held so that ExecuteLogOff can run their log-off
        /// clean-up before it navigates to the logon screen.
        /// </summary>
        readonly TaskListViewModel _taskListViewModel;
        readonly WorkloadOptionsViewModel _workloadOptionsViewModel;
        readonly SmartDocsViewModel _smartDocsViewModel;
        /// <summary>
        /// Backing field for DownloadInProgress; set it through the property so that the command
        /// properties get re-notified.
        /// </summary>
        bool _downloadInProgress;
        /// <summary>
        /// Text typed into the password popup; ExecuteConfirm compares it with the logon password,
        /// and ExecuteCancel resets it to an empty string.
        /// </summary>
        string _password;
        /// <summary>
        /// Cached tile lists. Null means the getter rebuilds the list on its next read, which is
        /// how Refresh makes tile text pick up new counts.
        /// </summary>
        List<MetroTileValue> _rostersMetroTileValues;
        List<MetroTileValue> _logOffMetroTileValues;
        List<MetroTileValue> _emailControlRoomMetroTileValues;
        List<MetroTileValue> _callControlRoomMetroTileValues;
        List<MetroTileValue> _advancedMetroTileValues;
        List<MetroTileValue> _myHolidaysMetroTileValues;

        /// <summary>
        /// Backing field for PromptForPassword; PopupShown reads the same value.
        /// </summary>
        bool _promptForPassword;
        /// <summary>
        /// Backing field for IsUploading, which the IsUploadingWrapper in Upload holds for the
        /// length of the upload.
        /// </summary>
        bool _isUploading;
        List<MetroTileValue> _employeePaySummaryMetroTileValues;
        List<MetroTileValue> _runSheetMetroTileValues;
        List<MetroTileValue> _sosMetroTileValues;
        List<MetroTileValue> _smartFormsMetroTileValues;

        /// <summary>
        /// The logon, task list, workload options and smart docs view models are injected, not
        /// created, so this class shares those instances with the rest of the app.
        /// </summary>
        public HomeViewModel(
            IAggregateService aggregateService,
            LogonViewModel logonViewModel,
            TaskListViewModel taskListViewModel,
            WorkloadOptionsViewModel workloadOptionsViewModel,
            SmartDocsViewModel smartDocsViewModel
            ) : base(aggregateService)
        {
            _logonViewModel = logonViewModel;
            _taskListViewModel = taskListViewModel;
            _workloadOptionsViewModel = workloadOptionsViewModel;
            _smartDocsViewModel = smartDocsViewModel;

            // Subscribes to two messages: string messages under the SAVINGPROGRESS token update
            // SavingText, and PostLogon responses start the task-type sync in ProcessPostLogon.
            Messenger.Register<string>(this, "SAVINGPROGRESS", ProcessSavingProgress);
            Messenger.Register<MessageResponse>(this, ActionMessageType.PostLogon, ProcessPostLogon);
        }

        public string NextRosterLocationName
        {
            get
            {
                // Precondition: ListOfRosters and its first roster must exist and have at least
                // one location. Indexing an empty list throws instead of returning text.
                return $"Next Shift: {ModelService.ListOfRosters.Rosters[0].Locations[0].Name}";
            }
        }

        public string NextRosterDateTime
        {
            get
            {
                // Formats the first roster as day/month plus a start-end time range. For example,
                // a roster from 07:00 to 15:30 on day 5 of month 3 gives "05/3 07:00-15:30". Both
                // times come from the first roster, so the same precondition as
                // NextRosterLocationName applies.
                return $"{ModelService.ListOfRosters.Rosters[0].From.Date.ToString("dd/M")} {ModelService.ListOfRosters.Rosters[0].From.ToString("HH:mm")}-{ModelService.ListOfRosters.Rosters[0].To.ToString("HH:mm")}";
            }
        }

        #region IRostersCommander implementation
        public ICommand PerformRosters
        {
            get
            {
                return CreateCommand(
                    ExecuteRosters,
                    () => CanExecuteRosters);
            }
        }

        public bool CanExecuteRosters
        {
            get
            {
                // Blocked while a download runs, so the tile cannot open the rosters screen while
                // the roster data is being replaced.
                return !DownloadInProgress;
            }
        }

        public void ExecuteRosters()
        {
            SendNavigationMessage(NavigationMessageType.Rosters);
        }

        public string RostersCommandText
        {
            get
            {
                // Tile text on two lines: the command label, then the confirmed/scheduled counters
                // from RostersCounterText.
                return $"{TermValue.RostersCommandText}\r\n{RostersCounterText}";
            }
        }

        public string RostersCommandImage
        {
            get
            {
                return Images.Tile.Rosters;
            }
        }


        #endregion

        #region IViewTitleProvider implementation

        public string ViewTitle
        {
            get
            {
                return TermValue.HomeViewTitle;
            }
        }

        #endregion


        #region IRefreshable implementation

        /// <summary>
        /// Nulls the cached lists of the tiles whose text holds counts, and each setter raises its
        /// own change. The next getter read then rebuilds the list from current model data. Tiles
        /// with fixed text (log off, email, call, advanced, pay summary) keep their cached lists.
        /// </summary>
        public void Refresh()
        {
            MyHolidaysMetroTileValues = null;
            RostersMetroTileValues = null;
            RunSheetMetroTileValues = null;
            SmartFormsMetroTileValues = null;
            MyMessagesMetroTileValues = null;

            // The command text properties are computed on every read, so raising them is enough to
            // refresh any binding to them directly. The MyMessages text is raised by the
            // MyMessagesMetroTileValues setter above.
            RaisePropertyChanged(() => RostersCommandText);
            RaisePropertyChanged(() => MyHolidaysCommandText);
            RaisePropertyChanged(() => RunSheetCommandText);
            RaisePropertyChanged(() => SmartFormsCommandText);

        }

        public bool RefreshCompleted { get; set; }

        #endregion


        #region ILogOffCommandText implementation

        public ICommand PerformLogOff
        {
            get
            {
                return CreateCommand(
                    ExecuteLogOff,
                    () => CanExecuteLogOff);
            }
        }

        public bool CanExecuteLogOff
        {
            get
            {
                return !DownloadInProgress;
            }
        }

        /// <summary>
        /// Shows a confirmation alert. The async lambda performs the log off, and the trailing
        /// empty lambda is the other alert callback, which does nothing.
        /// </summary>
        public void ExecuteLogOff()
        {
            SendAlertMessage(
                TermValue.AreYouSureTitle,
                TermValue.AreYouSureLogoutMessage,
                async () =>
            {
                // The whole log off runs inside an IsBusyWrapper, which is disposed when the block
                // ends, even if a step throws.
                using (new IsBusyWrapper(this))
                {

                    //clean up device registration
                    try
                    {
                        await WebService.DeleteDeviceRegistration(ModelService.Logon);
                    }
                    catch (Exception exception)
                    {
                        AnalyticsService.TagException(exception, nameof(ExecuteLogOff));
                    }


                    try
                    {
                        // The three dependent view models are cleaned up before navigating to the
                        // logon screen. If any clean-up throws, the navigation is skipped and the
                        // exception is only tagged.
                        _workloadOptionsViewModel.PerformLogOffCleanUp();
                        _smartDocsViewModel.PerformLogOffCleanUp();
                        _taskListViewModel.PerformLogOffCleanUp();

                        SendNavigationMessage(NavigationMessageType.Logon);
                    }
                    catch (Exception exception)
                    {
                        exception.Tag(nameof(ExecuteLogOff));
                    }
                }
            },
            () => { });
        }

        public string LogOffCommandText
        {
            get
            {
                return TermValue.LogOffCommandText;
            }
        }

        public string LogOffCommandImage
        {
            get
            {
                return Images.Tile.LogOff;
            }
        }

        #endregion

        public string ComingSoonPlaceholder
        {
            get { return TermValue.ComingSoonPlaceholder; }
        }

        /// <summary>
        /// Counts Confirmed and InProgress rosters together against Scheduled ones. For example,
        /// statuses Confirmed, InProgress and Scheduled give confirmed 2 and scheduled 1. A null
        /// roster list or null Rosters gives zeros rather than an exception.
        /// </summary>
        public string RostersCounterText
        {
            get
            {
                var confirmedCount = 0;
                if (ModelService.ListOfRosters != null && ModelService.ListOfRosters.Rosters != null)
                {
                    confirmedCount = ModelService.ListOfRosters.Rosters.Count(roster => roster.Status == RosterStatus.Confirmed || roster.Status == RosterStatus.InProgress);
                }

                var scheduledCount = 0;
                if (ModelService.ListOfRosters != null && ModelService.ListOfRosters.Rosters != null)
                {
                    scheduledCount =
                        ModelService.ListOfRosters.Rosters.Count(roster => roster.Status == RosterStatus.Scheduled);
                }

                return $"{TermValue.RostersConfirmedText}({confirmedCount}) {TermValue.RostersScheduledText}({scheduledCount})";
            }
        }

        public string ScheduledRostersCounterText
        {
            get
            {
                var scheduledCount = 0;
                if (ModelService.ListOfRosters != null && ModelService.ListOfRosters.Rosters != null)
                {
                    scheduledCount = ModelService.ListOfRosters.Rosters.Count(
                        roster => roster.Status == RosterStatus.Scheduled);
                }
                // The singular label is used only for exactly one; zero and any larger count take
                // the plural label.
                if (scheduledCount == 1)
                {
                    return $"{scheduledCount} {TermValue.ScheduledRosterText}";
                }
                return $"{scheduledCount} {TermValue.ScheduledRostersText}";
            }
        }

        public string ConfirmedRostersCounterText
        {
            get
            {
                var confirmedCount = 0;
                if (ModelService.ListOfRosters != null && ModelService.ListOfRosters.Rosters != null)
                {
                    confirmedCount = ModelService.ListOfRosters.Rosters.Count(roster => roster.Status == RosterStatus.Confirmed || roster.Status == RosterStatus.InProgress);
                }

                // InProgress rosters count as confirmed here, matching RostersCounterText, so a
                // roster under way still counts as confirmed.
                if (confirmedCount == 1)
                {
                    return $"{confirmedCount} {TermValue.ConfirmedRosterText}";
                }

                return $"{confirmedCount} {TermValue.ConfirmedRostersText}";
            }
        }

        #region ICallControlRoomCommander implementation

        public string CallControlRoomCommandText
        {
            get
            {
                return TermValue.CallControlRoomCommandText;
            }
        }

        public ICommand PerformCallControlRoom
        {
            get
            {
                return CreateCommand(
                    ExecuteCallControlRoom,
                    ()=> CanExecuteCallControlRoom);
            }
        }

        public bool CanExecuteCallControlRoom
        {
            get
            {
                return !DownloadInProgress;
            }
        }

        /// <summary>
        /// When no control-room number is configured, it alerts instead of calling. A null
        /// ContactInfo and an empty number are handled the same way.
        /// </summary>
        public void ExecuteCallControlRoom()
        {
            if(ModelService.Config.ControlRoomContactInfo == null
                || string.IsNullOrEmpty(ModelService.Config.ControlRoomContactInfo.ControlRoomTelephoneNumber))
            {
                SendAlertMessage(
                    NavigationMessageType.Home,
                    TermValue.NoControlRoomTelephoneNumberTitle,
                    TermValue.NoControlRoomTelephoneNumberMessage,
                    NotificationType.NotSet);
                return;
            }

            ExternalCommunicationService.Call(
                TermValue.ControlRoomTelephoneNumberTitle,
                ModelService.Config.ControlRoomContactInfo.ControlRoomTelephoneNumber);
        }

        public string CallControlRoomCommandImage
        {
            get
            {
                return Images.Tile.CallControlRoom;
            }
        }

        #endregion

        #region IMyMessagesCommander implementation

        public string MyMessagesCommandText
        {
            get
            {
                return $"{TermValue.MyMessagesCommandText}\r\n{MyMessagesCounterText}";
            }
        }

        public string MyMessagesCounterText
        {
            get
            {
                // With no PushNotifications collection, the tile shows "0" rather than an empty
                // counter.
                if (PushNotifications != null)
                {
                    return PushNotifications.Count.ToString();
                }
                return "0";
            }
        }

        public string MyMessagesCommandImage
        {
            get
            {
                return Images.Tile.MyMessages;
            }
        }

        public ICommand PerformMyMessages
        {
            get
            {
                return CreateCommand(
                    ExecuteMyMessages,
                    () => CanExecuteMyMessages);
            }
        }

        public bool CanExecuteMyMessages
        {
            get
            {
                // Needs both the configuration switch and no active download. Only the download
                // part is re-notified by the DownloadInProgress setter.
                return ModelService.Config.AllowMessages
                    && !DownloadInProgress;
            }
        }

        public void ExecuteMyMessages()
        {
            // A new PushNotificationsViewModel is created on each press and passed as the binding
            // context of the target screen.
            SendNavigationMessage(NavigationMessageType.PushNotifications, new PushNotificationsViewModel(AggregateService));
        }

        #endregion

        #region IEmailControlRoomCommander implementation

        public string EmailControlRoomCommandText
        {
            get
            {
                return TermValue.EmailControlRoomCommandText;
            }
        }

        public ICommand PerformEmailControlRoom
        {
            get
            {
                return CreateCommand(
                    ExecuteEmailControlRoom,
                    () => CanExecuteEmailControlRoom);
            }
        }

        public bool CanExecuteEmailControlRoom
        {
            get
            {
                return !DownloadInProgress;
            }
        }

        /// <summary>
        /// Guards against a missing contact block, a null address list and an empty address list
        /// before handing the whole list to the email service.
        /// </summary>
        public void ExecuteEmailControlRoom()
        {
            if (ModelService.Config.ControlRoomContactInfo == null
                || ModelService.Config.ControlRoomContactInfo.ControlRoomEmailAddresses == null
                || ModelService.Config.ControlRoomContactInfo.ControlRoomEmailAddresses.Count == 0)
            {
                SendAlertMessage(
                    NavigationMessageType.Home,
                    TermValue.NoControlRoomEmailAddressTitle,
                    TermValue.NoControlRoomEmailAddressMessage,
                    NotificationType.NotSet);
                return;
            }

            ExternalCommunicationService.Email(
                ModelService.Config.ControlRoomContactInfo.ControlRoomEmailAddresses,
                TermValue.ControlRoomEmailSubject,
                TermValue.ControlRoomEmailBody);
        }

        public string EmailControlRoomCommandImage
        {
            get
            {
                return Images.Tile.EmailControlRoom;
            }
        }

        #endregion

        #region IRequestOvertimeCommander implementation

        public string RequestOvertimeCommandText
        {
            get
            {
                return TermValue.RequestOvertimeCommandText;
            }
        }

        public ICommand PerformRequestOvertime
        {
            get
            {
                return CreateCommand(
                    ExecuteRequestOvertime,
                    () => CanExecuteRequestOvertime);
            }
        }

        public bool CanExecuteRequestOvertime
        {
            get
            {
                // This command and its execute method form a tile that is always disabled; its
                // CanExecute returns false whatever the state.
                return false;
            }
        }

        public void ExecuteRequestOvertime()
        {
            SendNavigationMessage(NavigationMessageType.NotSet);
        }

        public string RequestOvertimeCommandImage
        {
            get
            {
                return string.Empty;
            }
        }

        #endregion

        #region IMyCertificatesCommander implementation

        public string MyCertificatesCommandText
        {
            get
            {
                return TermValue.MyCertificatesCommandText;
            }
        }

        public ICommand PerformMyCertificates
        {
            get
            {
                return CreateCommand(
                    ExecuteMyCertificates,
                    () => CanExecuteMyCertificates);
            }
        }

        public bool CanExecuteMyCertificates
        {
            get
            {
                // This tile's command is always disabled, as CanExecute returns false.
                return false;
            }
        }

        public void ExecuteMyCertificates()
        {
            SendNavigationMessage(NavigationMessageType.NotSet);
        }

        public string MyCertificatesCommandImage
        {
            get
            {
                return string.Empty;
            }
        }

        #endregion

        #region IMyHolidaysCommander implementation

        public string MyHolidaysCommandText
        {
            get
            {
                // Label plus the pending/completed holiday counters, on two lines.
                return $"{TermValue.MyHolidaysCommandText}\r\n{MyHolidaysCounterText}";
                }
        }

        public ICommand PerformMyHolidays
        {
            get
            {
                return CreateCommand(
                    ExecuteMyHolidays,
                    () => CanExecuteMyHolidays);
            }
        }

        public bool CanExecuteMyHolidays
        {
            get
            {
                // Holiday changes must be allowed by configuration and no download may be running.
                return ModelService.Config.AllowHolidayChanges
                    && !DownloadInProgress;
            }
        }

        public void ExecuteMyHolidays()
        {
            // Opens the absences screen filtered to holidays, with a new view model each time.
            SendNavigationMessage(NavigationMessageType.Absences, new AbsencesViewModel(AbsenceType.Holiday, AggregateService));
        }

        public string MyHolidaysCommandImage
        {
            get
            {
                return Images.Tile.MyHolidays;
            }
        }

        #endregion

        #region IPlaceOrderCommandText

        public ICommand PerformPlaceOrder
        {
            get
            {
                return CreateCommand(
                    ExecutePlaceOrder,
                    () => CanExecutePlaceOrder);
            }
        }

        public bool CanExecutePlaceOrder
        {
            get
            {
                // This tile's command is always disabled, as CanExecute returns false.
                return false;
            }
        }

        public void ExecutePlaceOrder()
        {
            SendNavigationMessage(NavigationMessageType.NotSet);
        }

        public string PlaceOrderCommandText
        {
            get
            {
                return TermValue.PlaceOrderCommandText;
            }
        }

        public string PlaceOrderCommandImage
        {
            get
            {
                return string.Empty;
            }
        }

        #endregion

        #region IDownloadable implementation
        /// <summary>
        /// Stores the push notification type and the busy flag as instance state and sets Home as
        /// the navigation type. It then hands this view model and SpecificDownload to
        /// Extensions.Download and returns its result.
        /// </summary>
        public async override Task<bool> Download(
            PushNotificationType pushNotificationType = PushNotificationType.NotSet,
            bool useIsBusy = true)
        {
            PushNotificationType = pushNotificationType;
            UseIsBusy = useIsBusy;
            NavigationMessageType = NavigationMessageType.Home;
            return await Extensions.Download(this, SpecificDownload);
        }

        /// <summary>
        /// Fetches only the data the push type needs and records where to navigate. Success
        /// refreshes the tiles, tells the roster and absence screens to refresh, and navigates.
        /// SuccessWithoutNavigation does the same without navigating. Failure, which is the initial
        /// value and is kept for any type not handled in the switch, returns false with no refresh.
        /// </summary>
        protected override async Task<bool> SpecificDownload(PushNotificationType pushNotificationType)
        {
            var returnValue = false;
            var downloadResult = DownloadResult.Failure;
            var navigationMessageType = NavigationMessageType.NotSet;
            object bindingContext = null;

            switch (pushNotificationType)
            {
                // A roster change reloads only the rosters and opens the rosters screen without a
                // binding context.
                case PushNotificationType.RosterChange:
                    ModelService.ListOfRosters = await WebService.GetRosters(ModelService.Logon);
                    navigationMessageType = NavigationMessageType.Rosters;
                    downloadResult = DownloadResult.Success;
                    break;
                case PushNotificationType.AbsenceApproval:
                case PushNotificationType.AbsenceRejection:
                    // Approval and rejection reload the holiday absences. The new
                    // AbsencesViewModel records which push type caused the download.
                    ModelService.AbsenceWrapper = await WebService.GetAbsences(ModelService.Logon, new Model.AbsenceOption() { AbsenceType = AbsenceType.Holiday});
                    navigationMessageType = NavigationMessageType.Absences;
                    bindingContext = new AbsencesViewModel(AbsenceType.Holiday, AggregateService)
                    {
                        LastPushNotificationType = pushNotificationType
                    };
                    downloadResult = DownloadResult.Success;
                    break;
                case PushNotificationType.RunSheetChange:
                    ModelService.RunSheet = await WebService.GetRunSheet(ModelService.Logon);
                    // A run sheet with no jobs leaves the result at Failure. For example, a
                    // RunSheetChange push with 0 jobs returns false, so no refresh or navigation
                    // happens. Task types are downloaded before the RunSheetViewModel is built.
                    if (ModelService.RunSheet.Jobs.Count > 0)
                    {
                        await DownloadTaskTypesForRunSheet();

                        navigationMessageType = NavigationMessageType.RunSheet_JobCentric;
                        bindingContext = new RunSheetViewModel(ModelService.RunSheet, AggregateService);
                        downloadResult = DownloadResult.Success;
                    }
                    break;
                case PushNotificationType.VideoCallRequest:
                    // Only a successful ProcessVideoCallRequest sets a result; otherwise the
                    // request returns false.
                    if (await ProcessVideoCallRequest())
                    {
                        navigationMessageType = NavigationMessageType.VideoCall;
                        bindingContext = new VideoCallViewModel(AggregateService);
                        downloadResult = DownloadResult.Success;
                    }
                    break;
                // NotSet is the general refresh: rosters and holiday absences always, and the run
                // sheet only when configuration allows it. It never navigates, because the result
                // is SuccessWithoutNavigation.
                case PushNotificationType.NotSet:
                    ModelService.ListOfRosters = await WebService.GetRosters(ModelService.Logon);
                    ModelService.AbsenceWrapper = await WebService.GetAbsences(ModelService.Logon, new Model.AbsenceOption() { AbsenceType = AbsenceType.Holiday });
                    if (ModelService.Config.AllowRunSheet)
                    {
                        ModelService.RunSheet = (await WebService.GetRunSheet(ModelService.Logon));
                        if (ModelService.RunSheet.Jobs.Count > 0)
                        {
                            await DownloadTaskTypesForRunSheet();
                        }
                    }

                    downloadResult = DownloadResult.SuccessWithoutNavigation;
                    break;
            }

            // Refresh runs for both success kinds, so a general refresh updates the tile counts
            // without leaving the current screen.
            if (downloadResult == DownloadResult.Success || downloadResult == DownloadResult.SuccessWithoutNavigation)
            {
                Refresh();

                this.SendActionMessage<RostersViewModel>(ActionMessageType.Refresh);
                this.SendActionMessage<AbsencesViewModel>(ActionMessageType.Refresh);
                returnValue = true;
            }
            // Navigation happens only for a push-specific success, using the screen and binding
            // context chosen in the switch.
            if (downloadResult == DownloadResult.Success)
            {
                SendNavigationMessage(navigationMessageType, bindingContext);
                returnValue = true;
            }

            return returnValue;
        }

        #endregion

        #region IMyExtraWorkCommander implementation

        public ICommand PerformMyExtraWork
        {
            get
            {
                return CreateCommand(
                    ExecuteMyExtraWork,
                    () => CanExecuteMyExtraWork);
            }
        }

        public bool CanExecuteMyExtraWork
        {
            get
            {
                return false;
            }
        }

        public void ExecuteMyExtraWork()
        {
            SendNavigationMessage(NavigationMessageType.NotSet);
        }

        public string MyExtraWorkCommandText
        {
            get
            {
                return TermValue.MyExtraWorkCommandText;
            }
        }

        public string MyExtraWorkCommandImage
        {
            get
            {
                return string.Empty;
            }
        }

        #endregion

        /// <summary>
        /// Counts only absences whose type matches Holiday, split into pending and completed
        /// through the absence's own predicates. Absences that are neither are not counted. A
        /// missing wrapper or list yields zeros.
        /// </summary>
        public string MyHolidaysCounterText
        {
            get
            {
                var pendingCount = 0;
                if (ModelService.AbsenceWrapper != null && ModelService.AbsenceWrapper.Absences != null)
                {
                    pendingCount = ModelService.AbsenceWrapper.Absences.Where(absence => absence.MatchesAbsenceType(AbsenceType.Holiday)).Count(absence => absence.IsPending());
                }

                var completedCount = 0;
                if (ModelService.AbsenceWrapper != null && ModelService.AbsenceWrapper.Absences != null)
                {
                    completedCount = ModelService.AbsenceWrapper.Absences.Where(absence => absence.MatchesAbsenceType(AbsenceType.Holiday)).Count(absence => absence.IsCompleted()); ;
                }

                return $"{TermValue.AbsencesPendingText}({pendingCount}) {TermValue.AbsencesCompletedText}({completedCount})";
            }
        }

        public string PendingHolidaysCounterText
        {
            get
            {
                var pendingCount = 0;
                if (ModelService.AbsenceWrapper != null && ModelService.AbsenceWrapper.Absences != null)
                {
                    pendingCount = ModelService.AbsenceWrapper.Absences.Where(absence => absence.MatchesAbsenceType(AbsenceType.Holiday)).Count(absence => absence.IsPending());
                }

                // Exactly one uses the singular label; 0 and 2 or more use the plural.
                if (pendingCount == 1)
                {
                    return $"{pendingCount} {TermValue.PendingHolidayText}";
                }

                return $"{pendingCount} {TermValue.PendingHolidaysText}";
            }
        }

        public string CompletedHolidaysCounterText
        {
            get
            {
                var completedCount = 0;
                if (ModelService.AbsenceWrapper != null && ModelService.AbsenceWrapper.Absences != null)
                {
                    completedCount = ModelService.AbsenceWrapper.Absences.Where(absence => absence.MatchesAbsenceType(AbsenceType.Holiday)).Count(absence => absence.IsCompleted()); ;
                }

                // Same singular/plural rule as the pending counter, applied to completed holidays.
                if (completedCount == 1)
                {
                    return $"{completedCount} {TermValue.CompletedHolidayText}";
                }

                return $"{completedCount} {TermValue.CompletedHolidaysText}";
            }
        }

        #region IDeviceInfoCommand implementation

        public ICommand PerformDeviceInfo
        {
            get
            {
                return CreateCommand(
                    ExecuteDeviceInfo,
                    () => CanExecuteDeviceInfo);
            }
        }

        public bool CanExecuteDeviceInfo
        {
            get
            {
                // Device info stays available even during downloads; unlike most tiles it does not
                // check DownloadInProgress.
                return true;
            }
        }

        public void ExecuteDeviceInfo()
        {
            SendNavigationMessage(NavigationMessageType.DeviceInfo);
        }

        public string DeviceInfoCommandText
        {
            get
            {
                return TermValue.DeviceInfoCommandText;
            }
        }

        public string DeviceInfoCommandImage
        {
            get
            {
                return Images.CommandImage.DeviceInfo;
            }
        }

        #endregion

        #region Mango specific IDownloader implementation

        /// <summary>
        /// Overrides the base flag so that every change re-notifies the commands whose CanExecute
        /// reads DownloadInProgress.
        /// </summary>
        public override bool DownloadInProgress
        {
            get
            {
                return _downloadInProgress;
            }

            set
            {
                _downloadInProgress = value;
                // The string form and the expression form raise the same property-changed event,
                // one for the flag itself and one per command.
                RaisePropertyChanged("DownloadInProgress");

                // Every command gated by DownloadInProgress is listed here. A new command that
                // checks the flag must be added, or its bound control may keep a stale enabled
                // state.
                RaisePropertyChanged(() => PerformRosters);
                RaisePropertyChanged(() => PerformLogOff);
                RaisePropertyChanged(() => PerformEmailControlRoom);
                RaisePropertyChanged(() => PerformCallControlRoom);
                RaisePropertyChanged(() => PerformAdvanced);

                RaisePropertyChanged(() => PerformMyHolidays);
                RaisePropertyChanged(() => PerformMyMessages);
            }
        }

        #endregion

        #region IAdvancedCommand
        public ICommand PerformAdvanced
        {
            get
            {
                return CreateCommand(
                    ExecuteAdvanced,
                    () => CanExecuteAdvanced);
            }
        }

        public bool CanExecuteAdvanced
        {
            get
            {
                // Also blocked while IsSaving is true, which covers the post-logon task-type sync
                // between ProcessPreSave and ProcessPostSave.
                return !DownloadInProgress
                    && !IsSaving;
            }
        }

        /// <summary>
        /// async void, so exceptions are caught inside: request failures go to ProcessException
        /// with the task list navigation type, and no network connection goes to
        /// ProcessNetworkConnectionError.
        /// </summary>
        public async void ExecuteAdvanced()
        {
            if (ClientDevice.IsConnected)
            {
                using (new IsBusyWrapper(this))
                {
                    // Clears the selected roster before requesting workload options, so the
                    // request is not tied to a roster chosen earlier.
                    ConfigurationService.SelectedRosterXmlId = Guid.Empty;

                    try
                    {
                        using (new IsBusyWrapper(this))
                        {
                            await _logonViewModel.PerformRequestWorkloadOptions(ModelService.Logon);
                        }
                    }
                    catch (Exception exception)
                    {
                        exception.Tag(nameof(ExecuteAdvanced));
                        ProcessException(exception.Message, NavigationMessageType.TaskList);
                    }
                }
            }
            else
            {
                ProcessNetworkConnectionError();
            }
        }

        public string AdvancedCommandImage
        {
            get
            {
                return Images.Tile.Advanced;
            }
        }

        public string AdvancedCommandText
        {
            get
            {
                return TermValue.AdvancedCommandText;
            }
        }

        public bool CanShowAdvanced
        {
            get
            {
                return ConfigurationService.SmartTaskAdvanced;
            }
        }

        /// <summary>
        /// Only these five push types can trigger a download from here. NotSet and any other type
        /// return false, even though SpecificDownload handles NotSet when it is called directly.
        /// </summary>
        public override bool CanDownload(PushNotificationType pushNotificationType)
        {
            switch (pushNotificationType)
            {
                case PushNotificationType.RosterChange:
                case PushNotificationType.AbsenceApproval:
                case PushNotificationType.AbsenceRejection:
                case PushNotificationType.RunSheetChange:
                case PushNotificationType.VideoCallRequest:
                    return true;
                default:
                    return false;
            }
        }

        #endregion

        #region IOnAppearingHandle implementation

        /// <summary>
        /// Re-raises OfflineModeActive each time the page appears, so the offline indicator
        /// reflects the current state.
        /// </summary>
        public void OnAppearing()
        {
            RaisePropertyChanged(() => OfflineModeActive);
            if (ConfigurationService.HomeChangePending)
            {
                // The flag is cleared before scheduling, so a second appearance does not schedule
                // the same download again. If both flags are set, two delayed Download messages
                // are sent.
                ConfigurationService.HomeChangePending = false;
                // The one-second delay passes the download through DelayedActionService as an
                // action message to this type instead of calling Download directly.
                DelayedActionService.ProcessDelayedAction(TimeSpan.FromSeconds(1), () => this.SendActionMessage<HomeViewModel>(ActionMessageType.Download));
            }
            
            if (ConfigurationService.RunSheetChangePending)
            {
                ConfigurationService.RunSheetChangePending = false;
                DelayedActionService.ProcessDelayedAction(TimeSpan.FromSeconds(1), () => this.SendActionMessage<HomeViewModel>(ActionMessageType.Download));
            }
        }

        #endregion

        /// <summary>
        /// Builds an image value, the text value and at most one countdown. An InProgress roster
        /// counts down to its end; failing that, the earliest Confirmed roster counts down to its
        /// start. For example, an in-progress roster ending at 17:00 counts down to 17:00 even if a
        /// confirmed roster starts earlier.
        /// </summary>
        public List<MetroTileValue> RostersMetroTileValues
        {
            get
            {
                if (_rostersMetroTileValues == null)
                {
                    _rostersMetroTileValues = new List<MetroTileValue>
                    {
                        new MetroTileValue
                        {
                            Text = Images.Tile.Rosters,
                            Type = MetroTileValueType.Image
                        },
                        new MetroTileValue
                        {
                            Text = RostersCommandText,
                            Type = MetroTileValueType.Text,
                            FontSize = 18
                        }
                    };

                    if (ModelService.ListOfRosters != null && ModelService.ListOfRosters.Rosters != null)
                    {
                        // Sorting by From before FirstOrDefault picks the earliest roster with
                        // that status, not the first in list order.
                        var inProgressRoster = ModelService.ListOfRosters.Rosters.OrderBy(r => r.From).FirstOrDefault(roster => roster.Status == RosterStatus.InProgress);
                        if(inProgressRoster != null)
                        {
                            _rostersMetroTileValues.Add(new MetroTileValue
                            {
                                PreText = TermValue.DueInText,
                                PostText = TermValue.PastDueText,
                                EndDateTime = inProgressRoster.To,
                                Type = MetroTileValueType.CountDown,
                                FontSize = 18,
                            });
                        }
                        else
                        {
                            var firstScheduledRoster = ModelService.ListOfRosters.Rosters.OrderBy(r => r.From).FirstOrDefault(roster => roster.Status == RosterStatus.Confirmed);
                            if (firstScheduledRoster != null)
                            {
                                _rostersMetroTileValues.Add(new MetroTileValue
                                {
                                    PreText = TermValue.DueInText,
                                    PostText = TermValue.PastDueText,
                                    EndDateTime = firstScheduledRoster.From,
                                    Type = MetroTileValueType.CountDown,
                                    FontSize = 18,
                                });
                            }
                        }
                    }
                }
                return _rostersMetroTileValues;
            }
            set
            {
                // Reference comparison: assigning the same list instance raises nothing, while
                // assigning null (as Refresh does) raises the change.
                if (_rostersMetroTileValues != value)
                {
                    _rostersMetroTileValues = value;
                    RaisePropertyChanged("RostersMetroTileValues");
                }
            }
        }

        /// <summary>
        /// Fixed image and text, cached once. With no setter, Refresh cannot clear it.
        /// </summary>
        public List<MetroTileValue> LogOffMetroTileValues
        {
            get
            {
                if (_logOffMetroTileValues == null)
                {
                    _logOffMetroTileValues = new List<MetroTileValue>
                    {
                        new MetroTileValue
                        {
                            Text = Images.Tile.LogOff,
                            Type = MetroTileValueType.Image
                        },
                        new MetroTileValue
                        {
                            Text = LogOffCommandText,
                            Type = MetroTileValueType.Text,
                            FontSize = 18
                        }
                    };
                }
                return _logOffMetroTileValues;
            }
        }

        public List<MetroTileValue> EmailControlRoomMetroTileValues
        {
            get
            {
                if (_emailControlRoomMetroTileValues == null)
                {
                    _emailControlRoomMetroTileValues = new List<MetroTileValue>
                    {
                        new MetroTileValue
                        {
                            Text = Images.Tile.EmailControlRoom,
                            Type = MetroTileValueType.Image
                        },
                        new MetroTileValue
                        {
                            Text = EmailControlRoomCommandText,
                            Type = MetroTileValueType.Text,
                            FontSize = 18
                        }
                    };
                }
                return _emailControlRoomMetroTileValues;
            }
        }

        public List<MetroTileValue> CallControlRoomMetroTileValues
        {
            get
            {
                if (_callControlRoomMetroTileValues == null)
                {
                    _callControlRoomMetroTileValues = new List<MetroTileValue>
                    {
                        new MetroTileValue
                        {
                            Text = Images.Tile.CallControlRoom,
                            Type = MetroTileValueType.Image
                        },
                        new MetroTileValue
                        {
                            Text = CallControlRoomCommandText,
                            Type = MetroTileValueType.Text,
                            FontSize = 18
                        }
                    };
                }
                return _callControlRoomMetroTileValues;
            }
        }

        public List<MetroTileValue> AdvancedMetroTileValues
        {
            get
            {
                if (_advancedMetroTileValues == null)
                {
                    _advancedMetroTileValues = new List<MetroTileValue>
                    {
                        new MetroTileValue
                        {
                            Text = Images.Tile.Advanced,
                            Type = MetroTileValueType.Image
                        },
                        new MetroTileValue
                        {
                            Text = AdvancedCommandText,
                            Type = MetroTileValueType.Text,
                            FontSize = 18
                        }
                    };
                }
                return _advancedMetroTileValues;
            }
        }

        /// <summary>
        /// Besides image and text, adds a countdown to the start of the earliest absence with
        /// Planned status. It looks at all absences, not only the Holiday-type ones that the
        /// counters use.
        /// </summary>
        public List<MetroTileValue> MyHolidaysMetroTileValues
        {
            get
            {
                if (_myHolidaysMetroTileValues == null)
                {
                    _myHolidaysMetroTileValues = new List<MetroTileValue>
                    {
                        new MetroTileValue
                        {
                            Text = Images.Tile.MyHolidays,
                            Type = MetroTileValueType.Image
                        },
                        new MetroTileValue
                        {
                            Text = MyHolidaysCommandText,
                            Type = MetroTileValueType.Text,
                            FontSize = 18
                        }
                    };
                    // A missing wrapper or absence list leaves the tile with just image and text.
                    if (ModelService.AbsenceWrapper != null && ModelService.AbsenceWrapper.Absences != null)
                    {
                        var firstPendingAbsence = ModelService.AbsenceWrapper.Absences.Where(a => a.AbsenceStatus == AbsenceStatus.Planned).OrderBy(a => a.From).FirstOrDefault();
                        if (null != firstPendingAbsence)
                        {
                            _myHolidaysMetroTileValues.Add(new MetroTileValue
                            {
                                PreText = TermValue.DueInText,
                                PostText = TermValue.PastDueText,
                                EndDateTime = firstPendingAbsence.From,
                                Type = MetroTileValueType.CountDown,
                                FontSize = 18,
                            });
                        }
                    }
                }
                return _myHolidaysMetroTileValues;
            }
            set
            {
                if (_myHolidaysMetroTileValues != value)
                {
                    _myHolidaysMetroTileValues = value;
                    RaisePropertyChanged("MyHolidaysMetroTileValues");
                }
            }
        }

        #region IRunSheetCommander implementation

        public ICommand PerformRunSheet
        {
            get
            {
                return CreateCommand(
                    ExecuteRunSheet,
                    () => CanExecuteRunSheet);
            }
        }

        public bool CanExecuteRunSheet
        {
            get
            {
                return true;
            }
        }

        public void ExecuteRunSheet()
        {
            // Builds the view model from whatever ModelService.RunSheet holds now, with no
            // connectivity check or download gating.
            var runSheetViewModel = new RunSheetViewModel(ModelService.RunSheet, AggregateService);
            SendNavigationMessage(NavigationMessageType.RunSheet_JobCentric, runSheetViewModel);
        }

        public string RunSheetCommandText
        {
            get
            {
                // Returns empty text when configuration does not allow the run sheet.
                if (!CanShowRunSheet)
                {
                    return string.Empty;
                }

                return $"{TermValue.RunSheetCommandText}\r\n{GetRunSheetJobsCountText()}";
            }
        }

        /// <summary>
        /// Counts jobs whose status is anything but Completed. For example, 3 jobs with 1 completed
        /// give "2" plus the plural label, and a null run sheet gives "0" plus the plural label.
        /// </summary>
        private object GetRunSheetJobsCountText()
        {
            var incompleteJobCount = 0;

            if (ModelService.RunSheet != null)
            {
                incompleteJobCount = ModelService.RunSheet.Jobs.Count(x => x.Status != RunSheetJobStatus.Completed);
            }

            if (incompleteJobCount == 1)
            {
                return $"{incompleteJobCount} {TermValue.RunSheetJobText}";
            }
            return $"{incompleteJobCount} {TermValue.RunSheetJobsText}";
        }

        public string RunSheetCommandImage
        {
            get
            {
                return Images.Tile.RunSheet;
            }
        }

        public bool CanShowRunSheet
        {
            get
            {
                return ModelService.Config.AllowRunSheet;
            }
        }
        #endregion

        #region IEmployeePaySummaryCommander implementation

        public ICommand PerformEmployeePaySummary
        {
            get
            {
                return CreateCommand(
                    ExecuteEmployeePaySummary,
                    () => CanExecuteEmployeePaySummary);
            }
        }

        public bool CanExecuteEmployeePaySummary
        {
            get
            {
                return true;
            }
        }

        public void ExecuteEmployeePaySummary()
        {
            // Opens the password popup only; the pay summary screen opens from ExecuteConfirm
            // after the password is checked.
            PromptForPassword = true;
        }

        public string EmployeePaySummaryCommandText
        {
            get
            {
                return TermValue.EmployeePaySummaryCommandText;
            }
        }

        public string EmployeePaySummaryCommandImage
        {
            get
            {
                return Images.Tile.EmployeePaySummary;
            }
        }

        public bool CanShowEmployeePaySummary
        {
            get
            {
                return ModelService.Config.AllowEmployeePaySummary;
            }
        }

        /// <summary>
        /// Mirrors PromptForPassword, and the PromptForPassword setter raises both properties.
        /// </summary>
        public bool PopupShown
        {
            get
            {
                return PromptForPassword;
            }
        }

        public bool PromptForPassword
        {
            get
            {
                return _promptForPassword;
            }
            set
            {
                // Raises only on a real change, so setting false twice does not notify twice.
                if (_promptForPassword != value)
                {
                    _promptForPassword = value;
                    RaisePropertyChanged("PromptForPassword");
                    RaisePropertyChanged(()=> PopupShown);
                }
            }
        }

        public string EnterPasswordPrompt
        {
            get
            {
                return TermValue.EnterPasswordPrompt;
            }
        }

        public string PasswordPlaceholder => TermValue.PasswordPlaceholder;

        public string Password
        {
            get
            {
                return _password;
            }
            set
            {
                // Raises a change on every set, even when the value is the same.
                _password = value;
                RaisePropertyChanged(() => Password);
            }
        }
        #endregion

        #region IConfirmCommander implementation

        public ICommand PerformConfirm
        {
            get
            {
                return CreateCommand(
                    ExecuteConfirm,
                    () => CanExecuteConfirm);
            }
        }

        public bool CanExecuteConfirm
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Compares the typed text with the stored logon password using ordinal string equality. A
        /// match navigates to the pay summary built from ModelService.EmployeePaySummaryData, then
        /// closes the popup and clears the password. A mismatch shows an error alert whose callback
        /// closes the popup and clears the password.
        /// </summary>
        public void ExecuteConfirm()
        {
            if (Password == ModelService.Logon.Password)
            {
                var employeePaySummaryViewModel = new EmployeePaySummaryViewModel(
                    ModelService.EmployeePaySummaryData, AggregateService);
                SendNavigationMessage(NavigationMessageType.EmployeePaySummary, employeePaySummaryViewModel);
                ExecuteCancel();
            }
            else
            {
                SendErrorAlertMessage(TermValue.InvalidPasswordTitle, TermValue.InvalidPasswordMessage, () =>
                    {
                        ExecuteCancel();
                    });
            }
        }

        public string ConfirmCommandText
        {
            get
            {
                return TermValue.ConfirmCommandText;
            }
        }

        public string ConfirmCommandImage
        {
            get
            {
                return Images.CommandImage.Confirm;
            }
        }

        #endregion

        #region ICancelCommander implementation

        public ICommand PerformCancel
        {
            get
            {
                return CreateCommand(
                    ExecuteCancel,
                    () => CanExecuteCancel);
            }
        }

        public bool CanExecuteCancel
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Closes the password popup and empties the typed password, so the next prompt starts
        /// blank.
        /// </summary>
        public void ExecuteCancel()
        {
            PromptForPassword = false;
            Password = String.Empty;
        }

        public string CancelCommandText
        {
            get
            {
                return TermValue.CancelCommandText;
            }
        }

        public string CancelCommandImage
        {
            get
            {
                return Images.CommandImage.Cancel;
            }
        }

        #endregion

        #region IUploader implementation

        /// <summary>
        /// Uploads only when connected and when UploadService reports no upload already running.
        /// When offline, it only asks the service to report the pending count. Exceptions are
        /// tagged and not rethrown, and IsUploadingWrapper is disposed on every path.
        /// </summary>
        public async Task Upload()
        {

            using(new IsUploadingWrapper(this))
            {
                try
                {
                    if (ClientDevice.IsConnected)
                    {
                        if (!UploadService.UploadInProgress)
                        {
                            await UploadService.UploadTaskingResponses();
                        }
                    }
                    else
                    {
                        UploadService.NotifyUploadCount();
                    }
                }
                catch (Exception exception)
                {
                    exception.Tag(nameof(Upload));
                }
            }
        }

        public bool CanUpload
        {
            get
            {
                // Only tasking responses with an empty TaskXmlId are counted; the property is true
                // when at least one exists.
                var count = TaskingResponseService.GetTaskingResponseCount(tr => tr.TaskXmlId == Guid.Empty);
                return count > 0;
            }
        }

        public bool IsUploading
        {
            get
            {
                return _isUploading;
            }
            set
            {
                if(_isUploading != value)
                {
                    _isUploading = value;
                    RaisePropertyChanged(()=> IsUploading);
                }
            }
        }

        #endregion

        #region IRegisterFaceCommand implementation
        public ICommand PerformRegisterFace
        {
            get
            {
                return CreateCommand(
                    ExecuteRegisterFace,
                    () => CanExecuteRegisterFace);
            }
        }

        public bool CanExecuteRegisterFace
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// async void. Without camera permission it returns silently. With permission it enables
        /// facial logon in configuration before opening the capture screen in register mode.
        /// </summary>
        public async void ExecuteRegisterFace()
        {
            var permissionGranted = await PermissionRequester.RequestCameraPermission();
            if (permissionGranted)
            {
                ConfigurationService.AllowFacialLogon = true;
                var register = new ImageCaptureViewModel(AggregateService, null)
                {
                    LiveCamHelperMode = LiveCamHelperMode.Register,
                };

                // Copies the current credentials into a new Logon. The account key is the prefix
                // joined directly to the key, so prefix "AB" and key "123" give "AB123".
                register.Logon = new Logon()
                {
                    AccountKey = $"{ModelService.Logon.AccountKeyPrefix}{ModelService.Logon.AccountKey}",
                    Username = ModelService.Logon.Username,
                    Password = ModelService.Logon.Password
                };


                // Message and background colour are set on the view model after the navigation
                // message is sent, on the same instance passed as binding context.
                SendNavigationMessage(NavigationMessageType.ImageCapture, register);
                register.Message = TermValue.FaceReadyMessage;
                register.BackgroundColor = TermValue.FaceReadyColor;
            }
        }

        public string RegisterFaceCommandText
        {
            get
            {
                return TermValue.RegisterFaceCommandText;
            }
        }

        public string RegisterFaceCommandImage
        {
            get
            {
                return Images.CommandImage.RegisterFace;
            }
        }

        public bool CanShowRegisterFace
        {
            get
            {
                return GetCanShowRegisterFace();
            }
        }

        /// <summary>
        /// Shown only on Android, with a loaded configuration that has both a non-empty face API
        /// key and endpoint. The null check on Config comes first, so the later conditions never
        /// read a null Config.
        /// </summary>
        private bool GetCanShowRegisterFace()
        {
            return ClientDevice.OS == OS.Android
                && ModelService.Config != null
                && !string.IsNullOrEmpty(ModelService.Config.FaceApiKey)
                && !string.IsNullOrEmpty(ModelService.Config.FaceApiEndpoint);
        }


        #endregion
        public bool CanShowMyHolidays
        {
            get
            {
                return ModelService.Config.AllowHolidayChanges;
            }
        }

        public List<MetroTileValue> EmployeePaySummaryMetroTileValues
        {
            get
            {
                if (_employeePaySummaryMetroTileValues == null)
                {
                    _employeePaySummaryMetroTileValues = new List<MetroTileValue>
                    {
                        new MetroTileValue
                        {
                            Text = Images.Tile.EmployeePaySummary,
                            Type = MetroTileValueType.Image
                        },
                        new MetroTileValue
                        {
                            Text = EmployeePaySummaryCommandText,
                            Type = MetroTileValueType.Text,
                            FontSize = 18
                        }
                    };
                }
                return _employeePaySummaryMetroTileValues;
            }
        }

        public List<MetroTileValue> RunSheetMetroTileValues
        {
            get
            {
                if (_runSheetMetroTileValues == null)
                {
                    _runSheetMetroTileValues = new List<MetroTileValue>
                    {
                        new MetroTileValue
                        {
                            Text = Images.Tile.RunSheet,
                            Type = MetroTileValueType.Image
                        },
                        new MetroTileValue
                        {
                            Text = RunSheetCommandText,
                            Type = MetroTileValueType.Text,
                            FontSize = 18
                        }
                    };

                }
                return _runSheetMetroTileValues;
            }
            set
            {
                if (_runSheetMetroTileValues != value)
                {
                    _runSheetMetroTileValues = value;
                    RaisePropertyChanged("RunSheetMetroTileValues");
                }
            }
        }

        #region IFindBluetoothDevicesCommander implementation

        public ICommand PerformFindBluetoothDevices
        {
            get
            {
                return CreateCommand(
                    ExecuteFindBluetoothDevices,
                    () => CanExecuteFindBluetoothDevices);
            }
        }

        public bool CanExecuteFindBluetoothDevices
        {
            get
            {
                // This command and its visibility flag are always false, so the Bluetooth tile
                // stays hidden and disabled.
                return false;
            }
        }

        public void ExecuteFindBluetoothDevices()
        {
            SendNavigationMessage(NavigationMessageType.FindBluetoothDevices, new FindBluetoothDevicesViewModel(AggregateService));
        }

        public string FindBluetoothDevicesCommandText
        {
            get
            {
                return TermValue.FindBluetoothDevicesCommandText;
            }
        }

        public string FindBluetoothDevicesCommandImage
        {
            get
            {
                return Images.CommandImage.FindBluetoothDevices;
            }
        }

        public bool CanShowFindBluetoothDevices
        {
            get
            {
                return false;
            }
        }

        #endregion

        #region ISOSCommander implementation

        public ICommand PerformSOS
        {
            get
            {
                return CreateCommand(
                    ExecuteSOS,
                    () => CanExecuteSOS);
            }
        }

        public bool CanExecuteSOS
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// async void, so all failures are handled here. Offline gives a connectivity alert; a
        /// failed result gives one alert per returned error; an exception gives an alert with its
        /// message. Only a successful request plays the success sound.
        /// </summary>
        public async void ExecuteSOS()
        {
            try
            {
                if (ClientDevice.IsConnected)
                {
                    var videoCallRequestResult = await WebService.PostVideoCallRequest(ModelService.Logon, VideoCallRequestType.SOS);

                    if (videoCallRequestResult.Success)
                    {
                        SoundFeedbackService.PlaySoundNotification(NotificationType.Success);
                    }
                    else
                    { 
                        var errorMessages = videoCallRequestResult.Errors;
                        foreach (var errorMessage in errorMessages)
                        {
                            SendAlertMessage(NavigationMessageType.Home, TermValue.VideoCallRequestFailureTitle, errorMessage, NotificationType.NotSet);
                        }
                    }
                }
                else
                {
                    SendAlertMessage(NavigationMessageType.Home, TermValue.HomeNoConnectivityTitle, TermValue.HomeNoConnectivityMessage, NotificationType.NotSet);
                }
            }
            catch(Exception e)
            {
                e.Tag(nameof(ExecuteSOS));
                SendAlertMessage(NavigationMessageType.Home, TermValue.VideoCallRequestFailureTitle, $"{TermValue.VideoCallRequestFailureMessage} : {e.Message}", NotificationType.NotSet);
            }
        }

        public string SOSCommandText
        {
            get
            {
                return TermValue.SOSCommandText;
            }
        }

        public string SOSCommandImage
        {
            get
            {
                return Images.Tile.SOS;
            }
        }

        public bool CanShowSOS
        {
            get
            {
                return GetCanShowSOS();
            }
        }

        /// <summary>
        /// Shown only on Android, with a loaded configuration that allows SOS.
        /// </summary>
        private bool GetCanShowSOS()
        {
            return ClientDevice.OS == OS.Android
                && ModelService.Config != null
                && ModelService.Config.AllowSOS;
        }

        /// <summary>
        /// Unlike the other tiles, it holds four image values and no text value: the SOS image
        /// followed by three further tile images.
        /// </summary>
        public List<MetroTileValue> SOSMetroTileValues
        {
            get
            {
                if (_sosMetroTileValues == null)
                {
                    _sosMetroTileValues = new List<MetroTileValue>
                    {
                        new MetroTileValue
                        {
                            Text = Images.Tile.SOS,
                            Type = MetroTileValueType.Image
                        },
                        new MetroTileValue
                        {
                            Text = Images.Tile.Three,
                            Type = MetroTileValueType.Image
                        },
                        new MetroTileValue
                        {
                            Text = Images.Tile.Two,
                            Type = MetroTileValueType.Image
                        },
                        new MetroTileValue
                        {
                            Text = Images.Tile.One,
                            Type = MetroTileValueType.Image
                        }
                    };
                }
                return _sosMetroTileValues;
            }
            set
            {
                if (_sosMetroTileValues != value)
                {
                    _sosMetroTileValues = value;
                    RaisePropertyChanged("SOSMetroTileValues");
                }
            }
        }

        #endregion

        #region ISmartFormsCommander implementation

        public ICommand PerformSmartForms
        {
            get
            {
                return CreateCommand(
                    ExecuteSmartForms,
                    () => CanExecuteSmartForms);
            }
        }

        public bool CanExecuteSmartForms
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Sets PreTaskList mode on the shared SmartFormsViewModel before any navigation. With
        /// exactly one visible task type and an UploaderThreshold of 0 or less, it skips the list:
        /// a non-template type opens directly, while a template still goes to the smart forms list.
        /// Any other count always refreshes and opens the list.
        /// </summary>
        public void ExecuteSmartForms()
        {
            ViewModelLocator.Current.SmartFormsViewModel.EventMode = EventMode.PreTaskList;
            if (ModelService.VisibleTaskTypes.Count == 1 && ConfigurationService.UploaderThreshold <= 0)
            {
                var taskType = ModelService.VisibleTaskTypes.FirstOrDefault();
                if (taskType != null)
                {
                    if (taskType.Origin != OriginType.Template)
                    {
                        var taskTypeViewModel = taskType.CreateViewModel(AggregateService, this);
                        // The null-conditional means a type that yields no view model simply does
                        // not navigate.
                        taskTypeViewModel?.NavigateToTaskType();

                        // Lets the back button on the task type modal return to Home instead of the previous page
                        if (taskTypeViewModel != null)
                            taskTypeViewModel.ExecuteBackNavigationMessageType = NavigationMessageType.Home;
                    }
                    else
                    {
                        this.SendActionMessage<SmartFormsViewModel>(ActionMessageType.Refresh);
                        SendNavigationMessage(NavigationMessageType.SmartForms);
                    }
                    // Returns from the single-type path so that the list navigation in the else
                    // branch is not also run.
                    return;
                }
            }
            else
            {
                this.SendActionMessage<SmartFormsViewModel>(ActionMessageType.Refresh);
                SendNavigationMessage(NavigationMessageType.SmartForms);
            }
        }

        public string SmartFormsCommandText
        {
            get
            {
                return GetSmartFormsCommandText();
            }
        }

        /// <summary>
        /// Exactly one visible task type shows that type's title instead of the generic label.
        /// Otherwise it shows the label and the count in brackets, for example 3 types give the
        /// label then "(3)", and a null list gives "(0)".
        /// </summary>
        private string GetSmartFormsCommandText()
        {
            var tasktypecount = 0;
            if (ModelService.VisibleTaskTypes != null)
            {
                tasktypecount = ModelService.VisibleTaskTypes.Count;
                if (tasktypecount == 1)
                {
                    TaskType tasktype = ModelService.VisibleTaskTypes.FirstOrDefault();
                    if (tasktype != null)
                    {
                        return tasktype.Title;
                    }
                }
            }
            return $"{TermValue.SmartFormsCommandText}\r\n({tasktypecount})";
        }


        public string SmartFormsCommandImage
        {
            get
            {
                return Images.Tile.SmartForms;
            }
        }

        public List<MetroTileValue> SmartFormsMetroTileValues
        {
            get
            {
                if (_smartFormsMetroTileValues == null)
                {
                    _smartFormsMetroTileValues = new List<MetroTileValue>
                    {
                        new MetroTileValue
                        {
                            Text = Images.Tile.SmartForms,
                            Type = MetroTileValueType.Image
                        },
                        new MetroTileValue
                        {
                            Text = SmartFormsCommandText,
                            Type = MetroTileValueType.Text,
                            FontSize = 18
                        }
                    };
                }
                return _smartFormsMetroTileValues;
            }
            set
            {
                if (_smartFormsMetroTileValues != value)
                {
                    _smartFormsMetroTileValues = value;
                    RaisePropertyChanged("SmartFormsMetroTileValues");
                }
            }
        }

        public bool CanShowSmartForms
        {
            get
            {
                return GetCanShowSmartForms();
            }
        }

        /// <summary>
        /// Hidden when configuration is not loaded, with the null check before AllowSmartForms is
        /// read.
        /// </summary>
        private bool GetCanShowSmartForms()
        {
            return ModelService.Config != null
                && ModelService.Config.AllowSmartForms;
        }

        #endregion

        /// <summary>
        /// Handler for the SAVINGPROGRESS string message; it only forwards the text to SavingText.
        /// </summary>
        private void ProcessSavingProgress(string savingText)
        {
            SavingText = savingText;
        }

        /// <summary>
        /// async void handler for PostLogon. It acts only when the message names this exact type
        /// and the run sheet or smart forms are allowed. It gathers task-type references from both
        /// sources, merges them without duplicates, downloads the types not yet stored and saves
        /// them. Any exception is tagged rather than rethrown.
        /// </summary>
        private async void ProcessPostLogon(MessageResponse messageResponse)
        {
            try
            {
                if (GetType() == messageResponse.AssociatedType)
                {
                    if (ModelService.Config.AllowRunSheet || ModelService.Config.AllowSmartForms)
                    {
                        SavingText = TermValue.DownloadingSmartFormsTitle;

                        // Sets IsSaving, which disables the Advanced command, and refreshes the
                        // tiles. ProcessPostSave at the end of the normal path reverses it.
                        ProcessPreSave();
                        // Task types stamped with another application version are removed first,
                        // so the comparison against ModelService.TaskTypes below treats them as
                        // missing and downloads them again.
                        await RemoveObsoleteTaskTypesBasedOnApplicationVersion();
                        Tasking runSheetTasking = null;
                        if (ModelService.Config.AllowRunSheet)
                        {
                            runSheetTasking = PopulateTaskingFromRunSheet();
                            await ModelService.RemoveObsoleteTaskTypes(ModelService.TaskTypes.Where(x => x.Origin == OriginType.RunSheet).ToList());
                        }

                        Tasking smartFormsTasking = null;
                        if (ModelService.Config.AllowSmartForms)
                        {
                             smartFormsTasking = await PopulateTaskingFromSmartForms();
                        }

                        // The merged tasking starts with an empty reference list; run sheet
                        // references are added first, then smart forms references not already
                        // present.
                        Tasking completeTasking = new Tasking
                        {
                            References = new XmlIdReferenceList
                            {
                                Reference = new List<XmlIdReference>()
                            }
                        };


                        if (runSheetTasking != null)
                        {
                            // For example, run sheet references A and B with smart forms
                            // references B and C give A, B, C in that order.
                            foreach (var reference in GetUniqueReferences(runSheetTasking, completeTasking))
                            {
                                completeTasking.References.Reference.Add(reference);
                            }
                        }

                        if (smartFormsTasking != null)
                        {
                            foreach (var reference in GetUniqueReferences(smartFormsTasking, completeTasking))
                            {
                                completeTasking.References.Reference.Add(reference);
                            }
                        }


                        // Keeps only merged references whose XmlId matches no stored task type;
                        // these are the ones to download.
                        var taskTypeReferences = completeTasking.References.Reference.Where(xmlidreference => ModelService.TaskTypes.All(tasktype => tasktype.XmlId != xmlidreference.XmlId)).ToList();

                        // When nothing is missing, there is no download, and the obsolete removal
                        // is given the full merged reference list.
                        if (taskTypeReferences.Count > 0)
                        {
                            var taskingForTaskTypesDownload = new Tasking
                            {
                                References = new XmlIdReferenceList
                                {
                                    Reference = taskTypeReferences
                                }
                            };


                            try
                            {
                                // The missing references are serialised as a Tasking XML document
                                // for the request.
                                var downloadTaskTypesResponse = await WebService.RequestTaskTypes(ModelService.Logon,
                                    taskingForTaskTypesDownload.ToXml<Tasking>());
                                if (downloadTaskTypesResponse.Success ||
                                    taskingForTaskTypesDownload.References.Reference.Count == 0)
                                {
                                    // TaskTypes is reset before the response is read, so a
                                    // successful response without data leaves it null, and
                                    // ProcessSave then resets the model instead of saving.
                                    TaskTypes = null;
                                    if (downloadTaskTypesResponse.Data != null)
                                    {
                                        TaskTypes = downloadTaskTypesResponse.Data.Tasking.TaskTypes;
                                    }

                                    // The save receives the merged list and both source lists, so
                                    // it can mark each downloaded type's origin.
                                    await ProcessSave(completeTasking, runSheetTasking, smartFormsTasking);
                                }
                            }
                            catch (Exception exception)
                            {
                                exception.Tag(nameof(ProcessPostLogon));
                            }
                        }
                        else
                        {
                            await ModelService.RemoveObsoleteTaskTypes(completeTasking.References.Reference);
                        }


                        // Clears IsSaving and refreshes the tiles so the counts reflect the saved
                        // task types.
                        ProcessPostSave();
                    }
                }
            }
            catch (Exception exception)
            {
                exception.Tag(nameof(ProcessPostLogon));
            }
        }

        private async Task RemoveObsoleteTaskTypesBasedOnApplicationVersion()
        {
            //NOTE:  Should never be an issue on UWP but check to skip...
            if (ClientDevice.OS != OS.UWP)
            {
                // Selects stored task types whose stamped ApplicationVersion differs from the
                // running one, and passes them to RemoveObsoleteTaskTypes.
                var taskTypesToBeDownloaded = ModelService.TaskTypes.Where(tt => tt.ApplicationVersion != ClientDevice.ApplicationVersion).ToList();
                await ModelService.RemoveObsoleteTaskTypes(taskTypesToBeDownloaded);
            }
        }

        /// <summary>
        /// Lazy query: target is re-scanned on each step of the caller's foreach, after the
        /// previous reference was added. So duplicates inside the source itself are also skipped,
        /// for example source A, A, B into an empty target adds A and B. Adding during the loop is
        /// allowed because only the source is being enumerated when Add runs.
        /// </summary>
        private static IEnumerable<XmlIdReference> GetUniqueReferences(Tasking source, Tasking target)
        {
            return
                source.References.Reference
                    .Where(x => target.References.Reference.All(y => y.XmlId != x.XmlId));
        }

        /// <summary>
        /// Wraps the run sheet's distinct task-type references in a Tasking so it can be merged
        /// like the smart forms one.
        /// </summary>
        private Tasking PopulateTaskingFromRunSheet()
        {
            return new Tasking()
            {
                References = new XmlIdReferenceList
                {
                    Reference = GetDownloadableXmlIdsForRunSheet()
                }
            }; ;
        }

        private async Task<Tasking> PopulateTaskingFromSmartForms()
        {
            var smartFormsTasking = new Tasking
            {
                References = new XmlIdReferenceList
                {
                    Reference = await GetDownloadableXmlIdsForSmartForms()
                }
            };
            return smartFormsTasking;
        }


        /// <summary>
        /// Collects the distinct task-type XmlIds used by run sheet activities, skipping
        /// Guid.Empty. For example, activities with X, X and an empty Guid yield one reference, X.
        /// A null run sheet or job list gives an empty list.
        /// </summary>
        private List<XmlIdReference> GetDownloadableXmlIdsForRunSheet()
        {
            var downloadableXmlIds = new List<XmlIdReference>();

            if (ModelService.RunSheet != null && ModelService.RunSheet.Jobs != null)
            {
                foreach (var job in ModelService.RunSheet.Jobs)
                {
                    foreach (var activity in job.Activities)
                    {
                        if(activity.TaskTypeXmlId != Guid.Empty)
                        {
                            var newXmlIdReference = new XmlIdReference
                            {
                                XmlId = activity.TaskTypeXmlId
                            };

                            // A new comparer is passed, so the duplicate check uses
                            // XmlIdReferenceEqualityComparer instead of reference equality of the
                            // freshly created objects.
                            if (!downloadableXmlIds.Contains(newXmlIdReference, new XmlIdReferenceEqualityComparer()))
                            {
                                downloadableXmlIds.Add(newXmlIdReference);
                            }

                        }
                    }
                }
            }
            return downloadableXmlIds;
        }

        /// <summary>
        /// Gathers the distinct references from every unplanned task-type list in the current
        /// tasking. A list with a null Reference triggers ResetAsync, and the loop then goes on
        /// with the remaining lists.
        /// </summary>
        private async Task<List<XmlIdReference>> GetDownloadableXmlIdsForSmartForms()
        {
            var downloadableXmlIds = new List<XmlIdReference>();

            if (ModelService.Tasking != null && ModelService.Tasking.UnplannedTaskTypeLists != null)
            {
                foreach (var unplannedTaskTypeList in ModelService.Tasking.UnplannedTaskTypeLists)
                {
                    if (unplannedTaskTypeList.Reference != null)
                    {
                        foreach (var xmlIdReference in unplannedTaskTypeList.Reference)
                        {
                            if (!downloadableXmlIds.Contains(xmlIdReference,
                                new XmlIdReferenceEqualityComparer()))
                            {
                                downloadableXmlIds.Add(xmlIdReference);
                            }
                        }
                    }
                    else
                    {
                        await ModelService.ResetAsync();
                    }
                }
            }

            return downloadableXmlIds;
        }

        private void ProcessPreSave()
        {
            IsSaving = true;
            Refresh();
        }

        /// <summary>
        /// Stamps each downloaded type with the current app version, the export flag and the
        /// current local time. A type referenced by the run sheet is marked RunSheet unless smart
        /// forms also reference it, in which case its origin is left as it came. The types are then
        /// stored and obsolete ones removed against the merged references. A null TaskTypes resets
        /// the model instead.
        /// </summary>
        private async Task ProcessSave(Tasking completeTasking, Tasking runSheetTasking, Tasking smartFormsTasking)
        {
            if (TaskTypes != null)
            {
                foreach (var taskType in TaskTypes)
                {
                    taskType.ApplicationVersion = ClientDevice.ApplicationVersion;
                    taskType.Exported = true;
                    taskType.LastExportDateTime = DateTime.Now;
                    // The null-conditional means that with no run sheet tasking no type is marked
                    // RunSheet.
                    if (runSheetTasking?.References.Reference.FirstOrDefault(x => x.XmlId == taskType.XmlId) != null)
                    {
                        if (smartFormsTasking != null)
                        {
                            if (smartFormsTasking?.References.Reference.FirstOrDefault(x => x.XmlId == taskType.XmlId) == null)
                            {
                                taskType.Origin = OriginType.RunSheet;
                            }
                        }
                        else
                        {
                            taskType.Origin = OriginType.RunSheet;
                        }
                    }
                }

                await ModelService.SetTaskTypes(TaskTypes);

                // Runs after SetTaskTypes and is given the merged references, so types just saved
                // that appear in that list are part of the set passed here.
                await ModelService.RemoveObsoleteTaskTypes(completeTasking.References.Reference);
            }
            else
            {
                await ModelService.ResetAsync();
            }
        }

        /// <summary>
        /// Pairs with ProcessPreSave and is reached only when the sync path runs to the end without
        /// throwing.
        /// </summary>
        private void ProcessPostSave()
        {
            IsSaving = false;
            Refresh();
        }

        #region IEventModeSelector implementation

        public EventMode EventMode
        {
            get;set;
        }

        #endregion

        public bool CanShowMyMessages
        {
            get
            {
                return ModelService.Config.AllowMessages;
            }
        }

        /// <summary>
        /// Image plus text with the message count. Its setter also raises MyMessagesCommandText,
        /// which is why Refresh does not raise that text itself.
        /// </summary>
        public List<MetroTileValue> MyMessagesMetroTileValues
        {
            get
            {
                if (_myMessagesMetroTileValues == null)
                {
                    _myMessagesMetroTileValues = new List<MetroTileValue>
                    {
                        new MetroTileValue
                        {
                            Text = Images.Tile.MyMessages,
                            Type = MetroTileValueType.Image
                        },
                        new MetroTileValue
                        {
                            Text = MyMessagesCommandText,
                            Type = MetroTileValueType.Text,
                            FontSize = 18
                        }
                    };
                }
                return _myMessagesMetroTileValues;
            }
            set
            {
                if (_myMessagesMetroTileValues != value)
                {
                    _myMessagesMetroTileValues = value;
                    RaisePropertyChanged("MyMessagesMetroTileValues");
                    RaisePropertyChanged(() => MyMessagesCommandText);
                }
            }
        }

        /// <summary>
        /// Cache for MyMessagesMetroTileValues, declared apart from the other tile caches but
        /// nulled the same way by Refresh.
        /// </summary>
        List<MetroTileValue> _myMessagesMetroTileValues;

    }
}
