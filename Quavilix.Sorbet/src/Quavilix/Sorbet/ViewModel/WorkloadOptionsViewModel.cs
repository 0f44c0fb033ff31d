/*
 * Presents the list of workload options from the shared model and routes the user onward from it.
 * A scanned barcode or NFC payload becomes a checkpoint tag, which is turned into filter XML and
 * sent with an options request. The server's reply either hands control to the logon view model to
 * request tasking or smart docs, or rebuilds the list here. The list is created lazily, emptied by
 * Reset, and rebuilt on the next read of WorkloadOptions. A periodic action, together with the
 * start, resume and sleep messages, drives shift start and end reminders for the first real
 * option, using haptics, speech and scheduled reminders.
 */
using System;
using System.Linq;
using System.Windows.Input;
using Quavilix.Sorbet.Model;
using Quavilix.Sorbet.MangoModel; 
using Quavilix.Sorbet.Service;
using Quavilix.Sorbet.Service.Interfaces;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Quavilix.Sorbet.ViewModel.Interfaces.Providers;
using Quavilix.Sorbet.ViewModel.Interfaces.Handlers;
using Quavilix.Sorbet.ViewModel.Interfaces.Commanders;

namespace Quavilix.Sorbet.ViewModel
{
    public class WorkloadOptionsViewModel : ExtendedViewModelBase, 
        IViewTitleProvider,
        IResettable,
        IOpenScanningCommander,
        INfcResultHandler, 
        IRefreshable,
        IPullToRefreshCommander,
        IScanCommander,
        ILogOffCommander,
        ITagWriterCommander,
        IClearCommander,
        IHomeCommander,
        IStartCommander, 
        IUploader
    {
        private readonly IFilterXmlService _filterXmlService;
        private readonly LogonViewModel _logonViewModel;
        /// <summary>
        /// Lazily created backing list. Null means the next read of WorkloadOptions builds a new
        /// list and fills it from ModelService.
        /// </summary>
        private ObservableCollection<WorkloadOptionViewModel> _workloadOptions;
        private CheckpointTag _checkpointTag;
        private bool _isRefreshing;
        private bool _isUploading;

      

        /// <summary>
        /// Filter built from the current checkpoint tag and sent with every options request. Clear
        /// empties it, so the next request goes out unfiltered.
        /// </summary>
        public string FilterXml { get; set; } = string.Empty;

        /// <summary>
        /// The push registration handler only raises a change for IsPushRegistrationIdEmpty so
        /// bindings read it again. The OnSleep registration is what schedules reminders when the
        /// app goes to sleep.
        /// </summary>
        public WorkloadOptionsViewModel(IAggregateService aggregateService, IFilterXmlService filterXmlService, LogonViewModel logonViewModel) : base(aggregateService)
        {
            _filterXmlService = filterXmlService;
            _logonViewModel = logonViewModel;
            ClientDevice.PushRegistrationIdAssigned += (sender, args) =>
            {
                RaisePropertyChanged(() => IsPushRegistrationIdEmpty);
            };
            Messenger.Register<MessageResponse>(this, ActionMessageType.OnSleep, ProcessOnSleep);
        }

       

        public string ViewTitle
        {
            get
            {
                return TermValue.WorkloadOptionsViewTitle;
            }
        }

       

        public string WorkloadOptionsTitle
        {
            get
            {
                return TermValue.WorkloadOptionsTitle;
            }

        }

        /// <summary>
        /// Every read calls PopulateWorkloadOptions, but that method only fills an empty list.
        /// Repeated reads therefore return the same items until Reset sets the field to null.
        /// </summary>
        public ObservableCollection<WorkloadOptionViewModel> WorkloadOptions
        {
            get
            { 
                if(_workloadOptions == null)
                {
                    _workloadOptions = new ObservableCollection<WorkloadOptionViewModel>();
                }
                PopulateWorkloadOptions();
                return _workloadOptions;
            }
        }

        /// <summary>
        /// Builds the list from ModelService.WorkloadOptions, leaving out the option whose XmlId
        /// equals ConfigurationService.SelectedRosterXmlId. Nothing happens unless the list is
        /// empty on entry. On platforms other than Windows Phone and Android, an empty source
        /// leaves the list empty, so the next read tries again.
        /// </summary>
        private void PopulateWorkloadOptions()
        {
            if (_workloadOptions.Count == 0)
            {
               // Both this test and the loop apply the same roster-id filter, so the loop runs
               // only when at least one option survives it.
               if(ModelService.WorkloadOptions != null && ModelService.WorkloadOptions.Options != null &&
                  ModelService.WorkloadOptions.Options.Where(option => option.XmlId != ConfigurationService.SelectedRosterXmlId).Count() > 0)
                {
                    // Grouping on TaskingUserSelf and sorting the keys descending puts options
                    // with true first. For example, self options at 09:00 and 08:00, plus
                    // other-user options for names "Y " and "X", come out as 08:00 self, 09:00
                    // self, then X, then Y.
                    foreach (var options in ModelService.WorkloadOptions.Options.Where(option => option.XmlId != ConfigurationService.SelectedRosterXmlId).GroupBy(option => option.TaskingUserSelf).OrderByDescending(options => options.Key))
                    {
                        if (options.Key)
                        {
                           foreach(var taskingWorkloadOption in options.OrderBy(option => option.StartTime))
                           {
                                _workloadOptions.Add(CreateViewModel(taskingWorkloadOption));
                           }
                        }
                        else
                        {
                            // Names are trimmed before grouping, so "Y " and "Y" share a group.
                            // Groups are ordered by name and each group by StartTime; the
                            // empty-name and named branches add items in the same way.
                            foreach (var optionsByTaskingUserName in options.GroupBy(option => option.TaskingUserName.Trim()).OrderBy(options => options.Key))
                            {
                               if(string.IsNullOrEmpty(optionsByTaskingUserName.Key))
                               {
                                    foreach (var taskingWorkloadOption in optionsByTaskingUserName.OrderBy(option => option.StartTime))
                                    {
                                        _workloadOptions.Add(CreateViewModel(taskingWorkloadOption));
                                    }
                                }
                                else
                                {
                                    foreach (var taskingWorkloadOption in optionsByTaskingUserName.OrderBy(option => option.StartTime))
                                    {
                                        _workloadOptions.Add(CreateViewModel(taskingWorkloadOption));

                                    }
                                }
                            }
                        }
                    }
                }

               // Pads only a list that was empty on entry, up to five entries. For example, two
               // real options get three fake ones. Once padded, the count is never zero, so the
               // list is not rebuilt until Reset.
               if(ClientDevice.OS == OS.WindowsPhone || ClientDevice.OS == OS.Android)
               {
                    while (_workloadOptions.Count < 5)
                    {
                        _workloadOptions.Add(CreateFakeViewModel());
                    }
               }
            }
        }

        private WorkloadOptionViewModel CreateViewModel(TaskingWorkloadOption workloadOption)
        {
            return new WorkloadOptionViewModel(workloadOption, AggregateService, _logonViewModel, this);
        }

        /// <summary>
        /// Placeholder item flagged IsFake. The reminder methods skip it when they look for the
        /// first real option.
        /// </summary>
        private WorkloadOptionViewModel CreateFakeViewModel()
        {
            return new WorkloadOptionViewModel(new TaskingWorkloadOption
            {
                ServiceName = "Fake Service Name",
                LocationName = "Fake Location Name",
                TaskingUserName = "Fake Tasking User Name",
                StartTime = DateTime.MinValue,
                EndTime = DateTime.MaxValue,
                Nature = WorkloadOptionNatureType.Roster,
                XmlId = Guid.Empty
            }, AggregateService, _logonViewModel, this) { IsFake = true };
        }

        /// <summary>
        /// Drops the list instead of clearing it. The next WorkloadOptions read creates and fills a
        /// new one, which is why Refresh raises a change right after this.
        /// </summary>
        public void Reset()
        {
            _workloadOptions = null;
        }

        #region IOpenScanningCommander Members

        public ICommand PerformOpenScanning
        {
            get { return CreateCommand(ExecuteOpenScanning, () => CanExecuteOpenScanning); }
        }

        public bool CanExecuteOpenScanning
        {
            get { return true; }
        }

        /// <summary>
        /// Asks the logon view model for tasking with no roster id and the OpenScanning action,
        /// keeping the view busy while it waits. Exceptions are tagged and swallowed.
        /// </summary>
        public async void ExecuteOpenScanning()
        {
            try
            {
                using 
                    (
                        new IsBusyWrapper(this)
                    )
                {
                    await _logonViewModel.PerformRequestTasking(ModelService.Logon, null, ActionToPerformType.OpenScanning,false);
                }
            }
            catch (Exception ex)
            {
                ex.Tag();
            }
        }

        public string OpenScanningCommandText
        {
            get
            {
                return TermValue.OpenScanningCommandText;
            }
        }

        public string OpenScanningCommandImage
        {
            get
            {
                return Images.CommandImage.OpenScanning;
            }
        }

        #endregion

        #region INfcResultHandler Implementation
        /// <summary>
        /// Turns the NFC payload into a checkpoint tag. A valid tag is stored (raising its change
        /// notifications) and then used to request filtered options.
        /// </summary>
        public async void HandleNfcResult(NfcResult nfcResult)
        {
            try
            {
                var checkPointTag = PayloadService.GetCheckpointTag(nfcResult.Payload);
                if (checkPointTag != null)
                {
                    CheckpointTag = checkPointTag;
                    await ProcessCheckpointTag(checkPointTag);
                }
                else
                {
                    // This alert uses the TaskList navigation type, while the barcode path in
                    // ExecuteScan uses WorkloadOptions.
                    SendAlertMessage(NavigationMessageType.TaskList, TermValue.ScanCheckpointTagTitle, TermValue.ScanCheckpointTagPrompt,NotificationType.NotSet);
                }
            }
            catch (Exception ex)
            {
                ex.Tag();
            }
        }

        #endregion

        
        public CheckpointTag CheckpointTag
        {
            get
            {
                return _checkpointTag;
            }
            // FilteredListText returns a fixed term, but raising its change lets bindings that
            // depend on the tag re-evaluate.
            set
            {
                _checkpointTag = value;
                RaisePropertyChanged("CheckpointTag");
                RaisePropertyChanged(() => FilteredListText);
            }
        }

        /// <summary>
        /// An empty filter from the service stops the request, so a tag that yields no XML leaves
        /// the current list unchanged.
        /// </summary>
        private async Task ProcessCheckpointTag(CheckpointTag checkPointTag)
        {
            FilterXml = _filterXmlService.CreateFilterXml(checkPointTag);
            if(!string.IsNullOrEmpty(FilterXml))
            {
                await PerformRequestWorkloadOptions();
            }
        }

        /// <summary>
        /// Sends FilterXml to the web service and acts on the returned ActionToPerform. Exceptions
        /// are tagged, and the finally block always clears both busy and refreshing flags.
        /// </summary>
        private async Task PerformRequestWorkloadOptions()
        {
            try
            {
                // On platforms other than UWP, CanSetIsBusy is false, so only IsRefreshing shows
                // progress there.
                if (CanSetIsBusy)
                {
                    IsBusy = true;
                }
                IsRefreshing = true;
                var response = await WebService.RequestWorkloadOptions(ModelService.Logon, FilterXml);
                if (response.Success)
                {
                    // With a successful response but no data, the previous
                    // ModelService.WorkloadOptions stays in place, and its ActionToPerform drives
                    // the switch.
                    if (response.Data != null)
                    {
                        ModelService.WorkloadOptions = response.Data.Tasking.WorkloadOptions;
                    }
                    // The three tasking actions request tasking with no roster id.
                    // ProceedToRequestTasking passes the returned XmlId, and
                    // ProceedToRequestSmartDocs requests smart docs for it. WorkloadOptions and
                    // any other value rebuild this list through Refresh.
                    switch (ModelService.WorkloadOptions.ActionToPerform)
                    {
                        case ActionToPerformType.TraditionalBehaviour:
                        case ActionToPerformType.OpenScanning:
                        case ActionToPerformType.SmartFormsOnly:
                            await _logonViewModel.PerformRequestTasking(ModelService.Logon, null, ModelService.WorkloadOptions.ActionToPerform,false);
                            break;
                        case ActionToPerformType.ProceedToRequestTasking:
                            await _logonViewModel.PerformRequestTasking(ModelService.Logon, ModelService.WorkloadOptions.XmlId, ModelService.WorkloadOptions.ActionToPerform,false);
                            break;
                        case ActionToPerformType.ProceedToRequestSmartDocs:
                            await _logonViewModel.PerformRequestSmartDocs(ModelService.Logon, ModelService.WorkloadOptions.XmlId);
                           break;
                        case ActionToPerformType.WorkloadOptions:
                             Refresh();
                            break;
                        default:
                            Refresh();
                            break;
                    }

                }
                else
                {
                    // On failure, the message is handed to ProcessException with this view's
                    // navigation type, and the stored options are not touched.
                    ProcessException(response.Message, NavigationMessageType.WorkloadOptions);
                }
            }
            catch (Exception ex)
            {
                ex.Tag();
            }
            finally
            {
                IsBusy = false;
                IsRefreshing = false;
            }
        }

        /// <summary>
        /// True on UWP. Elsewhere it is the inverse of CanExecutePullToRefresh, which always
        /// returns true, so the result there is false.
        /// </summary>
        public bool CanSetIsBusy
        {
            get
            {
                if(ClientDevice.OS == OS.UWP)
                {
                    return true;
                }
                else
                {
                    return !CanExecutePullToRefresh;
                }
            }
        }

        /// <summary>
        /// Reset followed by a WorkloadOptions change makes the bound view read the getter again,
        /// which rebuilds the list from the current model. LogonName is refreshed alongside it.
        /// </summary>
        public void Refresh()
        {
            Reset();
            RaisePropertyChanged(()=>WorkloadOptions);
            RaisePropertyChanged(() => LogonName);
        }

        #region IPullToRefreshCommander Members

        /// <summary>
        /// Clears the selected roster id before requesting, so the rebuilt list is filtered against
        /// the cleared value. FilterXml is kept, so an active checkpoint filter still applies.
        /// </summary>
        public async void ExecutePullToRefresh()
        {
            ConfigurationService.SelectedRosterXmlId = Guid.Empty;
            await PerformRequestWorkloadOptions();
        }

       

        public ICommand PerformPullToRefresh
        {
            get
            {
                return CreateCommand(ExecutePullToRefresh, () => CanExecutePullToRefresh);
            }
        }

        public bool CanExecutePullToRefresh
        {
            get
            {
                return true;
            }
        }

        public string PullToRefreshCommandText
        {
            get
            {
                return TermValue.PullToRefreshCommandText;
            }
        }

        public string PullToRefreshCommandImage
        {
            get
            {
                return Images.CommandImage.PullToRefresh;
            }
        }

        #endregion

        public bool IsRefreshing
        {
            get
            {
                return _isRefreshing;
            }
            set
            {
                if(_isRefreshing != value)
                {
                    _isRefreshing = value;
                    RaisePropertyChanged(() => IsRefreshing);
                }
            }
        }

        #region IScanCommander Members

        public ICommand PerformScan
        {
            get
            {
                return   CreatePerformScanCommand<ScanResult>(ExecuteScan, (barcode) => CanExecuteScan);
            }
        }

        public bool CanExecuteScan
        {
            get 
            {
                return true;
            }
        }

        /// <summary>
        /// A null result means the command was invoked without a scan, so the scanner is run here.
        /// A null result from the scanner ends the method silently.
        /// </summary>
        public async void ExecuteScan(ScanResult scanResult)
        {
            if(scanResult == null)
            {
                scanResult = await ScannerService.Scan();
            }
            if(scanResult != null)
            {
                // The barcode is reported to analytics before the empty check, so empty reads are
                // recorded too.
                AnalyticsService.TagEvent(scanResult.Barcode);
                if(!string.IsNullOrEmpty(scanResult.Barcode))
                {
                    var checkPointTag = PayloadService.GetCheckpointTag(scanResult.Barcode);
                    if (checkPointTag != null)
                    {
                        CheckpointTag = checkPointTag;
                        await ProcessCheckpointTag(checkPointTag);
                    }
                    else
                    {
                        SendAlertMessage(NavigationMessageType.WorkloadOptions, TermValue.ScanCheckpointTagTitle, TermValue.ScanCheckpointTagPrompt,NotificationType.NotSet);
                    }
                }
            }
        }

        public string ScanCommandText
        {
            get
            {
                return TermValue.ScanCommandText;
            }
        }

        public string ScanCommandImage
        {
            get
            {
                return Images.CommandImage.Scan;
            }
        }

        #endregion

        #region ILogOffCommander Members

        public ICommand PerformLogOff
        {
            get
            {
                return CreateCommand(ExecuteLogOff, () => CanExecuteLogOff);
            }
        }

        public bool CanExecuteLogOff
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Shows a confirmation dialog. Cancel does nothing, while OK runs deregistration, cleanup
        /// and navigation to the logon view, all inside a busy wrapper.
        /// </summary>
        public void ExecuteLogOff()
        {
            SendAlertMessage(TermValue.AreYouSureTitle, TermValue.AreYouSureLogoutMessage,
                async () => 
                    {
                        using 
                            (
                                new IsBusyWrapper(this)
                            )
                        {
                            // A failed deregistration is only reported to analytics. Cleanup and
                            // navigation still run, so log off completes offline.
                            try
                            {
                                await WebService.DeleteDeviceRegistration(ModelService.Logon);
                            }
                            catch(Exception ex)
                            {
                                AnalyticsService.TagException(ex);
                            }
                            PerformLogOffCleanUp();
                            SendNavigationMessage(NavigationMessageType.Logon);
                        }
                    },
                () => 
                    { 
                    },
                TermValue.ConfirmOkText,TermValue.CancelText);
        }

        /// <summary>
        /// Clears the filter state and the list, then the shift data, the entries and active flag
        /// of EstimoteService, and the recent list entries.
        /// </summary>
        public void PerformLogOffCleanUp()
        {
            Clear();
            Reset();
            ModelService.ClearShiftDataItem();
            EstimoteService.RemoveAll();
            EstimoteService.IsActive = false;
            ModelService.ClearRecentListEntries();
            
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
                return Images.CommandImage.LogOff;
            }
        }

