/*
 * Keeps the list of SmartDocViewModels for the current roster, builds it lazily from
 * ModelService.SmartDocs, and drives the refresh, log-off, home, done and upload commands. The
 * list is cached in _smartDocs: Reset drops it and the next read of SmartDocs rebuilds it, while
 * Refresh only raises a change notice, so Reset followed by Refresh is the pattern used after data
 * changes. Done checks that each mandatory document is presented and confirmed, then serialises
 * and sends a read report. On success it marks those documents previously confirmed before leaving
 * or requesting the next tasking. Each child points back here, so on iOS a confirmation rebuilds
 * the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Quavilix.Sorbet.Model;
using Quavilix.Sorbet.Service;
using Quavilix.Sorbet.Service.Interfaces;
using System.Xml.Serialization;
using static Quavilix.Sorbet.ViewModel.Images;
using Quavilix.Sorbet.ViewModel.Interfaces.Commanders;
using Quavilix.Sorbet.ViewModel.Interfaces.Handlers;
using Quavilix.Sorbet.ViewModel.Interfaces.Providers;

namespace Quavilix.Sorbet.ViewModel
{
    public class SmartDocsViewModel : ExtendedViewModelBase, IViewTitleProvider, IRefreshable, IPullToRefreshCommander, IResettable, ILogOffCommander, IDoneCommander, IValidator, IHomeCommander, IUploader
    {
        private readonly LogonViewModel _logonViewModel;
        private List<SmartDocViewModel> _smartDocs;
        private bool _isRefreshing;
        private bool _isUploading;

        /// <summary>
        /// Called by each child's Confirmed setter. On iOS the list is discarded and rebuilt; on
        /// other platforms this does nothing.
        /// </summary>
        public void PerformPostConfirmedAction() {
            if (ClientDevice.OS == OS.iOS) {
                Reset();
                Refresh();
            }
        }

        public SmartDocsViewModel(IAggregateService aggregateService, LogonViewModel logonViewModel) : base(aggregateService) {
            _logonViewModel = logonViewModel;
            // Re-raises IsPushRegistrationIdEmpty whenever the device reports a new push
            // registration id, so bindings read it again.
            ClientDevice.PushRegistrationIdAssigned += (sender, args) => {
                RaisePropertyChanged(() => IsPushRegistrationIdEmpty);
            };
        }

        /// <summary>
        /// Stored in ConfigurationService, not in this instance, so the roster choice is shared
        /// with anything else that reads that setting.
        /// </summary>
        public Guid RosterXmlId {
            get {
                return ConfigurationService.SmartDocsRosterXmlId;
            }
            set {
                ConfigurationService.SmartDocsRosterXmlId = value;
            }
        }

        /// <summary>
        /// Every read calls PopulateSmartDocs, but that only fills an empty list. After the first
        /// build, repeated reads return the same instances until Reset clears the cache.
        /// </summary>
        public List<SmartDocViewModel> SmartDocs {
            get {
                if (_smartDocs == null) {
                    _smartDocs = new List<SmartDocViewModel>();
                }
                PopulateSmartDocs();
                return _smartDocs;
            }
        }

        /// <summary>
        /// Builds one view model per model entry, skipping any that the equality comparer matches
        /// against an entry already added. On Windows Phone the list is then padded with fake
        /// entries up to at least three; one real document gets two fakes, and four real ones get
        /// none. A list still empty after a build is built again on the next read. Exceptions are
        /// tagged and swallowed, keeping whatever was added so far.
        /// </summary>
        private void PopulateSmartDocs() {
            try {
                if (_smartDocs.Count == 0) {
                    if (ModelService.SmartDocs.Count > 0) {
                        foreach (SmartDoc smartDoc in ModelService.SmartDocs) {
                            SmartDocViewModel smartDocViewModel = CreateViewModel(smartDoc);
                            if (!_smartDocs.Contains(smartDocViewModel, new SmartDocViewModelEqualityComparer())) {
                                _smartDocs.Add(smartDocViewModel);
                            }
                        }
                    }
                    if (ClientDevice.OS == OS.WindowsPhone) {
                        while (_smartDocs.Count < 3) {
                            _smartDocs.Add(CreateFakeViewModel());
                        }
                    }
                }
            } catch (Exception ex) {
                ex.Tag("PopulateSmartDocs");
            }
        }

        /// <summary>
        /// Seeds this session's state from the model's previous flags. These assignments go through
        /// the setters, so a flag that actually changes gets a timestamp of now and is saved via
        /// ModelService.Update. A changed Confirmed flag also calls PerformPostConfirmedAction on
        /// this list.
        /// </summary>
        private SmartDocViewModel CreateViewModel(SmartDoc smartDoc) {
            SmartDocViewModel smartDocViewModel = new SmartDocViewModel(smartDoc, this, AggregateService);
            if (!smartDocViewModel.Presented) {
                smartDocViewModel.Presented = smartDoc.PreviouslyPresented;
            }
            if (!smartDocViewModel.Confirmed) {
                smartDocViewModel.Confirmed = smartDoc.PreviouslyConfirmed;
            }
            return smartDocViewModel;
        }

        /// <summary>
        /// Placeholder with an empty XmlId and a DocLink that is not a URI. IsFake makes
        /// ExecuteOpen do nothing and keeps the entry out of read reports.
        /// </summary>
        private SmartDocViewModel CreateFakeViewModel() {
            return new SmartDocViewModel(new SmartDoc() { Name = "Fake Name", Description = "Fake Description", DocLink = "Fake Doc Link", XmlId = Guid.Empty }, this, AggregateService) { IsFake = true };
        }

        /// <summary>
        /// Drops the cache only; nothing is notified until Refresh runs or SmartDocs is read again.
        /// </summary>
        public void Reset() {
            _smartDocs = null;
        }

        public string ViewTitle => TermValue.SmartDocsViewTitle;

        public string SmartDocsTitle => TermValue.SmartDocsTitle;

        public void Refresh() {
            RaisePropertyChanged(() => SmartDocs);
        }

        /// <summary>
        /// Fetches the roster's documents with a filter built from RosterXmlId; on success it
        /// replaces ModelService.SmartDocs and rebuilds the list, and a failed response goes to
        /// ProcessException. Busy is raised only when CanSetIsBusy allows, but the finally block
        /// clears both busy and refreshing whatever happened. Exceptions are tagged rather than
        /// rethrown, since callers of an async void method cannot observe them.
        /// </summary>
        public async void ExecutePullToRefresh() {
            try {
                if (CanSetIsBusy) {
                    IsBusy = true;
                }
                IsRefreshing = true;
                string rosterFilter = FilterXmlService.CreateFilterXml(RosterXmlId);
                Response response = await WebService.RequestSmartDocs(ModelService.Logon, rosterFilter);
                if (response.Success) {
                    ModelService.SmartDocs = response.Data.Tasking.SmartDocs.SmartDoc;
                    Reset();
                    Refresh();
                } else {
                    ProcessException(response.Message, NavigationMessageType.SmartDocs);
                }
            } catch (Exception ex) {
                ex.Tag("ExecutePullToRefresh");
            } finally {
                IsBusy = false;
                IsRefreshing = false;
            }
        }

        public ICommand PerformPullToRefresh => CreateCommand(ExecutePullToRefresh, () => CanExecutePullToRefresh);

        public bool CanExecutePullToRefresh => true;

        public bool IsRefreshing {
            get {
                return _isRefreshing;
            }

            set {
                if (_isRefreshing != value) {
                    _isRefreshing = value;
                    RaisePropertyChanged(() => IsRefreshing);
                }
            }
        }

        public ICommand PerformLogOff => CreateCommand(ExecuteLogOff, () => CanExecuteLogOff);

        public bool CanExecuteLogOff => true;

        /// <summary>
        /// Asks for confirmation first. On OK the server device registration is deleted; a failure
        /// there is only logged, and local clean-up and navigation to Logon still run. Cancel does
        /// nothing.
        /// </summary>
        public void ExecuteLogOff() {
            SendAlertMessage(TermValue.AreYouSureTitle, TermValue.AreYouSureLogoutMessage, async () => {
                using (new IsBusyWrapper(this)) {
                    try {
                        await WebService.DeleteDeviceRegistration(ModelService.Logon);
                    } catch (Exception e) {
                        AnalyticsService.TagException(e, "ExecuteLogOff");
                    }
                    PerformLogOffCleanUp();
                    SendNavigationMessage(NavigationMessageType.Logon);
                }
            }, () => {

            }, TermValue.ConfirmOkText, TermValue.CancelText);
        }

        /// <summary>
        /// Local clean-up only, with no server call, so it runs even when deregistration has
        /// failed.
        /// </summary>
        public void PerformLogOffCleanUp() {
            Reset();
            ModelService.ClearShiftDataItem();
            EstimoteService.RemoveAll();
            EstimoteService.IsActive = false;
            ModelService.ClearRecentListEntries();
        }

        public string LogOffCommandText => TermValue.LogOffCommandText;

        public string LogOffCommandImage => CommandImage.LogOff;

        public ICommand PerformDone => CreateCommand(ExecuteDone, () => CanExecuteDone);

        public bool CanExecuteDone => true;

        /// <summary>
        /// If any mandatory document is not both presented and confirmed, only an alert is shown.
        /// Otherwise the read report is sent; if the server rejects it, SmartDocsReadReport has
        /// already reported the error and nothing else happens. On success, confirmed documents are
        /// marked before Reset, because the marking walks the cached list that Reset discards. In
        /// Post mode the post action runs and the view closes; otherwise the next tasking for the
        /// roster is requested. Any exception, including one from the network call, shows the
        /// connection error alert.
        /// </summary>
        public async void ExecuteDone() {
            if (IsValid()) {
                using (new IsBusyWrapper(this)) {
                    try {
                        string smartDocsReadReport = CreateSmartDocsReadReports();
                        if (await SmartDocsReadReport(smartDocsReadReport)) {
                            MarkConfirmedAsPreviouslyConfirmed();
                            Reset();
                            if (EventMode == EventMode.Post) {
                                ExecuteDonePostAction?.Invoke();
                                SendNavigationMessage(NavigationMessageType.GoBack);
                            } else {
                                await PerformRequestTasking(RosterXmlId);
                            }
                        }
                    } catch (Exception ex) {
                        ex.Tag("ExecuteDone");
                        SendAlertMessage(NavigationMessageType.SmartDocs, TermValue.NetworkConnectionErrorTitle, TermValue.NetworkConnectionErrorMessage, NotificationType.NotSet);
                    }
                }
            } else {
                SendAlertMessage(NavigationMessageType.SmartDocs, InvalidSmartDocsTitle, InvalidSmartDocsMessage);
            }
        }

        /// <summary>
        /// Each change goes through the PreviouslyConfirmed setter, so every newly marked document
        /// is saved on its own. Those documents then fail CanExecuteConfirm and drop out of later
        /// read reports.
        /// </summary>
        private void MarkConfirmedAsPreviouslyConfirmed() {
            try {
                foreach (SmartDocViewModel smartDoc in SmartDocs) {
                    if (smartDoc.Confirmed) {
                        smartDoc.PreviouslyConfirmed = true;
                    }
                }
            } catch (Exception ex) {
                ex.Tag("MarkConfirmedAsPreviouslyConfirmed");
            }
        }

        public string CreateSmartDocsReadReports() {
            // Reports only real documents touched in this session and not already previously
            // confirmed: an entry must be not fake, must be presented or confirmed, and must not
            // be previously confirmed. For example, with A previously confirmed, B presented only,
            // and a fake C, the report holds B alone, with its presented time, its current
            // confirmed time and its notes. An empty selection is still serialised with the roster
            // id.
            SmartDocsReadReports smartDocsReadReports = new SmartDocsReadReports() { RosterXmlId = RosterXmlId, SmartDocReadReport = SmartDocs.Where(sd => !sd.IsFake && (sd.Presented || sd.Confirmed) && !sd.PreviouslyConfirmed).Select(sd => new SmartDocReadReport { XmlId = sd.XmlId, DatePresented = sd.PresentedDateTime, DateConfirmed = sd.ConfirmedDateTime, Notes = sd.Notes }).ToList() };
            return smartDocsReadReports.Serialize();
        }

        public string InvalidSmartDocsMessage => TermValue.InvalidSmartDocsMessage;

        public string InvalidSmartDocsTitle => TermValue.InvalidSmartDocsTitle;

        public string InvalidSmartDocsReportMessage => TermValue.InvalidSmartDocsReportMessage;

        public string InvalidSmartDocsReportTitle => TermValue.InvalidSmartDocsReportTitle;

        public string DoneCommandText => TermValue.DoneCommandText;

        public string DoneCommandImage => CommandImage.Done;

        private async Task PerformRequestTasking(Guid rosterXmlId) {
            await _logonViewModel.PerformRequestTasking(ModelService.Logon, rosterXmlId, Sorbet.MangoModel.ActionToPerformType.ProceedToRequestTasking, false);
        }

        /// <summary>
        /// Returns false after passing a failed response to ProcessException, so the caller only
        /// has to check the result.
        /// </summary>
        private async Task<bool> SmartDocsReadReport(string smartDocsReadReportXml) {
            Response response = await WebService.SmartDocsReadReport(ModelService.Logon, smartDocsReadReportXml);
            if (response.Success) {
                return true;
            } else {
                ProcessException(response.Message, NavigationMessageType.SmartDocs);
                return false;
            }
        }

        /// <summary>
        /// Documents without the Mandatory flag are ignored. With no mandatory documents All
        /// returns true, so an empty or all-optional list counts as valid. Reading SmartDocs here
        /// may build the list first.
        /// </summary>
        public bool IsValid() {
            return SmartDocs.Where(smartDoc => smartDoc.Mandatory).All(smartDoc => smartDoc.Presented && smartDoc.Confirmed);
        }

        public EventMode EventMode { get; set; }

        public string PullToRefreshCommandText => TermValue.PullToRefreshCommandText;

        public string PullToRefreshCommandImage => CommandImage.PullToRefresh;

        /// <summary>
        /// Outside UWP this returns the inverse of CanExecutePullToRefresh, which is always true.
        /// So only on UWP does a pull to refresh raise busy.
        /// </summary>
        public bool CanSetIsBusy {
            get {
                if (ClientDevice.OS == OS.UWP) {
                    return true;
                } else {
                    return !CanExecutePullToRefresh;
                }
            }
        }

        public ICommand PerformHome => CreateCommand(ExecuteHome, () => CanExecuteHome);

        /// <summary>
        /// Home is offered only when the MySmartTask setting is on.
        /// </summary>
        public bool CanExecuteHome => ConfigurationService.MySmartTask;

        /// <summary>
        /// Drops the list and sets SelectedRosterXmlId to Guid.Empty before the delayed Home
        /// navigation, so the next read of SmartDocs rebuilds from the model.
        /// </summary>
        public async void ExecuteHome() {
            using (new IsBusyWrapper(this)) {
                IsRefreshing = false;
                Reset();
                ConfigurationService.SelectedRosterXmlId = Guid.Empty;
                SendDelayedNavigationMessage(NavigationMessageType.Home);
            }
        }

        public string HomeCommandText => TermValue.HomeCommandText;

        public string HomeCommandImage => CommandImage.Home;

        public Action ExecuteDonePostAction { get; set; }

        /// <summary>
        /// Uploads pending tasking responses only when the device is connected and no upload is
        /// already running. Offline, it only refreshes the pending count. Errors are tagged and
        /// swallowed, and the uploading scope ends either way.
        /// </summary>
        public async Task Upload() {
            using (new IsUploadingWrapper(this)) {
                try {
                    if (ClientDevice.IsConnected) {
                        if (!UploadService.UploadInProgress) {
                            await UploadService.UploadTaskingResponses();
                        }
                    } else {
                        UploadService.NotifyUploadCount();
                    }
                } catch (Exception ex) {
                    ex.Tag("Upload");
                }
            }
        }

        /// <summary>
        /// Counts stored tasking responses whose TaskXmlId equals Guid.Empty. A count of one or
        /// more enables upload.
        /// </summary>
        public bool CanUpload => TaskingResponseService.GetTaskingResponseCount(tr => tr.TaskXmlId == Guid.Empty) > 0;

        public bool IsUploading {
            get {
                return _isUploading;
            }

            set {
                if (_isUploading != value) {
                    _isUploading = value;
                    RaisePropertyChanged(() => IsUploading);
                }
            }
        }
    }
}
