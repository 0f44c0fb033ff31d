/*
 * Presents the active run sheet, keeping its job list, title, upload count and end-of-shift
 * command in step with the shared model and the device's connectivity. Downloads replace
 * ModelService.RunSheet and then call Refresh, which drops the cached job view models so the next
 * Jobs read rebuilds them from the new sheet. Tasking-response uploads start when the device
 * reconnects or when Upload is called. The pending count reaches the title through int messages
 * from the messenger. Ending the shift first asks for confirmation, then calls the web service,
 * marks the jobs and sheet completed and refreshes.
 */
namespace Quavilix.Sorbet.ViewModel
{
    using GalaSoft.MvvmLight.Messaging;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Input;
    using Quavilix.Sorbet.Model;
    using Quavilix.Sorbet.Service;
    using Quavilix.Sorbet.Service.Interfaces;
    using static Quavilix.Sorbet.ViewModel.Images;
    using Quavilix.Sorbet.ViewModel.Interfaces.Commanders;
    using Quavilix.Sorbet.ViewModel.Interfaces.Handlers;
    using Quavilix.Sorbet.ViewModel.Interfaces.Providers;
    using System.Threading.Tasks;

    public class RunSheetViewModel : ExtendedViewModelBase,
                                     IViewTitleProvider,
                                     IPullToRefreshCommander,
                                     IRefreshable,
                                     IPeriodicActionHandler,
                                     IOnAppearingHandler,
                                     IUploader,
                                     ITagWriterCommander,
                                     IPerMinuteActionHandler,
                                     IEndRunSheetCommander
    {
        /// <summary>
        /// Source of the status, employee details and shift-end id shown here; Refresh replaces it
        /// with ModelService.RunSheet.
        /// </summary>
        private RunSheet _runSheet;
        /// <summary>
        /// Cache of job view models, built lazily by the Jobs getter; null after Refresh, so the
        /// next read rebuilds it.
        /// </summary>
        private List<RunSheetJobViewModel> _jobs;
        private bool _isRefreshing;
        private bool _isUploading;

        public RunSheetViewModel(RunSheet runSheet, IAggregateService aggregateService)
            : base(aggregateService)
        {
            _runSheet = runSheet;

            // On reconnect, any stored responses that match the CanUpload filter are uploaded. A
            // disconnect leaves IsConnected false and does nothing.
            ClientDevice.NetworkStatusChanged += async (sender, args) =>
            {
                if (ClientDevice.IsConnected)
                {
                    if (TaskingResponseService.GetTaskingResponseCount(tr => tr.TaskXmlId == Guid.Empty) > 0)
                    {
                        await Upload();
                    }
                }
            };

            // Any int sent on the default messenger becomes the pending count. The constructor
            // seeds that count first, so the title shows it before the first message arrives.
            Messenger.Register<int>(this, TaskingResponseUploadHandler);
            TaskingResponseUploadCount = TaskingResponseService.GetTaskingResponseCount(tr => tr.TaskXmlId == Guid.Empty);
        }

        public string RunSheetTitle => TermValue.RunSheetTitle;

        /// <summary>
        /// Each read returns a new sorted list, but it holds the same cached view model instances
        /// until Refresh clears _jobs.
        /// </summary>
        public List<RunSheetJobViewModel> Jobs
        {
            get
            {
                if (_jobs == null)
                {
                    _jobs = new List<RunSheetJobViewModel>();
                }

                PopulateRunSheetJobs();

                // Jobs with alarm instructions come first (true sorts above false when
                // descending), then ascending sequence. For example, jobs with sequences 1 and 2
                // and an alarm job with sequence 5 come out as 5, 1, 2.
                return _jobs.OrderByDescending(vm => vm.ContainsAlarmInstruction)
                            .ThenBy(vm => vm.Sequence)
                            .ToList();
            }
        }

        private void PopulateRunSheetJobs()
        {
            // Fills the cache only while it is empty and the model has a sheet with a job list;
            // otherwise the cache stays as it is, even if empty.
            if (_jobs.Count == 0 && ModelService.RunSheet != null && ModelService.RunSheet.Jobs != null)
            {
                foreach (var job in ModelService.RunSheet.Jobs.Where(CanAdd))
                {
                    _jobs.Add(CreateViewModel(job));
                }
            }
        }

        /// <summary>
        /// Only pending, in-progress and accepted jobs are listed; a job in any other status is
        /// left off the sheet.
        /// </summary>
        private bool CanAdd(RunSheetJob runSheetJob)
        {
            return runSheetJob.Status == RunSheetJobStatus.Pending ||
                   runSheetJob.Status == RunSheetJobStatus.InProgress ||
                   runSheetJob.Status == RunSheetJobStatus.Accepted;
        }

        private RunSheetJobViewModel CreateViewModel(RunSheetJob job)
        {
            var result = new RunSheetJobViewModel(job, this, AggregateService)
                             {
                                 LocationExpanded = true
                             };

            return result;
        }

        public string EmployeeDetailText
        {
            get
            {
                // Both parts must be non-empty: "Ann" and "Guard" give "Ann - Guard", while a
                // missing job title gives an empty string rather than just the name.
                if (!string.IsNullOrEmpty(_runSheet.EmployeeName) && !string.IsNullOrEmpty(_runSheet.EmployeeJobTitle))
                {
                    return string.Format("{0} - {1}", _runSheet.EmployeeName, _runSheet.EmployeeJobTitle);
                }

                return string.Empty;
            }
        }

        public string ViewTitle
        {
            get
            {
                string viewTitle = TermValue.RunSheetViewTitle;
                // With three pending responses, the title reads "<title> : 3"; at zero the bare
                // title is returned.
                if (TaskingResponseUploadCount > 0)
                {
                    return string.Format("{0} : {1}", viewTitle, TaskingResponseUploadCount);
                }

                return viewTitle;
            }
        }

        public async void ExecutePullToRefresh()
        {
            // When offline, only an alert is shown and no download is attempted.
            if (!ClientDevice.IsConnected)
            {
                SendAlertMessage(NavigationMessageType.RunSheet_JobCentric, TermValue.RunSheetNoConnectivityTitle,
                                 TermValue.RunSheetNoConnectivityMessage, NotificationType.NotSet);
            }
            else
            {
                // IsRefreshing brackets the awaited download, and false is passed for useIsBusy.
                IsRefreshing = true;

                await Download(PushNotificationType.NotSet, false);

                IsRefreshing = false;
            }
        }

        public bool CanExecutePullToRefresh
        {
            get { return true; }
        }

        public string PullToRefreshCommandText
        {
            get { return TermValue.PullToRefreshCommandText; }
        }

        public string PullToRefreshCommandImage => CommandImage.PullToRefresh;

        public bool IsRefreshing
        {
            get { return _isRefreshing; }

            set
            {
                _isRefreshing = value;
                RaisePropertyChanged(() => IsRefreshing);
            }
        }

        public ICommand PerformPullToRefresh
        {
            get { return CreateCommand(ExecutePullToRefresh, () => CanExecutePullToRefresh); }
        }

        public override async Task<bool> Download(PushNotificationType pushNotificationType = PushNotificationType.NotSet, bool useIsBusy = true)
        {
            // Stores the options in inherited properties, then hands SpecificDownload to the base
            // Download overload.
            PushNotificationType = pushNotificationType;
            UseIsBusy = useIsBusy;

            NavigationMessageType = NavigationMessageType.RunSheet_JobCentric;

            var result = await this.Download(SpecificDownload);
            return result;
        }

        protected override async Task<bool> SpecificDownload(PushNotificationType pushNotificationType)
        {
            bool result = false;
            var downloadResult = DownloadResult.Failure;
            var navigationMessageType = NavigationMessageType.NotSet;
            object bindingContext = null;

            // NotSet (manual refresh) and RunSheetChange fetch the sheet, while VideoCallRequest
            // may navigate. Any other type leaves the result as Failure, so the method returns
            // false and sends nothing.
            switch (pushNotificationType)
            {
                case PushNotificationType.NotSet:
                case PushNotificationType.RunSheetChange:
                    var runSheet = await WebService.GetRunSheet(ModelService.Logon);
                    // Jobs in the new sheet that the comparer finds no match for in the current
                    // sheet are flagged as New. With no current sheet or job list, every job is
                    // treated as unmatched.
                    foreach (var job in runSheet.Jobs.Except(ModelService.RunSheet?.Jobs ?? Enumerable.Empty<RunSheetJob>(), new RunSheetJobEquatityComparer()))
                    {
                        job.DownloadStatus = RunSheetJobDownloadStatus.New;
                    }

                    // Local job statuses win over the server's for jobs matched by XmlId. For
                    // example, server Pending with local InProgress stays InProgress, so progress
                    // made on the device is not reset.
                    if (ModelService.RunSheet?.Jobs != null)
                    {
                        foreach (var job in runSheet.Jobs)
                        {
                            var jobWithSameXmlId = ModelService.RunSheet.Jobs.FirstOrDefault(x => x.XmlId == job.XmlId);
                            if (jobWithSameXmlId != null)
                            {
                                job.Status = jobWithSameXmlId.Status;
                            }
                        }
                    }

                    // The sheet status is carried over only when the server returns the same
                    // sheet; a different sheet keeps its downloaded status.
                    if (ModelService.RunSheet != null && ModelService.RunSheet.XmlId == runSheet.XmlId)
                    {
                        runSheet.Status = ModelService.RunSheet.Status;
                    }

                    ModelService.RunSheet = runSheet;
                    await DownloadTaskTypesForRunSheet();

                    navigationMessageType = NavigationMessageType.RunSheet_JobCentric;
                    // A run-sheet download refreshes this view and the home view but does not
                    // navigate.
                    downloadResult = DownloadResult.SuccessWithoutNavigation;
                    break;
                case PushNotificationType.VideoCallRequest:
                    // A video call request that is not processed successfully leaves the result as
                    // Failure, so the method returns false.
                    if (await ProcessVideoCallRequest())
                    {
                        navigationMessageType = NavigationMessageType.VideoCall;
                        bindingContext = new VideoCallViewModel(AggregateService);
                        downloadResult = DownloadResult.Success;
                    }

                    break;
            }

            if (downloadResult == DownloadResult.Success ||
                downloadResult == DownloadResult.SuccessWithoutNavigation)
            {
                Refresh();
                this.SendActionMessage<HomeViewModel>(ActionMessageType.Refresh);
                result = true;
            }

            // Only Success navigates. SuccessWithoutNavigation stops after the refresh messages
            // above.
            if (downloadResult == DownloadResult.Success)
            {
                SendNavigationMessage(navigationMessageType, bindingContext);
                result = true;
            }

            return result;
        }

        public void Refresh()
        {
            // Nulling the cache forces the Jobs binding raised below to rebuild view models from
            // the new model sheet.
            _runSheet = ModelService.RunSheet;
            _jobs = null;
            RaisePropertyChanged(() => Jobs);
            RaisePropertyChanged(() => ViewTitle);
            RaisePropertyChanged(() => CanExecutePullToRefresh);
            RaisePropertyChanged(() => RunSheetTitle);
            RaisePropertyChanged(() => CanExecuteEndRunSheet);
            RaisePropertyChanged(() => EmployeeDetailText);
            // The jobs were rebuilt, so the prompt's bindings move to the new job's view model.
            RaisePropertyChanged(() => PatrolSiteSafeJobViewModel);

            // Resetting to MinValue makes Notify's interval check pass on its next call.
            LastNotifyDateTime = DateTime.MinValue;

            if (ConfigurationService.StartAndEndShiftReminders)
            {
                Notify();
            }
        }

        public DateTime LastNotifyDateTime { get; set; }

        public void Notify()
        {
            // Fires once the periodic span has passed since the last stamp. The stamp moves only
            // if a non-fake job exists; with none, the check stays open for the next call.
            if (DateTimeProvider.DateTime >= LastNotifyDateTime.Add(ViewModelLocator.GetPeriodicTimeSpan()))
            {
                var runSheetCommandJob = Jobs.FirstOrDefault(cr => !cr.IsFake);
                if (runSheetCommandJob != null)
                {
                    LastNotifyDateTime = DateTimeProvider.DateTime;
                }
            }
        }

        public void PerformPeriodicAction()
        {
            // Exceptions are tagged and swallowed, so a failure here never propagates to the
            // caller of the periodic action.
            try
            {
                if (ConfigurationService.StartAndEndShiftReminders)
                {
                    Notify();
                    RemoveReminders();
                }
            }
            catch (Exception e)
            {
                e.Tag();
            }
        }

        public void RemoveReminders()
        {
        }

        public void AddReminders()
        {
        }

        /// <summary>
        /// NotSet is not accepted here, although SpecificDownload handles it for pull-to-refresh.
        /// </summary>
        public override bool CanDownload(PushNotificationType pushNotificationType)
        {
            return pushNotificationType == PushNotificationType.RunSheetChange || pushNotificationType == PushNotificationType.VideoCallRequest;
        }

        public void OnAppearing()
        {
            RaisePropertyChanged(() => OfflineModeActive);

            // The flag is cleared before scheduling, so repeated appearances queue only one
            // download per pending change. The download is requested one second later through an
            // action message.
            if (ConfigurationService.RunSheetChangePending)
            {
                ConfigurationService.RunSheetChangePending = false;
                DelayedActionService.ProcessDelayedAction(TimeSpan.FromSeconds(1), () => this.SendActionMessage<RunSheetViewModel>(ActionMessageType.Download));
            }
        }

        public async Task Upload()
        {
            using (new IsUploadingWrapper(this))
            {
                try
                {
                    // When online, an upload that is already running is not started again. When
                    // offline, only the upload count is reported.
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
                catch (Exception e)
                {
                    e.Tag();
                }
            }
        }

        public bool CanUpload => TaskingResponseService.GetTaskingResponseCount(tr => tr.TaskXmlId == Guid.Empty) > 0;

        public bool IsUploading
        {
            get { return _isUploading; }

            set
            {
                // Raises a change only when the value actually differs.
                if (_isUploading != value)
                {
                    _isUploading = value;
                    RaisePropertyChanged(() => IsUploading);
                }
            }
        }

        public ICommand PerformTagWriter => CreateCommand(ExecuteTagWriter, () => CanExecuteTagWriter);

        public bool CanExecuteTagWriter => ConfigurationService.AllowTagWriter;

        public void ExecuteTagWriter()
        {
            SendDelayedNavigationMessage(NavigationMessageType.TagWriter);
        }

        public string TagWriterCommandText => TermValue.TagWriterCommandText;

        /// <summary>
        /// Shows the disabled icon whenever the tag writer is not allowed by configuration.
        /// </summary>
        public string TagWriterCommandImage => CanExecuteTagWriter ? CommandImage.TagWriter : CommandImage.TagWriterDisabled;

        public int TaskingResponseUploadCount { get; set; }

        private void TaskingResponseUploadHandler(int taskingResponseUploadCount)
        {
            TaskingResponseUploadCount = taskingResponseUploadCount;
            RaisePropertyChanged(() => ViewTitle);
        }

        public void PerformPerMinuteAction()
        {
            try
            {
                // Forwards to the job that currently owns the site-safe prompt, and does nothing
                // when no job does.
                PatrolSiteSafeJobViewModel?.PerformPerMinuteAction();
            }
            catch (Exception e)
            {
                e.Tag();
            }
        }

        /// <summary>
        /// Reads and writes the timestamp of the current prompt job, so it refers to whichever job
        /// PatrolSiteSafeJobViewModel resolves to at that moment.
        /// </summary>
        public DateTime LastPerMinuteActionDateTime
        {
            get { return PatrolSiteSafeJobViewModel.LastPerMinuteActionDateTime; }
            set { PatrolSiteSafeJobViewModel.LastPerMinuteActionDateTime = value; }
        }

        public bool PerMinuteActionEnabled => PatrolSiteSafeJobViewModel != null && PatrolSiteSafeJobViewModel.PerMinuteActionEnabled;

        /// <summary>
        /// This is the first job in sorted order that has a positive prompt interval and an
        /// incomplete site-safe check, or null if there is none. It is recomputed on each access.
        /// </summary>
        public RunSheetJobViewModel PatrolSiteSafeJobViewModel => Jobs.FirstOrDefault(x => x.PatrolSiteSafePromptMinutes > 0 && !x.PatrolSiteSafeCompleted);

        public ICommand PerformEndRunSheet => CreateCommand(ExecuteEndRunSheet, () => CanExecuteEndRunSheet);

        /// <summary>
        /// After the sheet is completed, the end command is disabled until a sheet with a different
        /// status is loaded.
        /// </summary>
        public bool CanExecuteEndRunSheet => Status != RunSheetStatus.Completed;

        public void ExecuteEndRunSheet()
        {
            try
            {
                // Jobs lists only pending, in-progress or accepted jobs, so a non-empty list means
                // the shift is ending with work left. In that case the premature-end wording is
                // shown. Both prompts run the same end process on confirm, and cancel does
                // nothing.
                if (Jobs.Count > 0)
                {
                    SendAlertMessage(TermValue.ConfirmShiftEndPrematurelyTitle, TermValue.ConfirmShiftEndPrematurelyMessage,
                                     async () => { await ProcessEndRunSheet(); }, () =>
                                     {
                                         /* Do nothing */
                                     });
                }
                else
                {
                    SendAlertMessage(TermValue.ConfirmShiftEndTitle, TermValue.ConfirmShiftEndMessage,
                                     async () => { await ProcessEndRunSheet(); }, () =>
                                     {
                                         /* Do nothing */
                                     });
                }
            }
            catch (Exception e)
            {
                e.Tag();
            }
        }

        private async Task ProcessEndRunSheet()
        {
            try
            {
                // The shift-end item id comes from the current sheet, and the result is applied
                // only when the call reports success.
                var shiftEnd = await WebService.ShiftEnd(ModelService.Logon, ShiftEndShiftItemXmlId);
                if (shiftEnd.Success)
                {
                    // Marks the cached view models completed, then persists the sheet status
                    // through the Status setter and rebuilds the view with Refresh.
                    foreach (var job in Jobs)
                    {
                        job.Status = RunSheetJobStatus.Completed;
                    }

                    Status = RunSheetStatus.Completed;
                    Refresh();
                }
                else
                {
                    // A reply without success shows a generic error, while an exception, such as a
                    // failed network call, shows the network error instead.
                    SendAlertMessage(NavigationMessageType.RunSheet_JobCentric, TermValue.GenericErrorTitle,
                                     TermValue.UnableToEndShiftMessage, NotificationType.NotSet);
                }
            }
            catch (Exception e)
            {
                e.Tag();

                SendAlertMessage(NavigationMessageType.RunSheet_JobCentric, TermValue.NetworkConnectionErrorTitle,
                                 TermValue.NetworkConnectionErrorMessage, NotificationType.NotSet);
            }
        }

        public string EndRunSheetCommandText => TermValue.EndRunSheetCommandText;

        public string EndRunSheetCommandImage => CommandImage.EndRunSheet;

        public RunSheetStatus Status
        {
            get { return _runSheet.Status; }

            set
            {
                // Writes through to the model and persists only on a real change. The change also
                // turns off CanExecuteEndRunSheet once the value is Completed.
                if (value != _runSheet.Status)
                {
                    _runSheet.Status = value;
                    ModelService.Update(_runSheet);
                    RaisePropertyChanged("Status");
                }
            }
        }

        public Guid ShiftEndShiftItemXmlId => _runSheet.ShiftEndShiftItemXmlId;
    }
}