        #endregion

        #region ITagWriterCommander Members

        public ICommand PerformTagWriter
        {
            get
            {
                 return CreateCommand(ExecuteTagWriter, ()=> CanExecuteTagWriter);
            }
        }

      
        /// <summary>
        /// Driven by configuration. The image property below switches to the disabled icon when
        /// this is false.
        /// </summary>
        public bool CanExecuteTagWriter 
        {
            get
            {
                return ConfigurationService.AllowTagWriter;
            }
        }
        
        public void ExecuteTagWriter()
        {
            SendDelayedNavigationMessage(NavigationMessageType.TagWriter);
        }

        public string TagWriterCommandText
        {
            get
            {
                return TermValue.TagWriterCommandText;
            }
        }

        public string TagWriterCommandImage
        {
            get
            {
                if (!CanExecuteTagWriter)
                {
                    return Images.CommandImage.TagWriterDisabled;
                }
                else
                {
                    return Images.CommandImage.TagWriter;
                }
            }
        }

        #endregion

        #region FilteredListText, IClearCommander Members

        public string FilteredListText
        {
            get 
            {
                return TermValue.FilteredListText;
            }
        }
       
        public ICommand PerformClear
        {
            get
            {
                return CreateCommand(ExecuteClear, () => CanExecuteClear);
            }
        }

