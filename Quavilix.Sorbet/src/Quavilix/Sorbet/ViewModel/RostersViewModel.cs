/*
 * Shows the user's rosters grouped by status, lets the user mark rosters for accept, reject, shift
 * start or shift end, and posts those marks to the web service before downloading a fresh roster
 * list. Checkpoint tags read by NFC or barcode either mark the matching confirmed roster for shift
 * start or end and submit it, or post roster data keyed by the tag code. A site identification
 * number entered in a popup is posted the same way. The cached roster view model list is built
 * lazily from ModelService.ListOfRosters and discarded by Refresh, so the status lists and titles
 * are rebuilt after each successful download. Shift reminders run in two modes: Notify vibrates
 * and speaks while the app is open, and AddReminders schedules ShiftItemReminders when the app
 * sleeps, which RemoveReminders clears again on start, resume and periodic ticks.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Task = System.Threading.Tasks.Task;
using System.Windows.Input;
using GalaSoft.MvvmLight.Ioc;
using GalaSoft.MvvmLight.Messaging;
using MangoModel = Quavilix.Sorbet.MangoModel;
using Mango.Domain.Xml;
using Newtonsoft.Json;
using Quavilix.Sorbet.Model;
using Quavilix.Sorbet.MangoModel;
using Quavilix.Sorbet.Service;
using Quavilix.Sorbet.Service.Interfaces;
using Quavilix.Sorbet.ViewModel.Interfaces;
using Quavilix.Sorbet.ViewModel.Interfaces.Commanders;
using Quavilix.Sorbet.ViewModel.Interfaces.Providers;
using Quavilix.Sorbet.ViewModel.Interfaces.Handlers;
using System.Timers;
using Images = Quavilix.Sorbet.ViewModel.Images;

namespace Quavilix.Sorbet.ViewModel
{
    /// <summary>
    /// View model for the rosters screen; the interfaces it implements each expose one command,
    /// handler or refresh hook, all backed by members of this class.
    /// </summary>
    public class RostersViewModel
        :
        ExtendedViewModelBase,
        IViewTitleProvider,
        IRefreshable,
        IDownloader,
        IDoneCommander,
        IPullToRefreshCommander,
        IDisplaySiteIdentificationNumberPromptCommander,
        ICloseCommander,
        IConfirmCommander,
        INfcResultHandler,
        ILaunchContentCommander,
        IOnlineInfoCommander,
        IScanCommander,
        IStartCommander,
        IPeriodicActionHandler,
        IUploader,
        IBackHandler,
        IOnDisappearingHandler
    {
        /// <summary>
        /// Passed into every RosterViewModel this class creates, and used to hand a started shift
        /// over to request tasking.
        /// </summary>
        private readonly LogonViewModel _logonViewModel;

        /// <summary>
        /// Guards ExecuteDone against a second submission while one is in flight; cleared while
        /// requests are posted and set back in its finally block.
        /// </summary>
        private bool _canExecuteDone = true;

        /// <summary>
        /// Backing field for ScannedCheckpointTag; HandleNfcResult treats null as "no tag on
        /// screen" and processes the next tag without further checks.
        /// </summary>
        private CheckpointTag _scannedCheckpointTag;

        /// <summary>
        /// Lazily built cache of roster view models; null means not yet built, and Refresh sets it
        /// back to null to force a rebuild.
        /// </summary>
        private List<RosterViewModel> _rosters;

        /// <summary>
        /// Pull-to-refresh indicator for the confirmed tab, set from Mode before a download.
        /// </summary>
        private bool _isRefreshingConfirmed;

        /// <summary>
        /// Pull-to-refresh indicator for the scheduled tab, set from Mode before a download.
        /// </summary>
        private bool _isRefreshingScheduled;

        bool _popupShown;

        bool _showSiteIdentificationNumberPrompt;

        string _siteIdentificationNumber;

        bool _isUploading;

        /// <summary>
        /// Registers for OnSleep so reminders can be scheduled when the app goes to sleep; start
        /// and resume reach this class through the base-class overrides further down.
        /// </summary>
        public RostersViewModel(IAggregateService aggregateService, LogonViewModel logonViewModel)
            : base(aggregateService)
        {
            _logonViewModel = logonViewModel;

            Messenger.Register<MessageResponse>(
                this,
                ActionMessageType.OnSleep,
                ProcessOnSleep);
        }

        /// <summary>
        /// Fills the cache only while it is empty, so repeated calls do not add duplicates.
        /// </summary>
        private void PopulateRosters()
        {
            if (_rosters == null)
            {
                _rosters = new List<RosterViewModel>();
            }

            if (_rosters.Count == 0)
            {
                // If no roster list has been downloaded yet, the cache is left empty; the Rosters
                // getter does not call this again until Refresh nulls the field.
                if (ModelService.ListOfRosters != null && ModelService.ListOfRosters.Rosters != null)
                {
                    // Only Scheduled, Confirmed and InProgress rosters enter the cache; Completed
                    // rosters are left out here.
                    foreach (MangoModel.Roster roster in ModelService.ListOfRosters.Rosters.Where(roster =>
                        roster.Status == RosterStatus.Scheduled || roster.Status == RosterStatus.Confirmed
                        || roster.Status == RosterStatus.InProgress))
                    {
                        _rosters.Add(CreateRosterViewModel(roster));
                    }
                }

                // Applied once after every roster is added, so the rule sees the whole set.
                SetCanExecuteToggleStateBasedOnInProgress();
            }
        }

        /// <summary>
        /// While any roster is InProgress, disables the toggle on every roster that is neither
        /// InProgress nor Scheduled. Example: A InProgress, B Confirmed, C Scheduled leaves B
        /// disabled and A and C as they were. It only ever disables; re-enabling happens in the
        /// StateChanged handler.
        /// </summary>
        private void SetCanExecuteToggleStateBasedOnInProgress()
        {
            if (_rosters.Any(rosterViewModel => rosterViewModel.Roster.Status == RosterStatus.InProgress))
            {
                foreach (var rosterViewModel in _rosters)
                {
                    if (rosterViewModel.Roster.Status != RosterStatus.InProgress && rosterViewModel.Roster.Status != RosterStatus.Scheduled)
                    {
                        rosterViewModel.CanExecuteToggleState = false;
                    }
                }
            }
        }

        /// <summary>
        /// The roster whose state change opened the current batch of requests; set on the first
        /// StateChanged and cleared when all requests return to None or on Refresh.
        /// </summary>
        public RosterViewModel FirstRosterViewModel { get; set; }

        /// <summary>
        /// Wraps a model roster and attaches the StateChanged handler that decides which other
        /// rosters may still be toggled.
        /// </summary>
        private RosterViewModel CreateRosterViewModel(MangoModel.Roster roster)
        {
            var rosterViewModel = new RosterViewModel(
                roster,
                _logonViewModel,
                AggregateService);

            rosterViewModel.StateChanged += (vm) =>
            {
                // The first roster toggled in a batch fixes the rule used for the rest of the
                // batch.
                if (FirstRosterViewModel == null)
                {
                    FirstRosterViewModel = vm;
                }

                bool allRequestsNone = false;

                // If the batch started from a Scheduled roster, only Scheduled rosters stay
                // toggleable, so several can be accepted or rejected together; otherwise every
                // roster except the one that just changed is disabled, allowing one pending
                // request.
                if (FirstRosterViewModel.Roster.Status == RosterStatus.Scheduled)
                {
                    foreach (var roster in _rosters)
                    {
                        if (roster.Roster.Status != RosterStatus.Scheduled)
                        {
                            roster.CanExecuteToggleState = false;
                        }
                    }
                }
                else
                {
                    foreach (var roster in _rosters)
                    {
                        if (!roster.Equals(vm))
                        {
                            roster.CanExecuteToggleState = false;
                        }
                    }
                }

                // Once every roster is back to Request.None, all toggles are re-enabled and the
                // batch owner is cleared so the next toggle starts a new batch.
                if (_rosters.All(viewmodel => viewmodel.Roster.Request == Request.None))
                {
                    allRequestsNone = true;

                    foreach (var roster in _rosters)
                    {
                        roster.CanExecuteToggleState = true;
                    }
                }

                if (allRequestsNone)
                {
                    FirstRosterViewModel = null;
                }

                // Pull-to-refresh availability depends on whether any request is pending, so it is
                // re-evaluated after every change.
                RaisePropertyChanged(() => CanExecutePullToRefresh);

                // Runs last so the InProgress rule overrides the blanket re-enable above; after a
                // reset, Confirmed rosters stay disabled while a shift is in progress.
                SetCanExecuteToggleStateBasedOnInProgress();
            };

            return rosterViewModel;
        }

        /// <summary>
        /// Builds the cache on first access, timed by StopwatchWrapper; later reads return the same
        /// list until Refresh clears it.
        /// </summary>
        public List<RosterViewModel> Rosters
        {
            get
            {
                if (_rosters == null)
                {
                    using (new StopwatchWrapper("Rosters"))
                    {
                        PopulateRosters();
                    }
                }

                return _rosters;
            }
        }

        /// <summary>
        /// Builds a new collection on each read. OrderByDescending on a bool puts InProgress
        /// rosters first (true sorts above false), then by date. GetScannedRoster, Notify,
        /// RemoveReminders and AddReminders rely on this order to pick the active shift first.
        /// </summary>
        public ObservableCollection<RosterViewModel> ConfirmedRosters
        {
            get
            {
                var confirmedRosters = new ObservableCollection<RosterViewModel>(
                    Rosters.Where(roster => roster.Status == RosterStatus.Confirmed || roster.Status == RosterStatus.InProgress)
                    .OrderByDescending(roster => roster.Status == RosterStatus.InProgress)
                    .ThenBy(roster => roster.Date));

                // On Windows Phone the list is padded to at least five entries with fake rosters;
                // titles, reminders and Notify skip them through IsFake.
                if (ClientDevice.OS == OS.WindowsPhone)
                {
                    while (confirmedRosters.Count < 5)
                    {
                        confirmedRosters.Add(CreateFakeRosterViewModel());
                    }
                }

                return confirmedRosters;
            }
        }

        /// <summary>
        /// New collection on each read, scheduled rosters only, oldest date first, padded to five
        /// on Windows Phone.
        /// </summary>
        public ObservableCollection<RosterViewModel> ScheduledRosters
        {
            get
            {
                var scheduledRosters = new ObservableCollection<RosterViewModel>(
                                           Rosters.Where(roster => roster.Status == RosterStatus.Scheduled)
                                           .OrderBy(roster => roster.Date));

                if (ClientDevice.OS == OS.WindowsPhone)
                {
                    while (scheduledRosters.Count < 5)
                    {
                        scheduledRosters.Add(CreateFakeRosterViewModel());
                    }
                }

                return scheduledRosters;
            }
        }

        /// <summary>
        /// Same shape as the other two lists but filtered to Completed, a status PopulateRosters
        /// does not add to the cache.
        /// </summary>
        public ObservableCollection<RosterViewModel> CompletedRosters
        {
            get
            {
                var completedRosters = new ObservableCollection<RosterViewModel>(
                    Rosters.Where(roster => roster.Status == RosterStatus.Completed)
                    .OrderBy(roster => roster.Date));

                if (ClientDevice.OS == OS.WindowsPhone)
                {
                    while (completedRosters.Count < 5)
                    {
                        completedRosters.Add(CreateFakeRosterViewModel());
                    }
                }

                return completedRosters;     
            }
        }

        /// <summary>
        /// Placeholder roster with fixed dummy location data, used only for Windows Phone padding
        /// and marked IsFake so counts and reminders ignore it.
        /// </summary>
        private RosterViewModel CreateFakeRosterViewModel()
        {
            var r = new RosterViewModel(new MangoModel.Roster
            {
                Locations = new List<Location>
                            {
                                new Location 
                                { 
                                    Coordinate = new Coordinate { Lat = 1.1, Long = 2.2 },
                                    Address = new Address { Line1 = "Line 1", Line2 = "Line 2", Postcode = "Postcode", Town = "Town" },
                                    Name = "Name"
                                }
                            }
            }, _logonViewModel, AggregateService)
            {
                IsFake = true
            };

            return r;
        }

        public string ViewTitle => TermValue.RostersViewTitle;

        /// <summary>
        /// Dropping the cache makes the next read of Rosters rebuild view models from the current
        /// ModelService.ListOfRosters; the change notices make bound lists and titles re-read.
        /// </summary>
        public void Refresh()
        {
            _rosters = null;

            FirstRosterViewModel = null;

            RaisePropertyChanged(() => ConfirmedRosters);
            RaisePropertyChanged(() => ScheduledRosters);
            RaisePropertyChanged(() => ViewTitle);
            RaisePropertyChanged(() => CanExecutePullToRefresh);
            RaisePropertyChanged(() => ConfirmedRostersTitle);
            RaisePropertyChanged(() => ScheduledRostersTitle);

            // Resetting to MinValue makes the time gate in Notify pass at once, so the reminder
            // check below runs immediately.
            LastNotifyDateTime = DateTime.MinValue;

            if (ConfigurationService.StartAndEndShiftReminders)
            {
                Notify();
            }
        }

        public bool RefreshCompleted { get; set; }

        /// <summary>
        /// Stores the push type, busy flag and navigation target in inherited properties, then
        /// passes SpecificDownload to the base Download overload that takes a delegate.
        /// </summary>
        public override async Task<bool> Download(Model.PushNotificationType pushNotificationType = Model.PushNotificationType.NotSet, bool useIsBusy = true)
        {
            PushNotificationType = pushNotificationType;
            UseIsBusy = useIsBusy;

            NavigationMessageType = Model.NavigationMessageType.Rosters;
            
            return await this.Download(SpecificDownload);
        }

        /// <summary>
        /// Chooses work by push type and returns true when the rosters were refreshed; push types
        /// with no case leave the result at Failure and return false.
        /// </summary>
        protected override async Task<bool> SpecificDownload(Model.PushNotificationType pushNotificationType)
        {
            bool result = false;

            DownloadResult downloadResult = DownloadResult.Failure;

            NavigationMessageType navigationMessageType = NavigationMessageType.NotSet;

            object bindingContext = null;

            switch (pushNotificationType)
            {
                case PushNotificationType.NotSet:
                // NotSet covers direct calls such as Done and pull-to-refresh; both cases fetch
                // the full roster list for the current logon.
                case PushNotificationType.RosterChange:

                    var listOfRosters = await WebService.GetRosters(ModelService.Logon);

                    // Except with RosterEqualityComparer yields downloaded rosters not already
                    // held, and those are flagged New.
                    foreach (var roster in listOfRosters.Rosters.Except(ModelService.ListOfRosters.Rosters, new RosterEqualityComparer()))
                    {
                        roster.DownloadStatus = RosterDownloadStatus.New;
                    }

                    // Copies SmartDocsReviewed from the held roster with the same XmlId, so this
                    // locally kept flag survives replacing the whole list.
                    foreach (var downloadedRoster in listOfRosters.Rosters)
                    {
                        var existingRoster = ModelService.ListOfRosters.Rosters.FirstOrDefault(r => r.XmlId == downloadedRoster.XmlId);

                        if (existingRoster != null)
                        {
                            downloadedRoster.SmartDocsReviewed = existingRoster.SmartDocsReviewed;
                        }
                    }

                    using (new StopwatchWrapper("SpecificDownload"))
                    {
                        // Replaces the model list; the view model cache is only rebuilt by Refresh
                        // below.
                        ModelService.ListOfRosters = listOfRosters;
                    }

                    navigationMessageType = NavigationMessageType.Rosters;

                    // SuccessWithoutNavigation refreshes this view and the home view but sends no
                    // navigation message.
                    downloadResult = DownloadResult.SuccessWithoutNavigation;

                    break;

                case PushNotificationType.VideoCallRequest:

                    // Navigates to a video call only when ProcessVideoCallRequest returns true;
                    // otherwise the result stays Failure and nothing is refreshed.
                    if (await ProcessVideoCallRequest())
                    {
                        navigationMessageType = NavigationMessageType.VideoCall;
                        bindingContext = new VideoCallViewModel(AggregateService);
                        downloadResult = DownloadResult.Success;
                    }

                    break;
            }

            // Both success kinds rebuild this view and ask HomeViewModel to refresh through an
            // action message.
            if (downloadResult == DownloadResult.Success 
                || downloadResult == DownloadResult.SuccessWithoutNavigation)
            {
                Refresh();

                this.SendActionMessage<HomeViewModel>(ActionMessageType.Refresh);

                result = true;
            }

            // Only a full Success also navigates, carrying the binding context prepared in the
            // switch.
            if (downloadResult == DownloadResult.Success)
            {
                SendNavigationMessage(navigationMessageType, bindingContext);

                result = true;
            }

            return result;
        }

        /// <summary>
        /// Also raises PerformDone because that property returns a new command on every read, so
        /// the view must fetch it again to see the new CanExecute.
        /// </summary>
        public bool CanExecuteDone
        {
            get
            {
                return _canExecuteDone;
            }

            set
            {
                _canExecuteDone = value;

                RaisePropertyChanged("CanExecuteDone");
                RaisePropertyChanged(() => PerformDone);
            }  
        }

        /// <summary>
        /// Swaps to the disabled image while a submission is running.
        /// </summary>
        public string DoneCommandImage => CanExecuteDone ? 
            Images.CommandImage.Done :
            Images.CommandImage.DoneDisabled;

        public string SaveCommandImage => Images.CommandImage.Save;

        public string DoneCommandText => TermValue.DoneCommandText;

        /// <summary>
        /// Posts pending requests in a fixed order: accepts, rejects, shift starts, shift ends,
        /// each awaited in turn. A download follows only if every step allows it. As an async void
        /// command handler, its errors are caught here and shown as alerts.
        /// </summary>
        public async void ExecuteDone()
        {
            using (new IsBusyWrapper(this))
            {
                try
                {
                    // The early return still runs the finally block, so CanExecuteDone ends up
                    // true.
                    if (!ClientDevice.IsConnected)
                    {
                        SendAlertMessage(
                            NavigationMessageType.Rosters,
                            TermValue.RostersNoConnectivityTitle,
                            TermValue.RostersNoConnectivityMessage, 
                            NotificationType.NotSet);

                        return;
                    }

                    if (CanExecuteDone)
                    {
                        CanExecuteDone = false;

                        var acceptRequestResult = await ProcessAcceptRequests();
                        var rejectRequestResult = await ProcessRejectRequests();
                        var shiftStartRequestResult = await ProcessShiftStartRequests();
                        var shiftEndRequestResult = await ProcessShiftEndRequests();

                        // A shift start that handed off to request tasking returns AllowDownload
                        // false, and the roster download is then skipped.
                        if (DownloadAllowed(acceptRequestResult, rejectRequestResult, shiftStartRequestResult, shiftEndRequestResult))
                        {
                            await this.Download();
                        }
                    }
                }
                catch (JsonSerializationException jsEx)
                {
                    // Serialization failures get the generic roster error text, while other
                    // exceptions show their own message under the no-connectivity title.
                    jsEx.Tag();
                    SendAlertMessage(
                            NavigationMessageType.Rosters,
                            TermValue.RostersErrorTitle,
                            TermValue.RostersErrorMessage,
                            NotificationType.NotSet);
                }
                catch (Exception ex)
                {
                    ex.Tag();
                    SendAlertMessage(
                            NavigationMessageType.Rosters,
                            TermValue.RostersNoConnectivityTitle,
                            ex.Message,
                            NotificationType.NotSet);
                }
                finally
                {
                    CanExecuteDone = true;
                }
            }
        }

        /// <summary>
        /// True only if every result allows a download; with no arguments All returns true.
        /// </summary>
        private bool DownloadAllowed(params RequestResult[] requestResults)
        {
            return requestResults.All(rr => rr.AllowDownload);
        }

        /// <summary>
        /// Attaches the current coordinates, fix flag and local time to the outgoing request.
        /// </summary>
        private void PopulateGps(RosterStatusChangeRequest rosterStatusChangeRequest)
        {
            rosterStatusChangeRequest.Gps = new Model.Gps
            {
                Coordinate = new Coordinate
                {
                    Lat = GeoLocationProvider.Latitude,
                    Long = GeoLocationProvider.Longitude
                },

                Time = DateTime.Now,

                IsFixed = GeoLocationProvider.IsFixed
            };
        }   

        /// <summary>
        /// Collects the XmlIds of every roster marked with this request kind and posts them as one
        /// status change. Returns AllowDownload true unless a shift start succeeded with check
        /// calls turned on.
        /// </summary>
        private async Task<RequestResult> ProcessRequests(Request request)
        {
            var result = new RequestResult { AllowDownload = true };

            var rosterStatusRequest = new RosterStatusChangeRequest
            {
                Request = request.ToString(),

                RosterXmlIds = Rosters.Where(roster => roster.Request == request).Select(roster => roster.XmlId).ToList()
            };

            // GPS is read even when no roster matches; the post below is skipped in that case.
            PopulateGps(rosterStatusRequest);
        
            if (rosterStatusRequest.RosterXmlIds.Count > 0)
            {
                var results = await WebService.PostRosterStatusChangeRequest(ModelService.Logon, rosterStatusRequest);

                // Any failed results are reported before the shift start handling below.
                ProcessResults(results, request);

                if (request == Request.ShiftStart)
                {
                    // Only the first result is examined; its roster becomes the selected roster
                    // for tasking.
                    var result1 = results?.FirstOrDefault();

                    if (result1 != null && result1.Success && ConfigurationService.MySmartTaskCheckCalls)
                    {
                        // Records the selected roster and flags a pending home change before
                        // handing over to the logon view model, which then owns what happens next.
                        ConfigurationService.SelectedRosterXmlId = result1.RosterXmlId;
                        ConfigurationService.HomeChangePending = true;
                        await PerformRequestTasking(result1.RosterXmlId);
                        result.AllowDownload = false;
                    }
                }
            }

            return result;
        }

        private async Task PerformRequestTasking(Guid rosterXmlId)
        {
            await _logonViewModel.PerformRequestTasking(ModelService.Logon, rosterXmlId, ActionToPerformType.ProceedToRequestTasking, false);
        }

        /// <summary>
        /// Each of these four wrappers fixes one Request kind; ExecuteDone calls them in the order
        /// accept, reject, shift start, shift end.
        /// </summary>
        private async Task<RequestResult> ProcessAcceptRequests()
        {
            return await ProcessRequests(Request.Accept);
        }

        

        private async Task<RequestResult> ProcessRejectRequests()
        {
            return await ProcessRequests(Request.Reject);
        }

        private async Task<RequestResult> ProcessShiftStartRequests()
        {
            return await ProcessRequests(Request.ShiftStart);
        }

        private async Task<RequestResult> ProcessShiftEndRequests()
        {
            return await ProcessRequests(Request.ShiftEnd);
        }

        /// <summary>
        /// Raises one alert per error message of each failed result, titled with the request kind's
        /// name.
        /// </summary>
        private void ProcessResults(List<RosterStatusChangeResult> results, Request request)
        {
            foreach (var result in results)
            {
                if (!result.Success)
                {
                    foreach (var error in result.Errors)
                    {
                        SendAlertMessage(NavigationMessageType.Rosters, request.ToString(), error, NotificationType.NotSet);
                    }
                }
            }
        }

        /// <summary>
        /// A new command is created on each read, bound to ExecuteDone and to the current
        /// CanExecuteDone.
        /// </summary>
        public ICommand PerformDone => CreateCommand(ExecuteDone, () => CanExecuteDone);

        /// <summary>
        /// Counts only real rosters. Example: two confirmed rosters padded to five on Windows Phone
        /// give a title ending in "(2)".
        /// </summary>
        public string ConfirmedRostersTitle
        {
            get
            {
                return string.Format("{0} ({1})", TermValue.ConfirmedRostersTitle, ConfirmedRosters.Where(rosterViewModel => !rosterViewModel.IsFake).ToList().Count);
            }
        }

        public string ScheduledRostersTitle
        {
            get
            {
                return string.Format("{0} ({1})", TermValue.ScheduledRostersTitle, ScheduledRosters.Where(rosterViewModel => !rosterViewModel.IsFake).ToList().Count);
            }
        }

        public string CompletedRostersTitle
        {
            get
            {
                return string.Format("{0} ({1})", TermValue.CompletedRostersTitle, CompletedRosters.Where(rosterViewModel => !rosterViewModel.IsFake).ToList().Count);
            }
        }

        /// <summary>
        /// False while any scheduled or confirmed roster has a pending request, because a download
        /// replaces ModelService.ListOfRosters and Refresh rebuilds the view models from it.
        /// </summary>
        public bool CanExecutePullToRefresh
        {
            get
            {
                var existsInScheduled = ScheduledRosters.Any(roster => roster.Request != Request.None);
                var existsInConfirmed = ConfirmedRosters.Any(roster => roster.Request != Request.None);

                return (!existsInScheduled && !existsInConfirmed);
            }
        }

        /// <summary>
        /// Shows the indicator for the current tab, downloads without the busy overlay, then clears
        /// both indicators through IsRefreshing.
        /// </summary>
        public async void ExecutePullToRefresh()
        {
            if (!ClientDevice.IsConnected)
            {
                SendAlertMessage(
                    NavigationMessageType.Rosters,
                    TermValue.RostersNoConnectivityTitle,
                    TermValue.RostersNoConnectivityMessage,
                    NotificationType.NotSet);
            }
            else
            {
                // Modes other than Scheduled and Confirmed set no indicator.
                switch (Mode)
                {
                    case RostersViewModelMode.Scheduled:
                        IsRefreshingScheduled = true;
                        break;

                    case RostersViewModelMode.Confirmed:
                        IsRefreshingConfirmed = true;
                        break;
                }
                
                await this.Download(useIsBusy: false);
                IsRefreshing = false;
            }
        }

        public string PullToRefreshCommandText => TermValue.PullToRefreshCommandText;

        public string PullToRefreshCommandImage => Images.CommandImage.PullToRefresh;

        public bool IsRefreshingConfirmed
        {
            get
            {
                return _isRefreshingConfirmed;
            }

            set
            {
                _isRefreshingConfirmed = value;

                RaisePropertyChanged(() => IsRefreshingConfirmed);
            }
        }

        public bool IsRefreshingScheduled
        {
            get
            {
                return _isRefreshingScheduled;
            }

            set
            {
                _isRefreshingScheduled = value;

                RaisePropertyChanged(() => IsRefreshingScheduled);
            }
        }

        /// <summary>
        /// The getter is true only when both tab indicators are on. The setter acts only on false,
        /// clearing both; assigning true does nothing.
        /// </summary>
        public bool IsRefreshing
        {
            get
            {
                return IsRefreshingScheduled && IsRefreshingConfirmed;
            }

            set
            {
                if (!value)
                {
                    IsRefreshingScheduled = false;
                    IsRefreshingConfirmed = false;
                }
            }
        }

        public ICommand PerformPullToRefresh => CreateCommand(ExecutePullToRefresh, () => CanExecutePullToRefresh);

        /// <summary>
        /// True when any confirmed roster, fakes included, allows state changes after confirmation.
        /// </summary>
        public bool AllowRosterStateChangePostConfirmation
        {
            get
            {
                if (ConfirmedRosters.Count > 0)
                {
                    return ConfirmedRosters.Any(x => x.AllowRosterStateChangePostConfirmation);
                }

                return false;
            }
        }

        public bool AllowRosterStateChangeViaButton => ModelService.Config.AllowRosterStateChangeViaButton;

        public bool AllowRosterStateChangeViaCheckPoint => ModelService.Config.AllowRosterStateChangeViaCheckPoint;

        /// <summary>
        /// Fixed list height on Windows Phone, -1 on other platforms.
        /// </summary>
        public int ListViewHeightRequest => ClientDevice.OS == OS.WindowsPhone ? 532 : -1;

        /// <summary>
        /// Only these two push types start a download from a push; NotSet is handled by
        /// SpecificDownload for direct calls.
        /// </summary>
        public override bool CanDownload(PushNotificationType pushNotificationType)
        {
            return pushNotificationType == PushNotificationType.RosterChange
                || pushNotificationType == PushNotificationType.VideoCallRequest;
        }  
        
        public ICommand PerformDisplaySiteIdentificationNumberPrompt => CreateCommand(ExecuteDisplaySiteIdentificationNumberPrompt, () => CanExecuteDisplaySiteIdentificationNumberPrompt);

        public bool CanExecuteDisplaySiteIdentificationNumberPrompt => ModelService.Config.AllowSiteIdentificationNumberPrompt;

        public void ExecuteDisplaySiteIdentificationNumberPrompt()
        {
            PerformShowSiteIdentificationNumberPrompt(true);
        }

        /// <summary>
        /// The popup flag and the prompt flag are always switched together.
        /// </summary>
        void PerformShowSiteIdentificationNumberPrompt(bool value)
        {
            PopupShown = value;
            ShowSiteIdentificationNumberPrompt = value;
        }

        public string DisplaySiteIdentificationNumberPromptCommandText => TermValue.DisplaySiteIdentificationNumberPromptCommandText;

        public string DisplaySiteIdentificationNumberPromptCommandImage => Images.CommandImage.DisplaySiteIdentificationNumberPrompt;

        /// <summary>
        /// Notifies only on a real change, like the other simple setters below.
        /// </summary>
        public bool PopupShown
        {
            get
            {
                return _popupShown;
            }

            set
            {
                if (_popupShown != value)
                {
                    this._popupShown = value;
                    RaisePropertyChanged("PopupShown");
                }
            }
        }

        public bool ShowSiteIdentificationNumberPrompt
        {
            get
            {
                return _showSiteIdentificationNumberPrompt;
            }

            set
            {
                if (_showSiteIdentificationNumberPrompt != value)
                {
                    this._showSiteIdentificationNumberPrompt = value;
                    RaisePropertyChanged("ShowSiteIdentificationNumberPrompt");
                }
            }
        }

        public string SiteIdentificationNumber
        {
            get
            {
                return _siteIdentificationNumber;
            }

            set
            {
                if (_siteIdentificationNumber != value)
                {
                    this._siteIdentificationNumber = value;
                    RaisePropertyChanged("SiteIdentificationNumber");
                }
            }
        }

        public string SiteIdentificationNumberPromptText => TermValue.SiteIdentificationNumberPromptText;

        public ICommand PerformClose => CreateCommand(ExecuteClose, () => CanExecuteClose);

        public bool CanExecuteClose => true;

        /// <summary>
        /// Hides the prompt and clears the entered number, the scanned tag and the scanned roster,
        /// then re-raises the scan command state.
        /// </summary>
        public void ExecuteClose()
        {
            PerformShowSiteIdentificationNumberPrompt(false);
            SiteIdentificationNumber = string.Empty;
            ScannedCheckpointTag = null;
            ScannedRoster = null;

            RefreshScan();
        }

        public string CloseCommandText => TermValue.CloseCommandText;

        public string CloseCommandImage => Images.CommandImage.Close;

        public ICommand PerformConfirm => CreateCommand(ExecuteConfirm, () => CanExecuteConfirm);

        public bool CanExecuteConfirm => true;

        /// <summary>
        /// Posts the entered number, and only after the post completes clears the field and hides
        /// the prompt. PerformPostRosterData catches its own exceptions, so the prompt closes even
        /// when the post fails.
        /// </summary>
        public async void ExecuteConfirm()
        {
            await PerformPostRosterData(new RosterData { SiteIdentificationNumber = this.SiteIdentificationNumber });
            SiteIdentificationNumber = string.Empty;
            PerformShowSiteIdentificationNumberPrompt(false);
        }

        public string ConfirmCommandText => TermValue.ConfirmCommandText;

        public string ConfirmCommandImage => Images.CommandImage.Confirm;

        /// <summary>
        /// Entry point for NFC reads. A tag is parsed only when checkpoint state changes are
        /// enabled in config. It is processed at once when no tag is on screen. When the tag on
        /// screen has text and ForceTagInfoToBeRead is set, the read is refused until the popup is
        /// closed. Exceptions are logged and not rethrown.
        /// </summary>
        public void HandleNfcResult(NfcResult nfcResult)
        {
            try
            {
                if (AllowRosterStateChangeViaCheckPoint)
                {
                    var checkpointTag = PayloadService.GetCheckpointTag(nfcResult.Payload);

                    if (checkpointTag != null)
                    {
                        if (ScannedCheckpointTag == null)
                        {
                            HandleCheckpointNfcResult(checkpointTag);
                        }
                        else
                        {
                            if (!string.IsNullOrEmpty(ScannedCheckpointTagText))
                            {
                                if (ConfigurationService.ForceTagInfoToBeRead)
                                {
                                    SendErrorAlertMessage(ScannedCheckpointTagDisplayText, TermValue.PleaseClosePopupMessage);
                                }
                                else
                                {
                                    HandleCheckpointNfcResult(checkpointTag);
                                }
                            }
                            else
                            {
                                HandleCheckpointNfcResult(checkpointTag);
                            }
                        }   
                    }
                    else
                    {
                        SendErrorAlertMessage(TermValue.ScanCheckpointTagTitle, TermValue.ScanCheckpointTagPrompt);
                    }
                }
                else
                {
                    SendErrorAlertMessage(TermValue.CheckConfigurationTitle, TermValue.CheckConfigurationPrompt);
                }
            }
            catch (Exception ex)
            {
                ex.Tag();
            }
        }

        /// <summary>
        /// Dependent properties and commands are re-raised only when a non-null tag is set; setting
        /// null notifies just this property.
        /// </summary>
        public CheckpointTag ScannedCheckpointTag
        {
            get
            {
                return _scannedCheckpointTag;
            }

            set
            {
                if (value != _scannedCheckpointTag)
                {
                    _scannedCheckpointTag = value;

                    RaisePropertyChanged("ScannedCheckpointTag");
                    
                    if (_scannedCheckpointTag != null)
                    {
                        RaisePropertyChanged(() => ScannedCheckpointTagCode);
                        RaisePropertyChanged(() => ScannedCheckpointTagDisplayText);
                        RaisePropertyChanged(() => ScannedCheckpointTagText);

                        RaisePropertyChanged(() => PerformLaunchContent);
                        RaisePropertyChanged(() => PerformOnlineInfo);

                        RaisePropertyChanged(() => LaunchContentCommandText);
                        RaisePropertyChanged(() => OnlineInfoCommandText);

                        RaisePropertyChanged(() => LaunchContentOpacity);
                        RaisePropertyChanged(() => OnlineInfoOpacity);

                        RaisePropertyChanged(() => CanExecuteOnlineInfo);
                        RaisePropertyChanged(() => CanExecuteLaunchContent);

                        RaisePropertyChanged(() => CanExecuteClose);
                        RaisePropertyChanged(() => PerformClose);
                    }
                }
            }
        }  

        /// <summary>
        /// Ignores a read equal to the last processed tag, which is kept in ModelService. Example:
        /// reading A then A shows the please-wait alert for the second read, while A, B, A
        /// processes all three.
        /// </summary>
        private void HandleCheckpointNfcResult(CheckpointTag checkPointTag)
        {
            if (ModelService.LastCheckpointTag != null)
            {
                if (!checkPointTag.Equals(ModelService.LastCheckpointTag))
                {
                    ProcessCheckpointTag(checkPointTag);
                    ModelService.LastCheckpointTag = checkPointTag;
                }
                else
                {
                    SendErrorAlertMessage(TermValue.PleaseWaitTitle, TermValue.PleaseWaitSameCheckpointTagMessage);
                }
            }
            else
            {
                ProcessCheckpointTag(checkPointTag);
                ModelService.LastCheckpointTag = checkPointTag;
            }
        }

        /// <summary>
        /// Vibrates, then looks for a confirmed roster listing this tag's code. A match is marked
        /// ShiftEnd if already in progress, else ShiftStart, and submitted through PerformDone.
        /// ExecuteDone posts every pending request, not only this one. With no match, the
        /// upper-cased code is posted as roster data instead.
        /// </summary>
        private async void ProcessCheckpointTag(CheckpointTag checkpointTag)
        {
            HapticFeedbackService.Feedback(500);

            var scannedRoster = GetScannedRoster(checkpointTag);

            if (scannedRoster != null)
            {
                var request = Request.ShiftStart;

                if (scannedRoster.Status == RosterStatus.InProgress)
                {
                    request = Request.ShiftEnd;
                }

                // The request is set on the model roster, where ProcessRequests reads it.
                scannedRoster.Roster.Request = request;

                // PerformDone's command is built with CanExecuteDone, but Execute runs ExecuteDone
                // directly; ExecuteDone does its own CanExecuteDone check.
                PerformDone.Execute(null);
            }
            else
            {
                await PerformPostRosterData(new RosterData
                {
                    CheckPointCode = checkpointTag.Code.ToUpper(),
                });
            }
        }

        /// <summary>
        /// Turns on the current tab's indicator, adds GPS, posts the data, and downloads fresh
        /// rosters only when every result succeeded. An empty result list also counts as all
        /// succeeded. Otherwise each error message becomes an alert.
        /// </summary>
        private async Task PerformPostRosterData(RosterData rosterData)
        {
            switch (Mode)
            {
                case RostersViewModelMode.Scheduled:
                    IsRefreshingScheduled = true;
                    break;

                case RostersViewModelMode.Confirmed:
                    IsRefreshingConfirmed = true;
                    break;
            }

            try
            {
                if (rosterData != null)
                {
                    rosterData.Gps =
                        new Model.Gps
                        {
                            Coordinate = new Coordinate { Lat = GeoLocationProvider.Latitude, Long = GeoLocationProvider.Longitude },
                            Time = DateTime.Now,
                            IsFixed = GeoLocationProvider.IsFixed
                        };
                }

                var results = await WebService.PostRosterData(ModelService.Logon, rosterData);

                if (results.All(rosterDataResult => rosterDataResult.Success))
                {
                    await this.Download(useIsBusy: false);
                }
                else
                {
                    foreach (var rosterDataResult in results)
                    {
                        foreach (var error in rosterDataResult.Errors)
                        {
                            SendAlertMessage(NavigationMessageType.Rosters, TermValue.RosterDataFailureTitle, error, NotificationType.NotSet);
                        }
                    }
                }      
            }
            catch (Exception ex)
            {
                ex.Tag();
            }
               
            // Runs after success, failure or a caught exception, clearing both indicators.
            IsRefreshing = false;
        }

        /// <summary>
        /// Returns the first confirmed roster, in ConfirmedRosters order (in-progress first, then
        /// by date), whose checkpoint codes contain the tag code ignoring case; null if none match.
        /// </summary>
        private RosterViewModel GetScannedRoster(CheckpointTag checkpointTag)
        {
            RosterViewModel returnRosterViewModel = null;
            
            foreach (var rosterViewModel in ConfirmedRosters)
            {
                if (rosterViewModel.CheckPointCodes != null)
                {
                    foreach(var checkPointCode in rosterViewModel.CheckPointCodes)
                    {
                        if (checkPointCode.ToUpper() == checkpointTag.Code.ToUpper())
                        {
                            returnRosterViewModel = rosterViewModel;
                            break;
                        }
                    }
                }

                // Leaves the outer loop once the inner loop has found a match.
                if (returnRosterViewModel != null)
                {
                    break;
                }
            }

            return returnRosterViewModel;
        }

        public string ScannedCheckpointTagCode
        {
            get
            {
                if (ScannedCheckpointTag == null)
                {
                    return string.Empty;
                }

                return ScannedCheckpointTag.Code;
            }
        }

        public string ScannedCheckpointTagName
        {
            get
            {
                if (ScannedCheckpointTag == null)
                {
                    return string.Empty;
                }

                return ScannedCheckpointTag.Name;
            }
        }

        public string ScannedCheckpointTagText
        {
            get
            {
                if (ScannedCheckpointTag == null)
                {
                    return string.Empty;
                }

                return ScannedCheckpointTag.Text;
            }
        }

        /// <summary>
        /// Prefers the tag's name and falls back to its code when the name is null or empty.
        /// </summary>
        public string ScannedCheckpointTagDisplayText
        {
            get
            {
                if (ScannedCheckpointTag != null)
                {
                    if (string.IsNullOrEmpty(ScannedCheckpointTag.Name))
                    {
                        return ScannedCheckpointTag.Code;
                    }
                    else
                    {
                        return ScannedCheckpointTag.Name;
                    }
                }

                return string.Empty;                
            }
        }

        public ICommand PerformLaunchContent => CreateCommand(ExecuteLaunchContent, () => CanExecuteLaunchContent);

        /// <summary>
        /// Enabled only for a scanned tag with content to launch.
        /// </summary>
        public bool CanExecuteLaunchContent => ScannedCheckpointTag != null 
            && ScannedCheckpointTag.UriType != CheckpointUriType.NotSet;

        /// <summary>
        /// Dispatches on the tag's content type to a call, SMS, email or URI launch; NotSet and any
        /// other type do nothing. The outer catch logs failures such as a missing tag.
        /// </summary>
        public void ExecuteLaunchContent()
        {
            try
            {
                switch (ScannedCheckpointTag.UriType)
                {
                    case CheckpointUriType.Telephone:
                        ExternalCommunicationService.Call(string.Empty, ScannedCheckpointTag.Recipient);
                        break;

                    case CheckpointUriType.Sms:
                        ExternalCommunicationService.Sms(ScannedCheckpointTag.Recipient, ScannedCheckpointTag.Body);
                        break;

                    case CheckpointUriType.Email:
                        ExternalCommunicationService.Email(ScannedCheckpointTag.Recipient, ScannedCheckpointTag.Subject, ScannedCheckpointTag.Body);
                        break;

                    // An unparsable URI string makes the Uri constructor throw, which is logged
                    // and reported with the raw string.
                    case CheckpointUriType.Uri:
                        try
                        {
                            ClientDevice.OpenUri(new Uri(ScannedCheckpointTag.Uri));
                        }
                        catch (Exception ex)
                        {
                            ex.Tag();

                            SendAlertMessage(NavigationMessageType.Rosters, TermValue.UnrecognisedContentTitle, 
                                string.Format("{0} : {1}", TermValue.UnrecognisedContentMessage, ScannedCheckpointTag.Uri), 
                                NotificationType.NotSet);
                        }
                       
                        break;
                }
            }
            catch (Exception ex)
            {
                ex.Tag();
            }
        }

        /// <summary>
        /// Uri and any other type fall to the generic launch text; with no tag the text is empty.
        /// </summary>
        public string LaunchContentCommandText
        {
            get
            {
                if (ScannedCheckpointTag != null)
                {
                    switch (ScannedCheckpointTag.UriType)
                    {
                        case CheckpointUriType.Telephone:
                            return TermValue.LaunchContentTelephoneCommandText;

                        case CheckpointUriType.Sms:
                            return TermValue.LaunchContentSmsCommandText;

                        case CheckpointUriType.Email:
                            return TermValue.LaunchContentEmailCommandText;

                        default:
                            return TermValue.LaunchContentCommandText;
                    }
                }

                return string.Empty;
            }
        }

        public string LaunchContentCommandImage => Images.CommandImage.LaunchContent;

        public ICommand PerformOnlineInfo => CreateCommand(ExecuteOnlineInfo, () => CanExecuteOnlineInfo);

        public bool CanExecuteOnlineInfo => true;

        /// <summary>
        /// Fetches off-site information for the scanned tag's code and shows it as an alert. The
        /// title falls back to the company name and the body to the checkpoint name when they are
        /// empty. Being offline, an unsuccessful response, missing info or any exception all end in
        /// the single network error alert.
        /// </summary>
        public async void ExecuteOnlineInfo()
        {
            bool success = false;

            try
            {
                if (ClientDevice.IsConnected)
                {
                    var checkpointInfoResponse = await WebService.RequestCheckpointOffSiteInfo(ModelService.Logon, ScannedCheckpointTag.Code);

                    if (checkpointInfoResponse.Success && checkpointInfoResponse.Data.Tasking.CheckPointOffSiteInfo != null)
                    {
                        CheckPointOffSiteInfo offSiteInfo = checkpointInfoResponse.Data.Tasking.CheckPointOffSiteInfo;

                        string title = offSiteInfo.OffSiteLookUpTitle;

                        if (string.IsNullOrEmpty(title))
                        {
                            title = offSiteInfo.CompanyName;
                        }

                        var body = offSiteInfo.OffSiteLookUpBody;

                        if (string.IsNullOrEmpty(body))
                        {
                            body = offSiteInfo.CheckPointName;
                        }

                        SendAlertMessage(NavigationMessageType.Rosters, title, body, NotificationType.NotSet);

                        success = true;
                    }
                }
            }
            catch (Exception ex)
            {
                ex.Tag();
            }

            if (!success)
            {
                SendAlertMessage(NavigationMessageType.Rosters, TermValue.NetworkConnectionErrorTitle, TermValue.NetworkConnectionErrorMessage, NotificationType.NotSet);
            }
        }

        public string OnlineInfoCommandText => TermValue.OnlineInfoCommandText;

        public string OnlineInfoCommandImage => Images.CommandImage.OnlineInfo;

        /// <summary>
        /// Full opacity when the command can run, half when it cannot.
        /// </summary>
        public double LaunchContentOpacity => CanExecuteLaunchContent ? 1 : 0.5;

        public double OnlineInfoOpacity => CanExecuteOnlineInfo ? 1 : 0.5;

        public RosterViewModel ScannedRoster { get; set; }

        /// <summary>
        /// True when the relevant patrol list is empty: the tasking's patrols if a tasking exists,
        /// otherwise ModelService.Patrols. A null list makes the null-propagated count compare
        /// unequal to zero, so the result is false.
        /// </summary>
        public bool OpenScanning
        {
            get
            {
                return ModelService.Tasking != null ? 
                    ModelService.Tasking?.Patrols?.Count == 0 :
                    ModelService.Patrols?.Count == 0;

            }
        }

        /// <summary>
        /// Re-raises the scan command and its state so the view re-reads them.
        /// </summary>
        private void RefreshScan()
        {
            RaisePropertyChanged(() => PerformScan);
            RaisePropertyChanged(() => CanExecuteScan);
            RaisePropertyChanged(() => ScanOpacity);
        }

        /// <summary>
        /// The barcode argument is ignored when deciding whether the command can run.
        /// </summary>
        public ICommand PerformScan => this.CreatePerformScanCommand<ScanResult>(ExecuteScan, (barcode) => CanExecuteScan);

        public bool CanExecuteScan
        {
            get
            {
                return GetCanExecuteScan();
            }
        }

        private bool GetCanExecuteScan()
        {
            return ModelService.Config.AllowRosterStateChangeViaCheckPoint;    
        }

        /// <summary>
        /// With no result passed in, starts the scanner; a null result (nothing scanned) does
        /// nothing. The barcode is logged to analytics before the empty check. A parsed tag goes
        /// straight to ProcessCheckpointTag, so this path skips the repeat-tag check and does not
        /// update LastCheckpointTag.
        /// </summary>
        public async void ExecuteScan(ScanResult scanResult)
        {
            if (scanResult == null)
            {
                scanResult = await ScannerService.Scan();          
            }

            if (scanResult != null)
            {
                AnalyticsService.TagEvent(scanResult.Barcode, true);

                if (!string.IsNullOrEmpty(scanResult.Barcode))
                {
                    var checkpointTag = PayloadService.GetCheckpointTag(scanResult.Barcode);

                    if (checkpointTag != null)
                    {
                        ProcessCheckpointTag(checkpointTag);
                    }
                    else
                    {
                        SendAlertMessage(NavigationMessageType.Rosters, TermValue.ScanCheckpointTagTitle, TermValue.ScanCheckpointTagPrompt, NotificationType.NotSet);
                    }
                }
            }
        }

        /// <summary>
        /// Called periodically; when reminders are enabled it runs the time-gated Notify and clears
        /// scheduled reminders, logging any exception without rethrowing.
        /// </summary>
        public void PerformPeriodicAction()
        {
            try
            {
                if (ConfigurationService.StartAndEndShiftReminders)
                {
                    Notify();
                    RemoveReminders();
                }
            }
            catch (Exception ex)
            {
                ex.Tag();
            }
        }

        /// <summary>
        /// Schedules one reminder for the roster. A null roster is ignored. Title, message and
        /// begin time are worked out from the plain option first, because those methods match only
        /// Due, Late or VeryLate exactly. Only then is the option widened with the start or end
        /// flag. Reminders whose begin time is not in the future are dropped.
        /// </summary>
        private void AddReminder(RosterViewModel rosterViewModel, ShiftItemReminderOption option)
        {
            if (rosterViewModel != null)
            {
                var title = GetTitle(rosterViewModel, option);

                var message = GetMessage(rosterViewModel, option);

                var beginTime = GetBeginTime(rosterViewModel, option);

                option = GetOption(rosterViewModel, option);

                if (beginTime > DateTime.Now)
                {
                    // A fresh GUID name keeps each reminder distinct.
                    var reminder = new ShiftItemReminder
                    {
                        Name = Guid.NewGuid().ToString(),
                        Title = title,
                        Message = message,
                        BeginTime = beginTime,
                        ShiftItemXmlId = rosterViewModel.XmlId,
                        PushNotificationType = PushNotificationType.ShiftItem,
                        Option = option
                    };

                    ShiftItemReminderHandler
                        .Add(reminder);

                    ModelService.Process(reminder);
                }  
            }
        }

        /// <summary>
        /// ORs in ShiftEnd for an in-progress roster and ShiftStart otherwise, tagging the reminder
        /// with the shift edge it concerns.
        /// </summary>
        private ShiftItemReminderOption GetOption(RosterViewModel rosterViewModel, ShiftItemReminderOption option)
        {
            if (rosterViewModel.Status == RosterStatus.InProgress)
            {
                return option | ShiftItemReminderOption.ShiftEnd;
            }
            else
            {
                return option | ShiftItemReminderOption.ShiftStart;
            }
        }

        /// <summary>
        /// In-progress rosters get end-of-shift messages built from the end time text; others get
        /// start messages from the start time text. Any option besides the three plain ones yields
        /// an empty string.
        /// </summary>
        private string GetMessage(RosterViewModel rosterViewModel, ShiftItemReminderOption option)
        {
            if (rosterViewModel.Status == RosterStatus.InProgress)
            {
                switch (option)
                {
                    case ShiftItemReminderOption.Due:
                        return string.Format(TermValue.ShiftEndDueReminderMessage, rosterViewModel.ToText);

                    case ShiftItemReminderOption.Late:
                        return string.Format(TermValue.ShiftEndLateReminderMessage, rosterViewModel.ToText);

                    case ShiftItemReminderOption.VeryLate:
                        return string.Format(TermValue.ShiftEndVeryLateReminderMessage, rosterViewModel.ToText);
                }
            }
            else
            {
                switch (option)
                {
                    case ShiftItemReminderOption.Due:
                        return string.Format(TermValue.ShiftStartDueReminderMessage, rosterViewModel.FromText);

                    case ShiftItemReminderOption.Late:
                        return string.Format(TermValue.ShiftStartLateReminderMessage, rosterViewModel.FromText);

                    case ShiftItemReminderOption.VeryLate:
                        return string.Format(TermValue.ShiftStartVeryLateReminderMessage, rosterViewModel.FromText);
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Same status and option split as GetMessage, returning only the title terms.
        /// </summary>
        private string GetTitle(RosterViewModel rosterViewModel, ShiftItemReminderOption option)
        {
            if (rosterViewModel.Status == RosterStatus.InProgress)
            {
                switch (option)
                {
                    case ShiftItemReminderOption.Due:
                        return TermValue.ShiftEndDueReminderTitle;
                    case ShiftItemReminderOption.Late:
                        return TermValue.ShiftEndLateReminderTitle;
                    case ShiftItemReminderOption.VeryLate:
                        return TermValue.ShiftEndVeryLateReminderTitle;
                }
            }
            else
            {
                switch (option)
                {
                    case ShiftItemReminderOption.Due:
                        return TermValue.ShiftStartDueReminderTitle;
                    case ShiftItemReminderOption.Late:
                        return TermValue.ShiftStartLateReminderTitle;
                    case ShiftItemReminderOption.VeryLate:
                        return TermValue.ShiftStartVeryLateReminderTitle;
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Works out when a reminder fires relative to the shift edge. Example: a start at 09:00
        /// with 15 pre-start minutes gives Due 08:45, Late 09:00, and VeryLate 09:00 plus the
        /// post-start minutes. Unmatched options return MinValue, which AddReminder rejects as
        /// past.
        /// </summary>
        private DateTime GetBeginTime(RosterViewModel rosterViewModel, ShiftItemReminderOption option)
        {
            if (rosterViewModel.Status == RosterStatus.InProgress)
            {
                switch (option)
                {
                    case ShiftItemReminderOption.Due:
                        return rosterViewModel.To.Subtract(TimeSpan.FromMinutes(ConfigurationService.AllowedMinsPreShiftEnd));
                    case ShiftItemReminderOption.Late:
                        return rosterViewModel.To;
                    case ShiftItemReminderOption.VeryLate:
                        return rosterViewModel.To.Add(TimeSpan.FromMinutes(ConfigurationService.AllowedMinsPostShiftEnd));
                }
            }
            else
            {
                switch (option)
                {
                    case ShiftItemReminderOption.Due:
                        return rosterViewModel.From.Subtract(TimeSpan.FromMinutes(ConfigurationService.AllowedMinsPreShiftStart));
                    case ShiftItemReminderOption.Late:
                        return rosterViewModel.From;
                    case ShiftItemReminderOption.VeryLate:
                        return rosterViewModel.From.Add(TimeSpan.FromMinutes(ConfigurationService.AllowedMinsPostShiftStart));
                }
            }

            return DateTime.MinValue;
        }

        /// <summary>
        /// Uses the first real confirmed roster to decide which kind to clear: end reminders while
        /// it is in progress, start reminders otherwise. Nothing is cleared when there is no real
        /// roster.
        /// </summary>
        public void RemoveReminders()
        {
            var roster = ConfirmedRosters.FirstOrDefault(cr => !cr.IsFake);

            if (roster != null)
            {
                if (roster.Status == RosterStatus.InProgress)
                {
                    Extensions.RemoveReminders(ShiftItemReminderOption.ShiftEnd, AggregateService);
                }
                else
                {
                    Extensions.RemoveReminders(ShiftItemReminderOption.ShiftStart, AggregateService);
                }
            }
        }

        /// <summary>
        /// Runs only when at least one periodic interval has passed since LastNotifyDateTime;
        /// MinValue lets it run at once. It checks the most severe state first. Very late vibrates,
        /// speaks and shows an alert; late vibrates and speaks; due speaks the remaining minutes.
        /// </summary>
        public void Notify()
        {
            if (DateTime.Now >= LastNotifyDateTime.Add(ViewModelLocator.GetPeriodicTimeSpan()))
            {
                var roster = ConfirmedRosters.FirstOrDefault(cr => !cr.IsFake);

                if (roster != null)
                {
                    if (roster.Status == RosterStatus.InProgress)
                    {
                        if (roster.IsEndVeryLate)
                        {
                            HapticFeedbackService.Feedback(1000);
                            TextToSpeechService.Speak(TermValue.ShiftEndVeryLateText);
                            SendErrorAlertMessage(
                                TermValue.ShiftEndVeryLateReminderTitle, 
                                string.Format(TermValue.ShiftEndVeryLateReminderMessage, roster.ToText));
                        }
                        else if (roster.IsEndLate)
                        {
                            HapticFeedbackService.Feedback(1000);
                            TextToSpeechService.Speak(TermValue.ShiftEndLateText);
                        }
                        else if (roster.IsEndDue)
                        {
                            HapticFeedbackService.Feedback(1000);
                            TextToSpeechService.Speak(string.Format(TermValue.ShiftEndDueText, roster.EndDueTotalMinutes));
                        }
                    }
                    else
                    {
                        if (roster.IsStartVeryLate)
                        {
                            HapticFeedbackService.Feedback(1000);
                            TextToSpeechService.Speak(TermValue.ShiftStartVeryLateText);
                            SendErrorAlertMessage(
                                TermValue.ShiftStartVeryLateReminderTitle,
                                string.Format(TermValue.ShiftStartVeryLateReminderMessage, roster.FromText));
                        }
                        else if (roster.IsStartLate)
                        {
                            HapticFeedbackService.Feedback(1000);
                            TextToSpeechService.Speak(TermValue.ShiftStartLateText);
                        }
                        else if (roster.IsStartDue)
                        {
                            HapticFeedbackService.Feedback(1000);
                            TextToSpeechService.Speak(string.Format(TermValue.ShiftStartDueText, roster.StartDueTotalMinutes));
                        }
                    }

                    // The roster's type image is refreshed on each pass, whether or not an alert
                    // fired.
                    roster.RaiseRosterTypeImagePropertyChanged();

                    // The timestamp moves whenever a real roster exists, even if no alert fired,
                    // so the next check waits a full interval.
                    LastNotifyDateTime = DateTime.Now;
                }
            }
        }

        public string ScanCommandText => TermValue.ScanCommandText;

        public string ScanCommandImage => CanExecuteScan ? Images.CommandImage.Scan : Images.CommandImage.ScanDisabled;

        public double ScanOpacity => CanExecuteScan ? 1 : 0.5;

        public ICommand PerformManualEntry { get; set; }

        public bool CanExecuteManualEntry { get; set; }

        public bool CanExecuteSmartForm => false;    
        
        public bool CanExecuteManuallyCompleteShift => false;

        public ICommand PerformStart => CreateCommand(ExecuteStart, () => CanExecuteStart);

        public bool CanExecuteStart => true;

        /// <summary>
        /// Starts an NFC read, logging any failure instead of letting it escape the async void
        /// handler.
        /// </summary>
        public async void ExecuteStart()
        {
            try
            {
                await NfcReader.ScanAsync();
            }
            catch (Exception ex)
            {
                ex.Tag();
            }
        }

        public string StartCommandText => TermValue.StartCommandText;

        public string StartCommandImage => Images.CommandImage.Start;

        /// <summary>
        /// Reacts only to resume messages aimed at this view model type: it checks reminders at
        /// once and clears the scheduled ones, since the app is in the foreground again.
        /// </summary>
        protected override void ProcessOnResume(MessageResponse messageResponse)
        {
            base.ProcessOnResume(messageResponse);

            if (messageResponse.AssociatedType == this.GetType())
            {
                if (ConfigurationService.StartAndEndShiftReminders)
                {
                    Notify();
                    RemoveReminders();
                }
            }
        }

        /// <summary>
        /// Same handling as resume, for start messages aimed at this type.
        /// </summary>
        protected override void ProcessOnStart(MessageResponse messageResponse)
        {
            base.ProcessOnStart(messageResponse);

            if (messageResponse.AssociatedType == this.GetType())
            {
                if (ConfigurationService.StartAndEndShiftReminders)
                {
                    Notify();
                    RemoveReminders();
                }
            }
        }

        /// <summary>
        /// Before sleeping, schedules reminders for the active roster and resets the time gate so
        /// the first Notify after waking runs immediately.
        /// </summary>
        private void ProcessOnSleep(MessageResponse messageResponse)
        {
            if (messageResponse.AssociatedType == this.GetType())
            {
                if (ConfigurationService.StartAndEndShiftReminders)
                {
                    AddReminders();
                    LastNotifyDateTime = DateTime.MinValue;
                }
            }
        }

        /// <summary>
        /// Schedules Due, Late and VeryLate reminders for the first real confirmed roster; with
        /// none, AddReminder ignores each call.
        /// </summary>
        public void AddReminders()
        {
            var roster = ConfirmedRosters.FirstOrDefault(cr => !cr.IsFake);

            AddReminder(roster, ShiftItemReminderOption.Due);
            AddReminder(roster, ShiftItemReminderOption.Late);
            AddReminder(roster, ShiftItemReminderOption.VeryLate);
        }

        /// <summary>
        /// Time of the last Notify pass that found a real roster; MinValue forces the next check.
        /// </summary>
        public DateTime LastNotifyDateTime { get; set; }

        /// <summary>
        /// Inside IsUploadingWrapper, uploads stored tasking responses when online and no upload is
        /// already running. Offline, it only updates the pending upload count. Exceptions are
        /// logged.
        /// </summary>
        public async Task Upload()
        {
            using (new IsUploadingWrapper(this))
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
                catch (Exception ex)
                {
                    ex.Tag();
                }
            }
        }

        /// <summary>
        /// True when any stored tasking response has an empty TaskXmlId.
        /// </summary>
        public bool CanUpload
        {
            get
            {
                int rogueTaskingResponseCount = TaskingResponseService.GetTaskingResponseCount(tr => tr.TaskXmlId == Guid.Empty);
                return rogueTaskingResponseCount > 0;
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
                if (_isUploading != value)
                {
                    _isUploading = value;

                    RaisePropertyChanged(() => IsUploading);
                }
            }
        }

        /// <summary>
        /// Selects which tab's refresh indicator is shown during pull-to-refresh and roster data
        /// posts.
        /// </summary>
        public RostersViewModelMode Mode { get; set; }

        /// <summary>
        /// Back closes the site identification number prompt.
        /// </summary>
        public void HandleBack()
        {
            PerformShowSiteIdentificationNumberPrompt(false);
        }

        /// <summary>
        /// On iOS, leaving the page closes the prompt the same way Back does.
        /// </summary>
        public void OnDisappearing()
        {
            if (ClientDevice.OS == OS.iOS)
            {
                HandleBack();
            }
        }
    }
}
