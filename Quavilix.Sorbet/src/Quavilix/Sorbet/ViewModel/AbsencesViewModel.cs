/*
 * Shows the absences of one fixed type as pending and completed lists, rebuilt from
 * ModelService.AbsenceWrapper on every read. Done posts a delete request for the pending absences
 * marked for deletion and then downloads again. Download passes SpecificDownload to the base
 * download flow, which reloads the wrapper or handles a video call push before refreshing bindings
 * and the home view. DownloadInProgress guards Done against re-entry. HolidayBalanceMessageHtml
 * drives a popup that Balance fills and Close clears, and Upload hands queued tasking responses to
 * UploadService.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Newtonsoft.Json;
using Quavilix.Sorbet.Model;
using Quavilix.Sorbet.Service;
using Quavilix.Sorbet.Service.Interfaces;
using static Quavilix.Sorbet.ViewModel.Images;
using Quavilix.Sorbet.ViewModel.Interfaces.Commanders;
using Quavilix.Sorbet.ViewModel.Interfaces.Handlers;
using Quavilix.Sorbet.ViewModel.Interfaces.Providers;

namespace Quavilix.Sorbet.ViewModel
{
    /// <summary>
    /// Implements the add, done, balance, close and pull-to-refresh command contracts, plus refresh
    /// and upload, so a view can bind to each through the shared interfaces.
    /// </summary>
    public class AbsencesViewModel : ExtendedViewModelBase,
    // Begin Interfaces
        IAddCommander,
        IViewTitleProvider,
        IDoneCommander,
        IRefreshable,
        IPullToRefreshCommander,
        IBalanceCommander,
        IUploader,
        ICloseCommander
    // End Interfaces
    {
        #region Private Members
        /// <summary>
        /// Fixed at construction; it filters both lists, is sent in the download request and picks
        /// the view title.
        /// </summary>
        private readonly AbsenceType _absenceType;
        private bool _isRefreshing;

        /// <summary>
        /// Backs DownloadInProgress, which is true while a Done request is being posted.
        /// </summary>
        bool _downloadInProgress;
        bool _isUploading;
        #endregion

        #region Constructor    
        public AbsencesViewModel(AbsenceType absenceType, IAggregateService aggregateService) : base(aggregateService)
        {
            _absenceType = absenceType;
        }
        #endregion

        #region Properties ****************************************************************************

        public string PendingAbsencesTitle => TermValue.PendingAbsencesTitle;
        public string CompletedAbsencesTitle => TermValue.CompletedAbsencesTitle;

        public List<AbsenceViewModel> PendingAbsences
        {
            get {
                // The query runs again on each get and creates new AbsenceViewModel instances, so
                // nothing is cached; Refresh raises change notifications so bindings read it
                // again.
                var list = (from absence in ModelService.AbsenceWrapper.Absences
                    where absence.MatchesAbsenceType(_absenceType)
                    where absence.IsPending()
                    select CreateViewModel(absence));
                return list.ToList();
            }
        }

        private AbsenceViewModel CreateViewModel(Absence absence)
        {
            return new AbsenceViewModel(absence, AggregateService);
        }

        public List<AbsenceViewModel> CompletedAbsences
        {
            get
            {
                // Same type filter as PendingAbsences but keeps completed absences; an absence
                // that is neither pending nor completed appears in neither list.
                var list = (from absence in ModelService.AbsenceWrapper.Absences
                    where absence.MatchesAbsenceType(_absenceType)
                    where absence.IsCompleted()
                    select CreateViewModel(absence));

                return list.ToList();
            }
        }

        #endregion

        #region AddCommander ****************************************************

        public ICommand PerformAdd => CreateCommand(ExecuteAdd, () => CanExecuteAdd);

        public bool CanExecuteAdd => true;
        
        /// <summary>
        /// The new absence starts and ends today as all-day and takes this list's type; it is only
        /// passed to the navigation target and is not added to the wrapper here.
        /// </summary>
        public void ExecuteAdd()
        {
            var absence = new Absence
            {
                From = DateTime.Now,
                FromPartDayOption = AbsencePartDayInfo.AllDay,
                To = DateTime.Now,
                ToPartDayOption = AbsencePartDayInfo.AllDay,
                AbsenceType = _absenceType
            };
            SendNavigationMessage(NavigationMessageType.Absence, new AbsenceViewModel(absence, AggregateService));
        }

        public string AddCommandText => TermValue.AddCommandText;
        public string AddCommandImage => CommandImage.Add;

        #endregion

        #region ViewTitleProvider ***********************************************
        public string ViewTitle
        {
            get
            {
                // Only the holiday type has a title; every other type gets an empty string.
                if (_absenceType == AbsenceType.Holiday)
                    return TermValue.MyHolidaysViewTitle;
                return string.Empty;
            }
        }
        #endregion

        #region DoneCommander ***************************************************
        public ICommand PerformDone => CreateCommand(ExecuteDone, () => CanExecuteDone);

        public bool CanExecuteDone 
        {
            get
            {
                // Disabled while a request is running, and otherwise needs at least one pending
                // entry whose CanExecuteToggleState is true.
                if (DownloadInProgress) return false;
                // only permit when one or more pending absence can be cancelled;
                return PendingAbsences.Count(vm => vm.CanExecuteToggleState) > 0;
            }
        }

        /// <summary>
        /// Declared async void, so the outer catch tags any exception from the download step rather
        /// than letting it escape.
        /// </summary>
        public async void ExecuteDone()
        {
            try
            {
                using (new IsBusyWrapper(this))
                {
                    try
                    {
                        // Returning here leaves the whole method: the finally clears the flag and
                        // the Download below is skipped.
                        if (!ClientDevice.IsConnected)
                        {
                            SendAlertMessage(NavigationMessageType.Absences, TermValue.AbsencesNoConnectivityTitle,
                                TermValue.AbsencesNoConnectivityMessage, NotificationType.NotSet);
                            return;
                        }

                        // Guards against a second Done starting while the first post is still
                        // awaited.
                        if (!DownloadInProgress)
                        {
                            DownloadInProgress = true; // prevent re-trigger
                            await ProcessAbsenceChange();
                        }
                    }
                    catch (JsonSerializationException jsonSerializationException)
                    {
                        // Serialization failures get a generic error alert. Any other exception
                        // shows its own message under the no-connectivity title.
                        jsonSerializationException.Tag();
                        SendAlertMessage(NavigationMessageType.Absences, TermValue.AbsencesErrorTitle,
                                TermValue.AbsencesErrorMessage, NotificationType.NotSet);
                    }
                    catch (Exception exception)
                    {
                        exception.Tag();
                        SendAlertMessage(NavigationMessageType.Absences, TermValue.AbsencesNoConnectivityTitle, exception.Message, NotificationType.NotSet);
                    }
                    finally
                    {
                        // Runs on success, on a caught error and on the early return, so Done can
                        // be enabled again.
                        DownloadInProgress = false; // allow re-trigger
                    }
                }
                // Runs after the busy wrapper is disposed, whether the post succeeded or an error
                // was caught, so the lists are reloaded from the server.
                await Download();
            }
            catch (Exception exception)
            {
                exception.Tag();
            }


        }

        private async Task ProcessAbsenceChange()
        {
            // Sends every pending absence marked for deletion in one request.
            var absenceChange = new AbsenceChange
            {
                Absences = GetAbsences(AbsenceChangeType.Delete),
                AbsenceChangeType = AbsenceChangeType.Delete
            };

            var absenceChangeResults = await WebService.PostAbsenceChange(ModelService.Logon, absenceChange);
            // Shows one success alert only if every result succeeded; All is also true when no
            // results come back. Otherwise it shows one alert per error across all results. For
            // example, with three results where the second has two errors, two alerts appear.
            if (absenceChangeResults.All(absenceChangeResult => absenceChangeResult.Success))
                SendAlertMessage(NavigationMessageType.Absence, TermValue.AbsenceChangeSuccessTitle,
                    TermValue.AbsenceChangeSuccessMessage, NotificationType.NotSet);
            else
            {
                foreach (var absenceChangeResult in absenceChangeResults)
                {
                    foreach (var error in absenceChangeResult.Errors)
                    {
                        SendAlertMessage(NavigationMessageType.Absence, TermValue.AbsenceChangeFailureTitle,
                            error, NotificationType.NotSet);
                    }
                }

            }
        }

        /// <summary>
        /// Only pending absences are searched: those are the ones the list lets the user mark for
        /// cancelling.
        /// </summary>
        private List<Absence> GetAbsences(AbsenceChangeType absenceChangeType)
        {
            // Picks entries from a fresh PendingAbsences read whose AbsenceChangeType equals the
            // argument and returns their underlying Absence models.
            var absences = (from vm in PendingAbsences
                where vm.AbsenceChangeType == absenceChangeType
                select vm.Absence).ToList();

            return absences;
        }

        public string DoneCommandText => TermValue.DoneCommandText;

        /// <summary>
        /// Shows the disabled image whenever CanExecuteDone is false, so the image follows the same
        /// rules as the command.
        /// </summary>
        public string DoneCommandImage => CanExecuteDone ? CommandImage.Done : CommandImage.DoneDisabled;

        #endregion

        #region Handlers

        public async override Task<bool> Download(PushNotificationType pushNotificationType = PushNotificationType.NotSet,
            bool useIsBusy = true)
        {
            // Stores the push type and busy option in base properties before the base flow runs.
            PushNotificationType = pushNotificationType;
            UseIsBusy = useIsBusy;

            NavigationMessageType = NavigationMessageType.Absences;

            // The base flow calls SpecificDownload, which does the work for this list.
            return await this.Download(SpecificDownload);
        }

        protected async override Task<bool> SpecificDownload(PushNotificationType pushNotificationType)
        {
            var result             = false;
            var downloadResult     = DownloadResult.Failure;
            var navigationMessageType = NavigationMessageType.NotSet;
            object bindingContext  = null;

            // Plain reloads, approvals and rejections replace the whole wrapper with the server's
            // absences for this type. A video call push navigates only when
            // ProcessVideoCallRequest returns true. Any other type leaves downloadResult as
            // Failure, so the method returns false without refreshing.
            switch (pushNotificationType)
            {
                case PushNotificationType.NotSet:
                case PushNotificationType.AbsenceApproval:
                case PushNotificationType.AbsenceRejection:
                    ModelService.AbsenceWrapper = await WebService.GetAbsences(ModelService.Logon, new AbsenceOption{ AbsenceType = _absenceType });
                    navigationMessageType = NavigationMessageType.Absences;
                    downloadResult = DownloadResult.SuccessWithoutNavigation;
                    break;

                case PushNotificationType.VideoCallRequest:
                    // Notifying of a new session ;
                    if (await ProcessVideoCallRequest())
                    {
                        navigationMessageType = NavigationMessageType.VideoCall;
                        bindingContext = new VideoCallViewModel(AggregateService);
                        downloadResult = DownloadResult.Success;
                    }
                    break;

                default:
                    break;
            }

            // Both success kinds refresh this view and tell HomeViewModel to refresh. For example,
            // AbsenceRejection refreshes without navigating and returns true.
            if (downloadResult == DownloadResult.Success || downloadResult == DownloadResult.SuccessWithoutNavigation)
            {
                Refresh();
                this.SendActionMessage<HomeViewModel>(ActionMessageType.Refresh);
                result = true;
            }

            // Only Success navigates, using the target and binding context chosen in the switch.
            if (downloadResult == DownloadResult.Success)
            {
                SendNavigationMessage(navigationMessageType, bindingContext);
                result = true;
            }

            return result;
        }
        
        #endregion

        #region Refreshable *************************************************
        public void Refresh()
        {
            // Each notification makes the view re-read the matching getter. Because the lists and
            // commands are rebuilt on each read, this is how new wrapper data and command states
            // reach the screen.
            RaisePropertyChanged(() => PendingAbsences);
            RaisePropertyChanged(() => CompletedAbsences);
            RaisePropertyChanged(() => PendingAbsencesTitle);
            RaisePropertyChanged(() => CompletedAbsencesTitle);
            RaisePropertyChanged(() => ViewTitle);
            RaisePropertyChanged(() => CanExecutePullToRefresh);
            RaisePropertyChanged(() => CanExecuteDone);
            RaisePropertyChanged(() => CanExecuteAdd);
            // PerformBalance creates a new command on each read, so raising it makes the view pick
            // up the current CanExecuteBalance.
            RaisePropertyChanged(() => PerformBalance);
            RaisePropertyChanged(() => CanExecuteBalance);
        }
        #endregion

        #region PullToRefreshCommander ***************************************************

        public bool CanExecutePullToRefresh => true;

        public async void ExecutePullToRefresh()
        {
            IsRefreshing = true;
            // Passes false for useIsBusy because IsRefreshing already shows progress for a pull.
            await Download(PushNotificationType.NotSet, false);
            IsRefreshing = false;
        }

        public bool IsRefreshing
        {
            get { return _isRefreshing; }
            set
            {
                _isRefreshing = value;
                // Raises on every assignment, even when the value is unchanged.
                RaisePropertyChanged(() => IsRefreshing);
            }

        }

        public ICommand PerformPullToRefresh => CreateCommand(ExecutePullToRefresh, () => CanExecutePullToRefresh);

        #endregion
        #region Busy
        public override bool DownloadInProgress
        {
            get { return _downloadInProgress; }
            set
            {
                _downloadInProgress = value; RaisePropertyChanged("DownloadInProgress");
                // PerformDone is rebuilt on read, so raising it makes the view re-check
                // CanExecuteDone when the flag changes.
                RaisePropertyChanged(() => PerformDone); // and allow re-trigger
            }
        }
        #endregion

        #region Implementing Service

        public override bool CanDownload(PushNotificationType pushNotificationType)
        {
            // Accepts only approval, rejection and video call pushes; NotSet returns false,
            // although SpecificDownload handles NotSet for direct calls.
            return pushNotificationType == PushNotificationType.AbsenceApproval
                   || pushNotificationType == PushNotificationType.AbsenceRejection
                   || pushNotificationType == PushNotificationType.VideoCallRequest;
        }

        #endregion

        #region IBalanceCommander ***************************************************
        public ICommand PerformBalance => CreateCommand(ExecuteBalance, () => CanExecuteBalance);

        public bool CanExecuteBalance
        {
            // False when either the wrapper or its summary is null, which also keeps
            // ExecuteBalance from running without a summary.
            get { return ModelService.AbsenceWrapper?.AbsenceSummary != null; }
        }

        public void ExecuteBalance()
        {
            // should already contain an absence summary ;
            var absenceSummary = ModelService.AbsenceWrapper.AbsenceSummary;

            if (absenceSummary != null)
            {
                // Without HTML, the plain-text balance goes out as an alert and the popup stays
                // closed.
                if (string.IsNullOrEmpty(absenceSummary.HolidayBalanceMessageHtml))
                {
                    SendAlertMessage(NavigationMessageType.Absences, TermValue.AbsenceBalanceTitle,
                        absenceSummary.HolidayBalanceMessage, NotificationType.NotSet);
                    return;
                }

                // Setting a non-empty value makes PopupShown true, which opens the popup.
                HolidayBalanceMessageHtml = absenceSummary.HolidayBalanceMessageHtml;
            }
        }

        public string BalanceCommandText => TermValue.BalanceCommandText;

        public string BalanceCommandImage => CanExecuteBalance ? CommandImage.Balance : CommandImage.Balance;
        #endregion

        #region Last Pushnotification
        public PushNotificationType LastPushNotificationType { get; set; }
        #endregion
        #region Can Upload Implementation ******************************************* 
        public async Task Upload()
        {
            // The wrapper marks the view as uploading for the length of this block.
            using (new IsUploadingWrapper(this))
            {
                try
                {
                    if (ClientDevice.IsConnected)
                    {
                        // When connected, it starts an upload only if none is running. When
                        // offline, it only refreshes the pending upload count.
                        if (!UploadService.UploadInProgress) await UploadService.UploadTaskingResponses();
                    }
                    else UploadService.NotifyUploadCount();
                }
                catch (Exception exception)
                {
                    // Exceptions are tagged and kept here, so callers of Upload never see them.
                    exception.Tag();
                }
            }
        }

        public bool CanUpload
        {
            // True when TaskingResponseService counts at least one response matching the
            // predicate.
            get { return TaskingResponseService.GetTaskingResponseCount(r => r.TaskXmlId == Guid.Empty ) > 0;  }
        }

        public bool IsUploading
        {
            get { return _isUploading; }
            set
            {
                // Raises only on a real change, so repeated assignments of the same value notify
                // nothing.
                if (_isUploading != value)
                {
                    _isUploading = value;
                    RaisePropertyChanged(() => IsUploading);
                }
            } 
        }
        #endregion
        #region real Balance Wrapper
        /// <summary>
        /// The popup is open exactly when HolidayBalanceMessageHtml is non-empty.
        /// </summary>
        public bool PopupShown => !string.IsNullOrEmpty(HolidayBalanceMessageHtml);

        private string _holidayBalanceMessageHtml;
        public string HolidayBalanceMessageHtml
        {
            get {
                return _holidayBalanceMessageHtml;
            }
            set
            {
                if (_holidayBalanceMessageHtml != value)
                {
                    _holidayBalanceMessageHtml = value;
                    // PopupShown is derived, so it must be raised along with the HTML for the
                    // popup to open or close.
                    RaisePropertyChanged("HolidayBalanceMessageHtml");
                    RaisePropertyChanged(() => PopupShown);
                }
            }
        }
        #endregion
        #region CloseCommander ******************************************************

        public ICommand PerformClose => CreateCommand(ExecuteClose, () => CanExecuteClose);

        public bool CanExecuteClose => true;

        public void ExecuteClose()
        {
            // Clearing the HTML makes PopupShown false, which closes the popup that ExecuteBalance
            // opened.
            HolidayBalanceMessageHtml = string.Empty;
        }

        public string CloseCommandText => TermValue.CloseCommandText;

        public string CloseCommandImage => CommandImage.Close;
        #endregion
    }
}