        public bool CanExecuteClear
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Drops the checkpoint filter and roster selection, then requests options again with an
        /// empty FilterXml.
        /// </summary>
        public async void ExecuteClear()
        {
            Clear();
            await PerformRequestWorkloadOptions();
        }

        /// <summary>
        /// Setting CheckpointTag through the property, rather than the field, raises the change
        /// notifications for the tag and the filtered text.
        /// </summary>
        private void Clear()
        {
            CheckpointTag = null;
            ConfigurationService.SelectedRosterXmlId = Guid.Empty;
            FilterXml = string.Empty;
        }

        public string ClearCommandText
        {
            get
            {
                return TermValue.ClearCommandText;
            }
        }

        public string ClearCommandImage
        {
            get
            {
                return Images.CommandImage.Clear;
            }
        }

        #endregion

      
        /// <summary>
        /// Returns an empty string unless a current logon with a non-empty name exists.
        /// </summary>
        public string LogonName
        {
            get
            {
                if(ModelService.Logon != null && ModelService.Logon.Current && !string.IsNullOrEmpty(ModelService.Logon.Name))
                {
                    return ModelService.Logon.Name;
                }
                return string.Empty;
            }
        }

        public ICommand PerformManualEntry { get; set; }
        public bool CanExecuteManualEntry { get; set; }

        #region IHomeCommander Members

        public ICommand PerformHome
        {
            get
            {
                return 
                    CreateCommand
                        (
                            ExecuteHome, 
                            () => CanExecuteHome
                        );
            }
        }

        public bool CanExecuteHome
        {
            get
            {
                return ConfigurationService.MySmartTask;
            }
        }

        /// <summary>
        /// Performs the same filter, list and service teardown as log off, but keeps the logon and
        /// model data. It then navigates home with a delayed message.
        /// </summary>
        public async void ExecuteHome()
        {
            using 
                (
                    new IsBusyWrapper(this)
                )
            {
                Clear();
                Reset();
                EstimoteService.RemoveAll();
                EstimoteService.IsActive = false;
                SendDelayedNavigationMessage(NavigationMessageType.Home);
            }
        }

        public string HomeCommandText
        {
            get
            {
                return TermValue.HomeCommandText;
            }
        }

        public string HomeCommandImage
        {
            get
            {
                return Images.CommandImage.Home;
            }
        }

        #endregion

        #region IStartCommander Members

        public ICommand PerformStart
        {
            get
            {
                return
                    CreateCommand
                        (
                            ExecuteStart,
                            () => CanExecuteStart
                        );
            }
        }

        public bool CanExecuteStart
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Starts an NFC read; any exception from the reader is tagged and swallowed.
        /// </summary>
        public async void ExecuteStart()
        {
            try
            {
                await NfcReader.ScanAsync();
            }
            catch(Exception ex)
            {
                ex.Tag();
            }
        }

        public string StartCommandText
        {
            get
            {
                return TermValue.StartCommandText;
            }
        }

        public string StartCommandImage
        {
            get
            {
                return Images.CommandImage.Start;
            }
        }

        #endregion

        /// <summary>
        /// Runs only when shift start and end reminders are enabled. It raises the in-app alert
        /// first, then removes the stored reminders for the current phase, which ProcessOnSleep
        /// adds back.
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
        /// Schedules one reminder for the given level, but only if its time is still in the future.
        /// A level that maps to DateTime.MinValue is never added.
        /// </summary>
        private void AddReminder(WorkloadOptionViewModel workloadOptionViewModel, ShiftItemReminderOption option)
        {
            string title = GetTitle(workloadOptionViewModel, option);
            string message = GetMessage(workloadOptionViewModel, option);
            DateTime beginTime = GetBeginTime(workloadOptionViewModel, option);
            // Title, message and begin time must be computed before this line. Their switches
            // match only the bare Due, Late and VeryLate values, not the value combined with the
            // start or end flag.
            option = GetOption(workloadOptionViewModel, option);
            if (beginTime > DateTime.Now)
            {
                ShiftItemReminder reminder
                           =
                               new ShiftItemReminder
                               {
                                   Name = Guid.NewGuid().ToString(),
                                   Title = title,
                                   Message = message,
                                   BeginTime = beginTime,
                                   ShiftItemXmlId = workloadOptionViewModel.XmlId,
                                   PushNotificationType = PushNotificationType.ShiftItem,
                                   Option = option
                               };
                ShiftItemReminderHandler.Add
                    (reminder);
                ModelService.Process(reminder);
            }
        }

        /// <summary>
        /// Adds ShiftEnd to the level when the shift is in progress, otherwise ShiftStart.
        /// RemoveReminders selects reminders by this same pair of flags.
        /// </summary>
        private ShiftItemReminderOption GetOption(WorkloadOptionViewModel workloadOptionViewModel, ShiftItemReminderOption option)
        {
            if (workloadOptionViewModel.Status == RosterStatus.InProgress)
            {
                return (option | ShiftItemReminderOption.ShiftEnd);
            }
            else
            {
                return (option | ShiftItemReminderOption.ShiftStart);
            }
        }

        /// <summary>
        /// Uses the end time text while in progress, otherwise the start time text. A level outside
        /// the three handled values yields an empty string.
        /// </summary>
        private string GetMessage(WorkloadOptionViewModel workloadOptionViewModel, ShiftItemReminderOption option)
        {
            if (workloadOptionViewModel.Status == RosterStatus.InProgress)
            {
                switch (option)
                {
                    case ShiftItemReminderOption.Due:
                        return string.Format(TermValue.ShiftEndDueReminderMessage, workloadOptionViewModel.EndTimeText);
                    case ShiftItemReminderOption.Late:
                        return string.Format(TermValue.ShiftEndLateReminderMessage, workloadOptionViewModel.EndTimeText);
                    case ShiftItemReminderOption.VeryLate:
                        return string.Format(TermValue.ShiftEndVeryLateReminderMessage, workloadOptionViewModel.EndTimeText);
                }
            }
            else
            {
                switch (option)
                {
                    case ShiftItemReminderOption.Due:
                        return string.Format(TermValue.ShiftStartDueReminderMessage, workloadOptionViewModel.StartTimeText);
                    case ShiftItemReminderOption.Late:
                        return string.Format(TermValue.ShiftStartLateReminderMessage, workloadOptionViewModel.StartTimeText);
                    case ShiftItemReminderOption.VeryLate:
                        return string.Format(TermValue.ShiftStartVeryLateReminderMessage, workloadOptionViewModel.StartTimeText);
                }

            }
            return string.Empty;
        }

        private string GetTitle(WorkloadOptionViewModel workloadOptionViewModel, ShiftItemReminderOption option)
        {
            if (workloadOptionViewModel.Status == RosterStatus.InProgress)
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
        /// Derives the reminder time from the phase boundary. For example, with an end time of
        /// 17:00, 15 pre-end minutes and 30 post-end minutes, Due is 16:45, Late is 17:00 and
        /// VeryLate is 17:30. Start-phase times use the start-shift settings in the same way.
        /// </summary>
        private DateTime GetBeginTime(WorkloadOptionViewModel workloadOptionViewModel, ShiftItemReminderOption option)
        {
            if (workloadOptionViewModel.Status == RosterStatus.InProgress)
            {
                switch (option)
                {
                    case ShiftItemReminderOption.Due:
                        return workloadOptionViewModel.EndTime.Subtract(TimeSpan.FromMinutes(ConfigurationService.AllowedMinsPreShiftEnd));
                    case ShiftItemReminderOption.Late:
                        return workloadOptionViewModel.EndTime;
                    case ShiftItemReminderOption.VeryLate:
                        return workloadOptionViewModel.EndTime.Add(TimeSpan.FromMinutes(ConfigurationService.AllowedMinsPostShiftEnd));
                }
            }
            else
            {
                switch (option)
                {
                    case ShiftItemReminderOption.Due:
                        return workloadOptionViewModel.StartTime.Subtract(TimeSpan.FromMinutes(ConfigurationService.AllowedMinsPreShiftStart));
                    case ShiftItemReminderOption.Late:
                        return workloadOptionViewModel.StartTime;
                    case ShiftItemReminderOption.VeryLate:
                        return workloadOptionViewModel.StartTime.Add(TimeSpan.FromMinutes(ConfigurationService.AllowedMinsPostShiftStart));
                }


            }
            // An unhandled level falls through to the minimum date, which always fails the
            // future-time check in AddReminder.
            return DateTime.MinValue;
        }

        /// <summary>
        /// Uses the first non-fake entry, which is the earliest self option when any exists because
        /// of the populate ordering. Reading WorkloadOptions here rebuilds the list if it was
        /// reset.
        /// </summary>
        public void AddReminders()
        {
            var viewModel = WorkloadOptions.FirstOrDefault(vm => vm.IsFake == false);
            if(viewModel != null)
            {
                AddReminder(viewModel, ShiftItemReminderOption.Due);
                AddReminder(viewModel, ShiftItemReminderOption.Late);
                AddReminder(viewModel, ShiftItemReminderOption.VeryLate);
            }
        }


        /// <summary>
        /// Picks the same first real entry as AddReminders and removes the reminders flagged for
        /// its current phase.
        /// </summary>
        public void RemoveReminders()
        {
            var viewModel = WorkloadOptions.FirstOrDefault(vm => vm.IsFake == false);
            if(viewModel != null)
            {
                if (viewModel.Status == RosterStatus.InProgress)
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
        /// Throttled by the periodic time span. With a five-minute span and a last run at 10:00,
        /// nothing happens before 10:05. The checks run from very late to due, so only the most
        /// severe state alerts, and only very late also shows an error dialog.
        /// </summary>
        public void Notify()
        {
            // LastNotifyDateTime is set to DateTime.MinValue on sleep, so the first check after
            // start or resume always passes.
            if (DateTime.Now >= LastNotifyDateTime.Add(ViewModelLocator.GetPeriodicTimeSpan()))
            {
                var viewModel = WorkloadOptions.FirstOrDefault(vm => vm.IsFake == false);
                if (viewModel != null)
                {
                    if (viewModel.Status == RosterStatus.InProgress)
                    {
                        if (viewModel.IsEndVeryLate)
                        {
                            HapticFeedbackService.Feedback(1000);
                            TextToSpeechService.Speak(TermValue.ShiftEndVeryLateText);
                            SendErrorAlertMessage(TermValue.ShiftEndVeryLateReminderTitle, string.Format(TermValue.ShiftEndVeryLateReminderMessage, viewModel.EndTimeText));
                        }
                        else if (viewModel.IsEndLate)
                        {
                            HapticFeedbackService.Feedback(1000);
                            TextToSpeechService.Speak(TermValue.ShiftEndLateText);
                        }
                        else if (viewModel.IsEndDue)
                        {
                            HapticFeedbackService.Feedback(1000);
                            TextToSpeechService.Speak(string.Format(TermValue.ShiftEndDueText, viewModel.EndDueTotalMinutes));
                        }
                    }
                    else
                    {
                        if (viewModel.IsStartVeryLate)
                        {
                            HapticFeedbackService.Feedback(1000);
                            TextToSpeechService.Speak(TermValue.ShiftStartVeryLateText);
                            SendErrorAlertMessage(TermValue.ShiftStartVeryLateReminderTitle, string.Format(TermValue.ShiftStartVeryLateReminderMessage, viewModel.StartTimeText));
                        }
                        else if (viewModel.IsStartLate)
                        {
                            HapticFeedbackService.Feedback(1000);
                            TextToSpeechService.Speak(TermValue.ShiftStartLateText);
                        }
                        else if (viewModel.IsStartDue)
                        {
                            HapticFeedbackService.Feedback(1000);
                            TextToSpeechService.Speak(string.Format(TermValue.ShiftStartDueText, viewModel.StartDueTotalMinutes));
                        }
                    }
                    // The time stamp is updated whenever a real entry exists, even if none of the
                    // three states matched. The image change lets the row reflect its current
                    // lateness.
                    viewModel.RaiseRosterTypeImagePropertyChanged();
                    LastNotifyDateTime = DateTime.Now;
                }
            }

        }

        /// <summary>
        /// Acts only when the message is associated with this view model's type and reminders are
        /// enabled. It then alerts in-app and removes the reminders scheduled during sleep.
        /// </summary>
        protected override void ProcessOnResume(MessageResponse messageResponse)
        {
            base.ProcessOnResume(messageResponse);
            if (messageResponse.AssociatedType == GetType() && ConfigurationService.StartAndEndShiftReminders)
            {
                Notify();
                RemoveReminders();
            }
        }

        /// <summary>
        /// Same handling as resume, so a cold start also alerts in-app and removes stored
        /// reminders.
        /// </summary>
        protected override void ProcessOnStart(MessageResponse messageResponse)
        {
            base.ProcessOnStart(messageResponse);
            if(messageResponse.AssociatedType == GetType() && ConfigurationService.StartAndEndShiftReminders)
            {
                Notify();
                RemoveReminders();
            }
        }

        /// <summary>
        /// Schedules the three reminder levels for the first real entry and resets the throttle so
        /// the next foreground check alerts at once.
        /// </summary>
        private void ProcessOnSleep(MessageResponse messageResponse)
        {
            if (messageResponse.AssociatedType == GetType() && ConfigurationService.StartAndEndShiftReminders)
            {
                AddReminders();
                LastNotifyDateTime = DateTime.MinValue;
            }
        }

        /// <summary>
        /// Time of the last in-app alert cycle, read by Notify to throttle alerts.
        /// </summary>
        public DateTime LastNotifyDateTime { get; set; }

        #region IUploader Members

        /// <summary>
        /// Uploads only when connected and no upload is already running. Offline, the pending count
        /// is reported instead. The wrapper keeps IsUploading set while this runs, and exceptions
        /// are tagged and swallowed.
        /// </summary>
        public async Task Upload()
        {
            using 
                (
                    new IsUploadingWrapper(this)
                )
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
                catch(Exception ex)
                {
                    ex.Tag();
                }
            }
        }

        /// <summary>
        /// True when the count of tasking responses with TaskXmlId equal to Guid.Empty is above
        /// zero.
        /// </summary>
        public bool CanUpload
        {
            get
            {
                return TaskingResponseService.GetTaskingResponseCount
                    (
                        (tr) => tr.TaskXmlId == Guid.Empty
                    ) > 0;
            }
        }

        /// <summary>
        /// Raises a change only when the value actually changes, as IsRefreshing does.
        /// </summary>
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

#endregion

    }
}
