/*
 * Drives the shift task list screen. It builds the visible rows for patrol checkpoints, check
 * calls and the shift end from the tasking data held by ModelService. It turns NFC reads, barcodes
 * and beacon sightings into checkpoint completions, and it runs the commands on the toolbar and
 * the scan popup. Tasking reaches ModelService through ProcessPostLogon and ProcessTasking, and
 * the ShiftItems getter builds view models from it into the cached _shiftItems list; Reset nulls
 * that cache so the next read rebuilds it. A scan is matched to a child row of the checked patrol
 * and checked by ProcessScannedShiftItem. It is then recorded as a tasking response, queued for
 * upload and held in ScannedCheckpointTag, which keeps the popup open until ExecuteClose clears
 * it. Messenger registrations, periodic actions and sleep or resume messages produce spoken
 * check-call and shift-end alerts and scheduled reminders, while shift end, log off and secondary
 * logon finish with web calls and navigation messages.
 */
using Mango.Domain.Xml;
using Quavilix.Sorbet.Estimotes;
using Quavilix.Sorbet.Model;
using Quavilix.Sorbet.MangoModel;
using Quavilix.Sorbet.Service;
using Quavilix.Sorbet.Service.Interfaces;
using Quavilix.Sorbet.ViewModel.Interfaces;
using Quavilix.Sorbet.ViewModel.Interfaces.Commanders;
using Quavilix.Sorbet.ViewModel.Interfaces.Handlers;
using Quavilix.Sorbet.ViewModel.Interfaces.Providers;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using Task = System.Threading.Tasks.Task;
using System.Windows.Input;
using ServiceExtensions = Quavilix.Sorbet.Service.Extensions;
using SorbetExtensions = Quavilix.Sorbet.Extensions;

namespace Quavilix.Sorbet.ViewModel
{
    public class TaskListViewModel : ExtendedViewModelBase,
                                     IScanCommander,
                                     ISmartFormsCommander,
                                     ILogOffCommander,
                                     IRefreshable,
                                     IUploader,
                                     IResettable,
                                     INfcResultHandler,
                                     ICloseCommander,
                                     ILaunchContentCommander,
                                     IOnlineInfoCommander,
                                     IPeriodicActionHandler,
                                     ITagWriterCommander,
                                     IViewTitleProvider,
                                     ICheckedShiftItemXmlIdProvider,
                                     ILogonPromptCommander,
                                     IShiftDataCommander,
                                     ILogonCommander,
                                     IValidator,
                                     IOnAppearingHandler,
                                     IShiftItemsProvider,
                                     IDOLCommander,
                                     ISmartDocsCommander,
                                     IWorkloadOptionsCommander,
                                     IToolbarRefresher,
                                     ISmartFormCommander,
                                     IPullToRefreshCommander,
                                     IManuallyCompleteShiftCommander,
                                     IHomeCommander,
                                     IDownloader,
                                     IStartCommander,
                                     IWriteTagCommander,
                                     IScannedShiftItemProvider
    {
        #region Initialisation

        // Shared logon view model. Tasking, configuration and workload option requests made after
        // a shift end, a pull to refresh or a workload option change are passed to it rather than
        // issued from here.
        private readonly LogonViewModel _logonViewModel;

        // Backing field for ScannedCheckpointTag. PopupShown is true while it is non-null, so the
        // scan popup stays on screen until it is set back to null.
        private CheckpointTag _scannedCheckpointTag;
        // Backing field for IsShiftEndInProgress. While true, PopupShown is true and
        // TaskingResponseUploadHandler stops refreshing the title.
        private bool _isShiftEndInProgress;
        private string _accountKey;
        private string _username;
        private string _password;
        private bool _downloadInProgress;
        // Cache of every row view model, including hidden and completed ones. Null means stale,
        // and the ShiftItems getter rebuilds it on its next read. GetCurrentShiftItem and
        // AcceptsPin read this field directly, so they find nothing after a Reset until ShiftItems
        // has been read again.
        private List<ShiftItemBaseViewModel> _shiftItems;
        // Backing field for the check call whose PIN state last changed, set from the
        // AcceptsPinChanged handler attached in GetNextCheckCallShiftItem.
        private ShiftItemBaseViewModel _currentCheckCallShiftItem;
        private bool _isUploading;
        private bool _isRefreshing;
        // Backing field for the write tag button label. It may be empty, in which case the
        // WriteTagCommandText getter substitutes the default label.
        private string _writeTagCommandText;
        // True from a successful ExecuteWriteTag until ExecuteClose. While it is set,
        // HandleNfcResult treats the next NFC result as the outcome of a tag write rather than as
        // a tag read.
        private bool _readyToWriteTag;

        // Subscribes to messenger messages and device and beacon events that keep the list, the
        // upload counter and the title current. It also seeds TaskingResponseUploadCount from the
        // responses already waiting.
        public TaskListViewModel(IAggregateService aggregateService,
                                 LogonViewModel logonViewModel) : base(aggregateService)
        {
            _logonViewModel = logonViewModel;

            // Post-logon and sleep messages carry an AssociatedType. Their handlers act only when
            // it names this class, because other view models receive the same action types.
            Messenger.Register<string>(this, "SAVINGPROGRESS", ProcessSavingProgress);
            Messenger.Register<MessageResponse>(this, ActionMessageType.PostLogon, ProcessPostLogon);
            Messenger.Register<MessageResponse>(this, ActionMessageType.OnSleep, ProcessOnSleep);

            // When the device reconnects, an upload starts if any tasking responses are waiting.
            // Waiting responses are those whose TaskXmlId is Guid.Empty, the same test CanUpload
            // and the seeded counter use. Upload catches its own exceptions, so this async handler
            // does not surface them.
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

            // The int message carries the current count of queued responses, which ViewTitle
            // appends to the title.
            Messenger.Register<int>(this, TaskingResponseUploadHandler);
            // The push registration id is assigned asynchronously, so the view is told to re-read
            // IsPushRegistrationIdEmpty when it arrives.
            ClientDevice.PushRegistrationIdAssigned += (sender, args) =>
            {
                RaisePropertyChanged(() => IsPushRegistrationIdEmpty);
            };

            // Starting value for the title counter, shown before the first count message arrives.
            // Example: two responses queued offline before the app restarted gives a count of 2.
            TaskingResponseUploadCount = TaskingResponseService.GetTaskingResponseCount(tr => tr.TaskXmlId == Guid.Empty);
            // Beacon sightings arrive as EstimoteDevice messages and are handled like tag scans in
            // ProcessEstimoteDevice.
            Messenger.Register<EstimoteDevice>(this, MessageToken.Process, ProcessEstimoteDevice);

            // EstimotePermissionDenied is re-read whenever the beacon service reports a status
            // change.
            EstimoteService.StatusChanged += () =>
            {
                RaisePropertyChanged(() => EstimotePermissionDenied);
            };
        }

        // SAVINGPROGRESS messages carry the text shown while downloaded tasking is being stored.
        private void ProcessSavingProgress(string savingText)
        {
            SavingText = savingText;
        }

        // View lifecycle hook. Because it is async void, an exception from EstimoteService.Start
        // is not passed back to the view that called it.
        public async void OnAppearing()
        {
            RaisePropertyChanged(() => OfflineModeActive);
            // The beacon service is restarted first, and then the checked patrol, if any, enables
            // its own beacons on it.
            await EstimoteService.Start();

            var checkedShiftItem = CheckedShiftItem;
            checkedShiftItem?.EnableEstimoteService();

            // A pending task list change causes one download, sent as an action message one second
            // later. The flag is cleared before scheduling, so appearing again within that second
            // does not queue a second download.
            if (ConfigurationService.TaskListChangePending)
            {
                ConfigurationService.TaskListChangePending = false;
                DelayedActionService.ProcessDelayedAction(TimeSpan.FromSeconds(1), () => SendActionMessage<TaskListViewModel>(ActionMessageType.Download));
            }
        }

        // A beacon is handled like a tag scan. The tag is built from the matched item, and a
        // planned scan has the PlannedScan type; an open scan matches no item, so its tag carries
        // the beacon's UUID as its code.
        private void ProcessEstimoteDevice(EstimoteDevice estimoteDevice)
        {
            try
            {
                // The beacon UUID is parsed as a Guid inside GetScannedShiftItem. A UUID that does
                // not parse throws and is only logged by the catch below.
                var scannedShiftItem = GetScannedShiftItem(estimoteDevice);
                var scannedShiftItemResult = ProcessScannedShiftItem(scannedShiftItem);

                switch (scannedShiftItemResult)
                {
                    case ScannedShiftItemResult.Success:
                        // A Failure result gets no haptic feedback, because
                        // ProcessScannedShiftItem has already shown whatever alert applied.
                        HapticFeedbackService.Feedback(500);
                        ScannedCheckpointTag = new CheckpointTag
                        {
                            Code = scannedShiftItem.CheckpointCode,
                            Name = scannedShiftItem.CheckpointName,
                            CreatedDateTime = DateTime.Now,
                            CheckpointTagType = CheckpointTagType.PlannedScan,
                        };
                        break;
                    // An open scan has no matched row, so the beacon's UUID stands in as the
                    // checkpoint code.
                    case ScannedShiftItemResult.OpenScanning:
                        HapticFeedbackService.Feedback(500);
                        ProcessOpenCheckpointScan(new CheckpointTag
                                                      {
                                                          Code = estimoteDevice.Uuid,
                                                          CreatedDateTime = DateTime.Now
                                                      });
                        break;
                }
            }
            catch (Exception e)
            {
                SorbetExtensions.Tag(e, "ProcessEstimoteDevice", null);
            }
        }


        // Runs once tasking has been fetched after a logon. It stores the shift items and then
        // makes sure every unplanned task type referenced by the first UnplannedTaskTypeLists
        // entry is held locally, downloading any that are missing. IsSaving stays true from
        // ProcessPreSave to ProcessPostSave, which disables smart forms, smart docs, log off,
        // workload options, home and shift end for the whole period.
        private async void ProcessPostLogon(MessageResponse messageResponse)
        {
            try
            {
                // Only the view model type named in the message handles it.
                if (GetType() == messageResponse.AssociatedType)
                {
                    SavingText = TermValue.CreatingWorkflowText;
                    // Sets IsSaving and refreshes the command states before the slow work starts,
                    // so the view greys out the blocked commands at once.
                    ProcessPreSave();

                    await ProcessTasking();

                    if (ModelService.Tasking != null)
                    {
                        // A null Reference list means there are no unplanned task types, and the
                        // else branch then resets the model. Only the first list in
                        // UnplannedTaskTypeLists is ever read.
                        if (ModelService.Tasking.UnplannedTaskTypeLists[0].Reference != null)
                        {
                            // Outside UWP, task types saved under a different application version
                            // are passed to RemoveObsoleteTaskTypes before the missing references
                            // are worked out below.
                            if (ClientDevice.OS != OS.UWP)
                            {
                                var tts = ModelService.TaskTypes.Where(tt => tt.ApplicationVersion != ClientDevice.ApplicationVersion).ToList();
                                await ModelService.RemoveObsoleteTaskTypes(tts);
                            }

                            // Keeps the references whose XmlId matches no stored task type.
                            // Example: references A, B and C with only B stored gives [A, C], and
                            // only those two are requested.
                            var references = ModelService.Tasking.UnplannedTaskTypeLists[0].Reference.Where(xmlidreference => !ModelService.TaskTypes.Any(tasktype => tasktype.XmlId == xmlidreference.XmlId)).ToList();
                            if (references.Count > 0)
                            {
                                // The request body is a Tasking object carrying only the missing
                                // references, serialised to XML.
                                var tasking = new Tasking { References = new XmlIdReferenceList { Reference = references } };

                                try
                                {
                                    var webService = WebService;
                                    var response = await webService.RequestTaskTypes(ModelService.Logon, tasking.ToXml<Tasking>());
                                    // On success, the response's task types, or null when the
                                    // response has no data, are passed to ProcessSave. A null
                                    // TaskTypes makes ProcessSave reset the model instead of
                                    // storing anything.
                                    if (response.Success || tasking.References.Reference.Count == 0)
                                    {
                                        TaskTypes = null;
                                        if (response.Data != null)
                                        {
                                            TaskTypes = response.Data.Tasking.TaskTypes;
                                        }
                                        await ProcessSave();
                                    }
                                }
                                catch (Exception e)
                                {
                                    // A failed task type request is logged, and the logon carries
                                    // on without those task types.
                                    SorbetExtensions.Tag(e, "ProcessPostLogon", null);
                                }
                            }
                            else
                            {
                                // Nothing is missing, so the stored task types are only pruned
                                // against the current reference list.
                                await ModelService.RemoveObsoleteTaskTypes(ModelService.Tasking.UnplannedTaskTypeLists[0].Reference);
                            }
                        }
                        else
                        {
                            await ModelService.ResetAsync();
                        }
                    }

                    // Reached whether or not Tasking was null, so IsSaving is cleared and the list
                    // is refreshed unless an exception skipped here.
                    ProcessPostSave();
                    // With secondary logons enabled, the user is told after the first logon that
                    // others can log on to the same device.
                    if (AllowSecondaryLogon)
                    {
                        SendAlertMessage(NavigationMessageType.TaskList, TermValue.AllowSecondaryLogonTitle, TermValue.AllowSecondaryLogonMessage);
                    }
                }
            }
            catch (Exception e)
            {
                SorbetExtensions.Tag(e, "ProcessPostLogon", null);
            }
        }

        // On resume and on start, due items are announced at once through Notify, and the
        // reminders scheduled at sleep are cancelled.
        protected override void ProcessOnResume(MessageResponse messageResponse)
        {
            base.ProcessOnResume(messageResponse);
            if (messageResponse.AssociatedType == GetType())
            {
                Notify();
                RemoveReminders();
            }
        }

        protected override void ProcessOnStart(MessageResponse messageResponse)
        {
            base.ProcessOnStart(messageResponse);
            if (messageResponse.AssociatedType == GetType())
            {
                Notify();
                RemoveReminders();
            }
        }

        // When the app sleeps, due, late and very late reminders are scheduled for the current
        // check call and the current shift end. LastNotifyDateTime is set to MinValue so the first
        // Notify after waking is not held back by the throttle period.
        private void ProcessOnSleep(MessageResponse messageResponse)
        {
            if (messageResponse.AssociatedType == GetType())
            {
                AddReminders();
                LastNotifyDateTime = DateTime.MinValue;
            }
        }

        // Stores the latest upload queue count. The title is not refreshed while the shift end
        // popup is shown.
        private void TaskingResponseUploadHandler(int taskingResponseUploadCount)
        {
            TaskingResponseUploadCount = taskingResponseUploadCount;
            if (!IsShiftEndInProgress)
            {
                RaisePropertyChanged(() => ViewTitle);
            }
        }

        // Count of responses still waiting for upload, appended to ViewTitle when above zero.
        public int TaskingResponseUploadCount { get; set; }

        #endregion

        #region Download/Save related

        // Stamps each downloaded task type with the running application version, marks it exported
        // now, stores the set, and then prunes task types that are no longer referenced. The
        // stamped version is what ProcessPostLogon compares on a later logon. A null TaskTypes
        // resets the model instead.
        private async Task ProcessSave()
        {
            if (TaskTypes != null)
            {
                foreach (var taskType in TaskTypes)
                {
                    taskType.ApplicationVersion = ClientDevice.ApplicationVersion;
                    taskType.Exported = true;
                    taskType.LastExportDateTime = DateTime.Now;
                }

                await ModelService.SetTaskTypes(TaskTypes);
                // Pruning runs after storing, so newly downloaded types that are still referenced
                // survive it.
                await ModelService.RemoveObsoleteTaskTypes(ModelService.Tasking.UnplannedTaskTypeLists[0].Reference);
            }
            else
            {
                await ModelService.ResetAsync();
            }
        }

        // Marks the save as started and refreshes every command state, so commands that check
        // IsSaving disable themselves.
        private void ProcessPreSave()
        {
            IsSaving = true;
            RefreshWithAction();
        }

        // Clears IsSaving, refreshes the commands, and may start an NFC read session.
        private void ProcessPostSave()
        {
            IsSaving = false;
            RefreshWithAction();
            StartNfcScanning();
        }

        // Starts an NFC read session through PerformStart, which awaits NfcReader.ScanAsync. This
        // happens only on iOS devices that have NFC, and only when the visible list has no shift
        // end row, which ViewTitle also treats as open scanning.
        private void StartNfcScanning()
        {
            if (ShiftItems.Any(vm => vm.IsShiftEndShiftItem) == false)
            {
                if (ClientDevice.OS == OS.iOS && NfcProvider.HasNfc)
                {
                    PerformStart.Execute(null);
                }
            }
        }

        // Copies the downloaded Tasking into ModelService only when the roster has changed or a
        // download is running. A repeated post-logon for the same roster therefore keeps the local
        // completion state of its shift items.
        private async Task ProcessTasking()
        {
            // Example: LastRosterXmlId R1 and CurrentRosterXmlId R2 copy the data and then record
            // R2, so the next call with R2 and no download skips the copy.
            if (ConfigurationService.LastRosterXmlId != ConfigurationService.CurrentRosterXmlId || DownloadInProgress)
            {
                await ModelService.SetShiftItems(ModelService.Tasking.ShiftItems.Select(shiftItem => ModelService.CreateShiftItemBase(shiftItem)).ToList());

                ModelService.Patrols = ModelService.Tasking.Patrols;
                ModelService.Checkpoints = ModelService.Tasking.CheckPoints;
                ModelService.Customers = ModelService.Tasking.Customers;
                ModelService.SkippedReasons = ModelService.Tasking.SkippedReasons;
                ModelService.Roster = ModelService.Tasking.Roster;
                ConfigurationService.LastRosterXmlId = ConfigurationService.CurrentRosterXmlId;

                // The list is rebuilt from the new data on the next read, and raising ShiftItems
                // makes the view read it.
                Reset();
                RaisePropertyChanged(() => ShiftItems);
            }
        }

        #endregion

        #region ISmartFormCommander

        // Each opacity property shows its command at half opacity when it cannot run and full
        // opacity otherwise. RefreshWithAction, RefreshScan and the ScannedCheckpointTag setter
        // raise them.
        public double SmartFormsOpacity
        {
            get
            {
                if (!CanExecuteSmartForms)
                {
                    return 0.5;
                }

                return 1.0;
            }
        }

        public double LogOffOpacity
        {
            get
            {
                if (!CanExecuteLogOff)
                {
                    return 0.5;
                }

                return 1.0;
            }
        }

        public double ScanOpacity
        {
            get
            {
                if (!CanExecuteScan)
                {
                    return 0.5;
                }

                return 1.0;
            }
        }

        public double LaunchContentOpacity
        {
            get
            {
                if (!CanExecuteLaunchContent)
                {
                    return 0.5;
                }

                return 1.0;
            }
        }

        public double OnlineInfoOpacity
        {
            get
            {
                if (!CanExecuteOnlineInfo)
                {
                    return 0.5;
                }

                return 1.0;
            }
        }

        public double SmartFormOpacity
        {
            get
            {
                if (!CanExecuteSmartForm)
                {
                    return 0.5;
                }

                return 1.0;
            }
        }

        #endregion

        #region IScanCommander

        // The command's can-execute test reads CanExecuteScan. RefreshScan raises the command,
        // CanExecuteScan and ScanOpacity together so the view re-reads all three.
        public ICommand PerformScan => CreatePerformScanCommand<ScanResult>(ExecuteScan, barcode => CanExecuteScan);

        // Worked out fresh on each read from the checked row, the popup tag and the configuration.
        public bool CanExecuteScan => GetCanExecuteScan();

        // When patrols have checkpoints, a scan needs a checked row that
        // AtLeastOneShiftItemChecked accepts. With ForceTagInfoToBeRead on, a scan is also refused
        // while the popup shows tag text. Without checkpoints, only that forced-read rule applies.
        private bool GetCanExecuteScan()
        {
            bool canExecute;
            // Example: ForceTagInfoToBeRead on and a popup tag whose Text is non-empty gives false
            // until ExecuteClose clears the tag. The same tag with empty Text gives true.
            if (GetCountOfCheckpoints() > 0)
            {
                canExecute = AtLeastOneShiftItemChecked && (ScannedCheckpointTag == null || String.IsNullOrEmpty(ScannedCheckpointTagText) || !ConfigurationService.ForceTagInfoToBeRead);
            }
            else
            {
                canExecute = !ConfigurationService.ForceTagInfoToBeRead || (ScannedCheckpointTag == null || String.IsNullOrEmpty(ScannedCheckpointTagText));
            }
            // In either mode, a scanned row whose mandatory task type is not yet completed blocks
            // further scans.
            if (canExecute && ScannedShiftItem != null && ScannedShiftItem.TaskTypeMandatory == true && ScannedShiftItem.TaskTypeCompleted == false)
            {
                canExecute = false;
            }
            return canExecute;
        }

        // Receives a result from a scan made elsewhere, or null to start one through
        // ScannerService. A null result from the scanner does nothing.
        public async void ExecuteScan(ScanResult scanResult)
        {
            // A null argument means no scan has been made yet, so the scanner is opened here.
            if (scanResult == null)
            {
                scanResult = await ScannerService.Scan();
            }

            if (scanResult != null)
            {
                AnalyticsService.TagEvent(nameof(ExecuteScan), true);
                // An empty barcode is ignored without an alert. A barcode that decodes to no
                // checkpoint tag shows the scan prompt.
                if (!string.IsNullOrEmpty(scanResult.Barcode))
                {
                    var checkpointTag = PayloadService.GetCheckpointTag(scanResult.Barcode);
                    if (checkpointTag != null)
                    {
                        // Barcode tags go straight to ProcessCheckpointTag and skip the repeat
                        // check in HandleCheckpointNfcResult, so the same barcode can be processed
                        // twice in a row.
                        ProcessCheckpointTag(checkpointTag);
                    }
                    else
                    {
                        SendAlertMessage(NavigationMessageType.TaskList, TermValue.ScanCheckpointTagTitle, TermValue.ScanCheckpointTagPrompt);
                    }
                }
            }
        }

        public string ScanCommandText => TermValue.ScanCommandText;

        #endregion

        #region ISmartFormsCommander

        public ICommand PerformSmartForms => CreateCommand(ExecuteSmartForms, () => CanExecuteSmartForms);

        public bool CanExecuteSmartForms => GetCanExecuteSmartForms();

        // Smart forms need at least one visible task type, no save in progress, and
        // MySmartTaskCheckCalls turned off.
        private bool GetCanExecuteSmartForms()
        {
            return !IsSaving && ModelService.VisibleTaskTypes != null && ModelService.VisibleTaskTypes.Count > 0 && !ConfigurationService.MySmartTaskCheckCalls;
        }

        private bool OnlyOneCustomerDownloaded => ModelService.Customers != null && ModelService.Customers.Count == 1;

        // True when no visible row other than the shift end remains, for example after every
        // checkpoint and check call has been completed.
        private bool AllCheckpointsCompleted => ShiftItems.Count(model => !model.IsShiftEndShiftItem) == 0;

        // With exactly one visible task type and an UploaderThreshold of zero or less, a task type
        // that is not a template opens directly, and back returns to the task list. A single
        // template type, or any other count or threshold, goes to the smart forms list instead.
        public void ExecuteSmartForms()
        {
            // The smart forms view model is put in Post mode before any navigation, whichever
            // route is taken below.
            ViewModelLocator.Current.SmartFormsViewModel.EventMode = EventMode.Post;

            // Example: one visible non-template task type and an UploaderThreshold of 0 opens it
            // directly. With an UploaderThreshold of 5 the list is reset and shown instead.
            if (ModelService.VisibleTaskTypes.Count == 1 && ConfigurationService.UploaderThreshold <= 0)
            {
                var visibleTaskType = ModelService.VisibleTaskTypes.FirstOrDefault();
                if (visibleTaskType != null)
                {
                    if (visibleTaskType.Origin != OriginType.Template)
                    {
                        var taskTypeViewModel = visibleTaskType.CreateViewModel(AggregateService, this);
                        taskTypeViewModel?.NavigateToTaskType();
                        taskTypeViewModel.ExecuteBackNavigationMessageType = NavigationMessageType.TaskList;

                        return;
                    }

                    // The single template case refreshes the list without resetting it first.
                    SendActionMessage<SmartFormsViewModel>(ActionMessageType.Refresh);
                    SendNavigationMessage(NavigationMessageType.SmartForms);
                }
            }
            else
            {
                // The general case resets the list before refreshing it and navigating.
                SendActionMessage<SmartFormsViewModel>(ActionMessageType.Reset);
                SendActionMessage<SmartFormsViewModel>(ActionMessageType.Refresh);
                SendNavigationMessage(NavigationMessageType.SmartForms);
            }
        }

        // A non-empty FeatureIncidents setting replaces the default label.
        public string SmartFormsCommandText
        {
            get
            {
                if (!String.IsNullOrEmpty(ConfigurationService.FeatureIncidents))
                {
                    return ConfigurationService.FeatureIncidents;
                }

                return TermValue.SmartFormsCommandText;
            }
        }

        #endregion

        #region View Title

        public string TasksTitle => TermValue.TasksTitle;

        #endregion

        #region ILogOffCommander

        public ICommand PerformLogOff => CreateCommand(ExecuteLogOff, () => CanExecuteLogOff);

        public bool CanExecuteLogOff => !IsSaving;

        // Asks for confirmation before logging off. The warning says the shift has not been ended,
        // except in open scanning, where no patrols exist and the plain log off message is used.
        public void ExecuteLogOff()
        {
            var title = TermValue.AreYouSureTitle;
            var message = TermValue.AreYouSureLogoutWithoutEndShiftMessage;

            if (OpenScanning)
            {
                title = TermValue.AreYouSureTitle;
                message = TermValue.AreYouSureLogoutMessage;
            }

            // The confirm action runs with IsBusy set. The cancel action does nothing.
            SendAlertMessage(title, message, async () =>
            {
                using (new IsBusyWrapper(this))
                {
                    // A failed device registration delete is logged, and log off still goes ahead.
                    try
                    {
                        await WebService.DeleteDeviceRegistration(ModelService.Logon);
                    }
                    catch (Exception e)
                    {
                        AnalyticsService.TagException(e, "ExecuteLogOff");
                    }

                    // Local state is cleared before navigating, so the logon screen starts with
                    // none of this shift's data.
                    PerformLogOffCleanUp();
                    SendNavigationMessage(NavigationMessageType.Logon);
                }
            }, () => { }, TermValue.ConfirmOkText, TermValue.CancelText);
        }

        // Clears everything tied to the current shift: the popup, the cached list, the current
        // shift data item, beacon monitoring, the checked row, the selected roster, lookups and
        // recent list entries.
        public void PerformLogOffCleanUp()
        {
            ScannedCheckpointTag = null;
            IsRefreshing = false;
            Reset();
            ModelService.ClearShiftDataItem();
            EstimoteService.RemoveAll();
            EstimoteService.IsActive = false;
            CheckedShiftItemXmlId = Guid.Empty;
            ConfigurationService.SelectedRosterXmlId = Guid.Empty;
            LookupService.Reset();
            ModelService.ClearRecentListEntries();
        }

        public string LogOffCommandText => TermValue.LogOffCommandText;

        public string LogOffCommandImage => Images.CommandImage.LogOff;

        #endregion

        #region Callbacks

        // Computed by NextShiftItemService from this view model on each read. Null means no
        // planned row is next, which ProcessScannedShiftItem treats as open scanning when a tag
        // matches no row.
        public ShiftItemBaseViewModel NextShiftItem => NextShiftItemService.GetNextShiftItem(this);

        // Returns a new filtered and sorted list on each read, so changes must be made to the
        // cached view models, not to the returned list. Hidden, completed and tag-written rows are
        // left out. Bools sort false before true, so rows that are neither checkpoints nor the
        // shift end come first, checkpoint rows follow, and the shift end row is last. Within each
        // group the build order is kept.
        public List<ShiftItemBaseViewModel> ShiftItems
        {
            get
            {
                // Lazy initialisation
                if (_shiftItems == null)
                {
                    // The cache is filled with checkpoint rows first, then the shift end, and last
                    // a check call if none is visible yet.
                    _shiftItems = new List<ShiftItemBaseViewModel>();
                    AddCheckpointShiftItems();
                    AddShiftEndShiftItem();
                    // The stored checked id may name a parent row or one of its children. In both
                    // cases the top-level parent is checked and expanded and its beacons are
                    // enabled, so the checked state survives a rebuild.
                    if (CheckedShiftItemXmlId != Guid.Empty)
                    {
                        // break2 carries a match found in the inner child loop out of the outer
                        // loop.
                        var break2 = false;
                        foreach (var shiftItemBaseViewModel in _shiftItems)
                        {
                            if (shiftItemBaseViewModel.IsChild == false)
                            {
                                if (shiftItemBaseViewModel.ShiftItem.XmlId == CheckedShiftItemXmlId)
                                {
                                    shiftItemBaseViewModel.IsChecked = true;
                                    shiftItemBaseViewModel.IsExpanded = true;
                                    shiftItemBaseViewModel.EnableEstimoteService();
                                    break;
                                }
                                // Each parent's children include a copy of the parent's own shift
                                // item, so a child match can share the parent's XmlId.
                                foreach (var childShiftItemBaseViewModel in shiftItemBaseViewModel.Children)
                                {
                                    if (childShiftItemBaseViewModel.ShiftItem.XmlId == CheckedShiftItemXmlId)
                                    {
                                        shiftItemBaseViewModel.IsChecked = true;
                                        shiftItemBaseViewModel.IsExpanded = true;
                                        break2 = true;
                                        shiftItemBaseViewModel.EnableEstimoteService();
                                        break;
                                    }
                                }
                                if (break2)
                                {
                                    break;
                                }
                            }
                        }
                    }

                    // A check call is added only when no visible check call is already present.
                    // AddNextCheckCallShiftItem also schedules a Notify.
                    var checkCallShiftItemViewModel = _shiftItems.Where(CanShowShiftItem).FirstOrDefault(vm => vm.IsCheckCallShiftItem);
                    if (checkCallShiftItemViewModel == null)
                    {
                        AddNextCheckCallShiftItem();
                    }
                }

                // Example: rows [checkpoint A, shift end, check call] come out as [check call,
                // checkpoint A, shift end].
                return _shiftItems.Where(CanShowShiftItem).OrderBy(vm => vm.IsShiftEndShiftItem).ThenBy(vm => vm.IsCheckpointShiftItem).ThenBy(vm => vm.IsCheckCallShiftItem).ToList();
            }
        }

        // A row is shown only while it is visible, not completed, and its tag has not been
        // written.
        private bool CanShowShiftItem(ShiftItemBaseViewModel shiftItem)
        {
            return shiftItem.IsVisible && !shiftItem.IsCompleted && !shiftItem.IsTagWritten;
        }

        // Counts the patrol shift items whose checkpoint is a top-level checkpoint, meaning its
        // ParentType is NotSet. Example: two patrols with 3 and 2 such items gives 5. An exception
        // is logged, and the count reached so far is returned.
        private int GetCountOfCheckpoints()
        {
            var countOfCheckpoints = 0;
            try
            {
                if (ModelService.Patrols != null)
                {
                    foreach (var patrol in ModelService.Patrols)
                    {
                        foreach (var shiftItem in ModelService.ShiftItems.Where(shiftItem => shiftItem.PatrolXmlId == patrol.XmlId).ToList())
                        {
                            // Shift items whose checkpoint is missing or has a parent are not
                            // counted.
                            var checkPointForShiftItem = ModelService.Checkpoints.FirstOrDefault(checkPoint => checkPoint.XmlId == shiftItem.CheckpointXmlId && checkPoint.ParentType == CheckpointParentType.NotSet);
                            if (checkPointForShiftItem != null)
                            {
                                countOfCheckpoints++;
                            }
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                SorbetExtensions.Tag(exception, "GetCountOfCheckpoints", null);
            }

            return countOfCheckpoints;
        }

        // Groups patrol shift items into parent and child rows by PatrolIdentifier. The first item
        // of each run with a new identifier becomes a parent row and also gets a child copy of
        // itself, so its own checkpoint can be scanned like the rest. Later items in the run
        // become children of that parent. Example: identifiers 7, 7, 8 give parent P7 with
        // children [copy of item 1, item 2] and parent P8 with child [copy of item 3].
        private void AddCheckpointShiftItems()
        {
            if (ModelService.Patrols != null)
            {
                var children = new List<ShiftItemBaseViewModel>();
                // Zero means no item has been seen yet, so the first item always starts a parent.
                var currentPatrolIdentifier = 0;
                var newParent = false;
                ShiftItemBaseViewModel parent = null;

                foreach (var patrol in ModelService.Patrols)
                {
                    foreach (var shiftItem in ModelService.ShiftItems.Where(shiftItem => shiftItem.PatrolXmlId == patrol.XmlId).ToList())
                    {
                        {
                            // A change of PatrolIdentifier between consecutive items starts a new
                            // parent, even inside the same patrol.
                            if (currentPatrolIdentifier == 0)
                            {
                                newParent = true;
                            }
                            else if (currentPatrolIdentifier != shiftItem.PatrolIdentifier)
                            {
                                newParent = true;
                            }

                            currentPatrolIdentifier = shiftItem.PatrolIdentifier;
                            // The customer is looked up only when a top-level checkpoint was
                            // found, and stays null otherwise.
                            var checkPointForShiftItem = ModelService.Checkpoints.FirstOrDefault(checkPoint => checkPoint.XmlId == shiftItem.CheckpointXmlId && checkPoint.ParentType == CheckpointParentType.NotSet);
                            Customer customerForCheckpoint = null;
                            if (checkPointForShiftItem != null)
                            {
                                customerForCheckpoint = ModelService.Customers.FirstOrDefault(customer => customer.CustomerCode == checkPointForShiftItem.CustomerCode);
                            }

                            var shiftItemViewModel = new ShiftItemBaseViewModel(patrol, shiftItem, checkPointForShiftItem, customerForCheckpoint, AggregateService, this);
                            // The parent row and its child copy are built from the same shift
                            // item, checkpoint and customer.
                            if (newParent)
                            {
                                parent = shiftItemViewModel;
                                newParent = false;
                                // Create a child for completion
                                var parentChild = new ShiftItemBaseViewModel(patrol, shiftItem, checkPointForShiftItem, customerForCheckpoint, AggregateService, this);
                                parentChild.IsChild = true;
                                parentChild.Parent = parent;
                                parent.Children.Add(parentChild);
                                children.Add(shiftItemViewModel);
                                children.Add(parentChild);
                            }
                            else
                            {
                                // Later items in the run become children of the current parent and
                                // are added both to its Children and to the flat list.
                                shiftItemViewModel.IsChild = true;
                                shiftItemViewModel.Parent = parent;
                                if (parent != null)
                                {
                                    parent.Children.Add(shiftItemViewModel);
                                    children.Add(shiftItemViewModel);
                                }
                            }
                        }
                    }
                }
                // Parents and children all go into the flat cache ordered by CallSequence. The
                // tree is kept through the Parent and Children links.
                _shiftItems.AddRange(children.OrderBy(model => model.CallSequence));
            }
        }

        // Adds a row for the first ShiftEnd item in the model, if there is one.
        private void AddShiftEndShiftItem()
        {
            if (ModelService.ShiftItems != null)
            {
                // Only the first ShiftEnd item is used, so any later ones have no row.
                var shiftItemEndModel = ModelService.ShiftItems.FirstOrDefault(shiftItem => shiftItem.CallType == CallType.ShiftEnd);
                if (shiftItemEndModel != null)
                {
                    var shiftEndShiftItemViewModel = new ShiftItemBaseViewModel(shiftItemEndModel, AggregateService, this);
                    _shiftItems.Add(shiftEndShiftItemViewModel);
                }
            }
        }

        // Adds the next completable check call to the cache. A Notify is scheduled two seconds
        // later, and scheduled reminders are cancelled.
        private void AddNextCheckCallShiftItem()
        {
            var nextCheckCallModel = GetNextCheckCallShiftItem();
            if (nextCheckCallModel != null)
            {
                _shiftItems.Add(nextCheckCallModel);
                // The delayed call lets the rebuild finish before the new check call is announced.
                DelayedActionService.ProcessDelayedAction(TimeSpan.FromSeconds(2), Notify);
                RemoveReminders();
            }
        }

        // Announces due, late or very late check calls and the shift end by vibration and speech.
        // Calls are throttled by ViewModelLocator.GetPeriodicTimeSpan measured from
        // LastNotifyDateTime.
        public void Notify()
        {
            // Example: a period of 5 minutes and a last notify at 10:00 means a call at 10:03 does
            // nothing and a call at 10:05 runs. Sleep and Refresh set LastNotifyDateTime to
            // MinValue, so the next call always runs.
            if (DateTime.Now >= LastNotifyDateTime.Add(ViewModelLocator.GetPeriodicTimeSpan()))
            {
                // With no check call in the cache, the next incomplete one is looked up,
                // announced, and the list is rebuilt so the new row appears.
                var currentCheckCallShiftItem = GetCurrentShiftItem(CallType.CheckCall);
                if (currentCheckCallShiftItem == null)
                {
                    var nextCheckCallShiftItem = GetNextCheckCallShiftItem();
                    if (nextCheckCallShiftItem != null)
                    {
                        NotifyCheckCall(nextCheckCallShiftItem);
                        Reset();
                        RaisePropertyChanged(() => ShiftItems);
                    }
                }
                else
                {
                    NotifyCheckCall(currentCheckCallShiftItem);
                }

                // The shift end is checked on every unthrottled call, but NotifyShiftEnd acts only
                // when StartAndEndShiftReminders is on.
                NotifyShiftEnd(GetCurrentShiftItem(CallType.ShiftEnd));
                // Recorded after notifying, so the throttle period counts from this call.
                LastNotifyDateTime = DateTime.Now;
            }
        }

        // Tests very late, then late, then due, so only the strongest state is announced. The
        // row's background colour is refreshed in every case, even when none of the three applies.
        private void NotifyCheckCall(ShiftItemBaseViewModel shiftItemBaseViewModel)
        {
            if (shiftItemBaseViewModel != null)
            {
                // Very late also shows an error alert two seconds after the speech, naming the
                // expected call time.
                if (shiftItemBaseViewModel.IsVeryLate)
                {
                    HapticFeedbackService.Feedback(1000);
                    TextToSpeechService.Speak(TermValue.CheckCallVeryLateText);
                    // The alert is delayed so it does not arrive at the same moment as the spoken
                    // text.
                    DelayedActionService.ProcessDelayedAction(TimeSpan.FromSeconds(2), () => SendErrorAlertMessage(TermValue.CheckCallVeryLateReminderTitle, String.Format(TermValue.CheckCallVeryLateReminderMessage, shiftItemBaseViewModel.CallTimeExpectedText)));
                }
                else if (shiftItemBaseViewModel.IsLate)
                {
                    HapticFeedbackService.Feedback(1000);
                    TextToSpeechService.Speak(TermValue.CheckCallLateText);
                }
                else if (shiftItemBaseViewModel.IsDue)
                {
                    HapticFeedbackService.Feedback(1000);
                    TextToSpeechService.Speak(String.Format(TermValue.CheckCallDueText, shiftItemBaseViewModel.DueTotalMinutes));
                }
                // Raised outside the branches, so the colour also updates when a row has just left
                // the due window.
                shiftItemBaseViewModel.RaiseBackgroundColourPropertyChanged();
            }
        }

        // Same ladder as NotifyCheckCall with shift end wording. Nothing happens unless
        // StartAndEndShiftReminders is on.
        private void NotifyShiftEnd(ShiftItemBaseViewModel shiftItemBaseViewModel)
        {
            // A null row, meaning no current shift end is cached, is skipped.
            if (ConfigurationService.StartAndEndShiftReminders && shiftItemBaseViewModel != null)
            {
                if (shiftItemBaseViewModel.IsVeryLate)
                {
                    HapticFeedbackService.Feedback(1000);
                    TextToSpeechService.Speak(TermValue.ShiftEndVeryLateText);
                    DelayedActionService.ProcessDelayedAction(TimeSpan.FromSeconds(2), () => SendErrorAlertMessage(TermValue.ShiftEndVeryLateReminderTitle, String.Format(TermValue.ShiftEndVeryLateReminderMessage, shiftItemBaseViewModel.CallTimeExpectedText)));
                }
                else if (shiftItemBaseViewModel.IsLate)
                {
                    HapticFeedbackService.Feedback(1000);
                    TextToSpeechService.Speak(TermValue.ShiftEndLateText);
                }
                else if (shiftItemBaseViewModel.IsDue)
                {
                    HapticFeedbackService.Feedback(1000);
                    TextToSpeechService.Speak(String.Format(TermValue.ShiftEndDueText, shiftItemBaseViewModel.DueTotalMinutes));
                }
                shiftItemBaseViewModel.RaiseBackgroundColourPropertyChanged();
            }
        }

        // Wraps the first incomplete check call in a new view model and returns it only when it
        // can be completed now. Each call builds a new view model with its own event handler.
        private ShiftItemBaseViewModel GetNextCheckCallShiftItem()
        {
            if (ModelService.ShiftItems != null)
            {
                var incompleteCheckCallShiftItem = GetFirstIncompleteCheckCallShiftItem();
                if (incompleteCheckCallShiftItem != null)
                {
                    var nextShiftItem = new ShiftItemBaseViewModel(incompleteCheckCallShiftItem, AggregateService, this);
                    // A check call that cannot yet be completed is not offered, so the list shows
                    // no check call until its window opens.
                    if (nextShiftItem.CanComplete)
                    {
                        // PIN entry on the check call updates CurrentCheckCallShiftItem and makes
                        // the view re-read AcceptsPin and PopupShown.
                        nextShiftItem.AcceptsPinChanged += checkCallShiftItem =>
                        {
                            CurrentCheckCallShiftItem = checkCallShiftItem;
                            RaisePropertyChanged(() => AcceptsPin);
                            RaisePropertyChanged(() => PopupShown);
                        };

                        return nextShiftItem;
                    }
                }
            }

            return null;
        }

        // Items with a null State are skipped rather than treated as incomplete.
        // ModelService.ShiftItems must not be null.
        private ShiftItemBase GetFirstIncompleteCheckCallShiftItem()
        {
            return ModelService.ShiftItems.FirstOrDefault(shiftItem => shiftItem.CallType == CallType.CheckCall && shiftItem.State != null && !shiftItem.State.IsCompleted);
        }

        // Schedules one reminder for a row at the time set by the option. Reminders whose start
        // time has already passed are skipped. Each reminder gets a fresh Guid name and is given
        // to both ShiftItemReminderHandler and ModelService.Process.
        private void AddReminder(ShiftItemBaseViewModel shiftItemViewModel, ShiftItemReminderOption option)
        {
            var title = GetTitle(shiftItemViewModel, option);
            var message = GetMessage(shiftItemViewModel, option);
            var beginTime = GetBeginTime(shiftItemViewModel, option);
            // The option is widened only after the title, message and start time are worked out,
            // because those helpers match the plain Due, Late and VeryLate values and would fall
            // to their defaults on a combined flag.
            option = GetOption(shiftItemViewModel, option);

            // Example: a check call expected at 14:00 with AllowedMinsPreCheckCall of 10 gives Due
            // at 13:50, Late at 14:00 and VeryLate at 14:00 plus AllowedMinsPostCheckCall. At
            // 13:55 only Late and VeryLate are added.
            if (beginTime > DateTime.Now)
            {
                // The reminder keeps the row's XmlId, so the reminder can be tied back to that
                // shift item.
                var shiftItemReminder = new ShiftItemReminder
                {
                    Name = Guid.NewGuid().ToString(),
                    Title = title,
                    Message = message,
                    BeginTime = beginTime,
                    ShiftItemXmlId = shiftItemViewModel.ShiftItem.XmlId,
                    PushNotificationType = PushNotificationType.ShiftItem,
                    Option = option
                };

                ShiftItemReminderHandler.Add(shiftItemReminder);
                ModelService.Process(shiftItemReminder);
            }
        }

        // Adds the CheckCall or ShiftEnd flag for the row's call type. Those are the values
        // RemoveReminders and PerformShiftEnd pass to Extensions.RemoveReminders. Other call types
        // return the option unchanged.
        private ShiftItemReminderOption GetOption(ShiftItemBaseViewModel shiftItemViewModel, ShiftItemReminderOption option)
        {
            switch (shiftItemViewModel.CallType)
            {
                case CallType.CheckCall:
                    return option | ShiftItemReminderOption.CheckCall;
                case CallType.ShiftEnd:
                    return option | ShiftItemReminderOption.ShiftEnd;
            }

            return option;
        }

        // Formats the due, late or very late message with the row's expected call time. Any other
        // call type or option returns an empty string.
        private string GetMessage(ShiftItemBaseViewModel shiftItemViewModel, ShiftItemReminderOption option)
        {
            switch (shiftItemViewModel.CallType)
            {
                case CallType.CheckCall:
                    switch (option)
                    {
                        case ShiftItemReminderOption.Due:
                            return String.Format(TermValue.CheckCallDueReminderMessage, shiftItemViewModel.CallTimeExpectedText);
                        case ShiftItemReminderOption.Late:
                            return String.Format(TermValue.CheckCallLateReminderMessage, shiftItemViewModel.CallTimeExpectedText);
                        case ShiftItemReminderOption.VeryLate:
                            return String.Format(TermValue.CheckCallVeryLateReminderMessage, shiftItemViewModel.CallTimeExpectedText);
                    }
                    break;
                case CallType.ShiftEnd:
                    switch (option)
                    {
                        case ShiftItemReminderOption.Due:
                            return String.Format(TermValue.ShiftEndDueReminderMessage, shiftItemViewModel.CallTimeExpectedText);
                        case ShiftItemReminderOption.Late:
                            return String.Format(TermValue.ShiftEndLateReminderMessage, shiftItemViewModel.CallTimeExpectedText);
                        case ShiftItemReminderOption.VeryLate:
                            return String.Format(TermValue.ShiftEndVeryLateReminderMessage, shiftItemViewModel.CallTimeExpectedText);
                    }
                    break;
            }

            return string.Empty;
        }

        // Picks the title matching call type and option. Any other combination returns an empty
        // string.
        private string GetTitle(ShiftItemBaseViewModel shiftItemViewModel, ShiftItemReminderOption option)
        {
            switch (shiftItemViewModel.CallType)
            {
                case CallType.CheckCall:
                    switch (option)
                    {
                        case ShiftItemReminderOption.Due:
                            return TermValue.CheckCallDueReminderTitle;
                        case ShiftItemReminderOption.Late:
                            return TermValue.CheckCallLateReminderTitle;
                        case ShiftItemReminderOption.VeryLate:
                            return TermValue.CheckCallVeryLateReminderTitle;
                    }
                    break;
                case CallType.ShiftEnd:
                    switch (option)
                    {
                        case ShiftItemReminderOption.Due:
                            return TermValue.ShiftEndDueReminderTitle;
                        case ShiftItemReminderOption.Late:
                            return TermValue.ShiftEndLateReminderTitle;
                        case ShiftItemReminderOption.VeryLate:
                            return TermValue.ShiftEndVeryLateReminderTitle;
                    }
                    break;
            }
            return String.Empty;
        }

        // Due starts the pre window before the expected time, Late is the expected time itself,
        // and VeryLate comes after the post window. Check calls and shift ends use their own
        // window settings.
        private DateTime GetBeginTime(ShiftItemBaseViewModel shiftItemViewModel, ShiftItemReminderOption option)
        {
            switch (shiftItemViewModel.CallType)
            {
                case CallType.CheckCall:
                    switch (option)
                    {
                        case ShiftItemReminderOption.Due:
                            // Example: expected 18:00 with AllowedMinsPreCheckCall of 15 gives
                            // 17:45.
                            return shiftItemViewModel.CallTimeExpected.Subtract(TimeSpan.FromMinutes(ConfigurationService.AllowedMinsPreCheckCall));
                        case ShiftItemReminderOption.Late:
                            return shiftItemViewModel.CallTimeExpected;
                        case ShiftItemReminderOption.VeryLate:
                            return shiftItemViewModel.CallTimeExpected.Add(TimeSpan.FromMinutes(ConfigurationService.AllowedMinsPostCheckCall));
                    }
                    break;
                case CallType.ShiftEnd:
                    switch (option)
                    {
                        case ShiftItemReminderOption.Due:
                            return shiftItemViewModel.CallTimeExpected.Subtract(TimeSpan.FromMinutes(ConfigurationService.AllowedMinsPreShiftEnd));
                        case ShiftItemReminderOption.Late:
                            return shiftItemViewModel.CallTimeExpected;
                        case ShiftItemReminderOption.VeryLate:
                            return shiftItemViewModel.CallTimeExpected.Add(TimeSpan.FromMinutes(ConfigurationService.AllowedMinsPostShiftEnd));
                    }
                    break;
            }
            // Unknown combinations return DateTime.MinValue, which AddReminder treats as already
            // past and skips.
            return DateTime.MinValue;
        }

        // The check call whose PIN state last changed, raised to the view only when the instance
        // changes.
        public ShiftItemBaseViewModel CurrentCheckCallShiftItem
        {
            get => _currentCheckCallShiftItem;
            set
            {
                if (value != _currentCheckCallShiftItem)
                {
                    _currentCheckCallShiftItem = value;
                    RaisePropertyChanged();
                }
            }
        }

        // Starts ending the shift for a shift end row, and needs a connection. When the shift end
        // is the first visible row, nothing else is left and the normal confirmation is shown.
        // Otherwise the premature warning is shown, unless secondary logons are allowed and more
        // than one logon exists, in which case the normal confirmation is used.
        public async Task ProcessShiftEndShiftItem(ShiftItemBaseViewModel shiftEndShiftItem)
        {
            // Offline, nothing is attempted and the network error alert is shown.
            if (ClientDevice.IsConnected)
            {
                var firstShiftItem = ShiftItems.FirstOrDefault();
                if (firstShiftItem != null)
                {
                    // Because ShiftItems sorts the shift end last, it is first only when no other
                    // visible row remains.
                    if (firstShiftItem.ShiftItem.XmlId == shiftEndShiftItem.ShiftItem.XmlId)
                    {
                        await PromptForShiftEnd(shiftEndShiftItem);
                    }
                    else if (AllowSecondaryLogon)
                    {
                        // Example: secondary logons allowed, two logons, and checkpoints left
                        // gives the normal prompt. With one logon the premature prompt is shown.
                        if (ModelService.OnlyOneLogonExists())
                        {
                            await PromptForPrematureShiftEnd(shiftEndShiftItem);
                        }
                        else
                        {
                            await PromptForShiftEnd(shiftEndShiftItem);
                        }
                    }
                    else
                    {
                        await PromptForPrematureShiftEnd(shiftEndShiftItem);
                    }
                }
                else
                {
                    SendAlertMessage(NavigationMessageType.TaskList, TermValue.GenericErrorTitle, TermValue.UnableToEndShiftMessage);
                }
            }
            else
            {
                SendAlertMessage(NavigationMessageType.TaskList, TermValue.NetworkConnectionErrorTitle, TermValue.NetworkConnectionErrorMessage);
            }
        }

        // The three shift end prompts all refuse while IsSaving is true, meaning task types are
        // still downloading. They differ only in wording, and cancel does nothing.
        private async Task PromptForShiftEnd(ShiftItemBaseViewModel shiftEndShiftItem)
        {
            if (IsSaving)
            {
                SendErrorAlertMessage(TermValue.DownloadingSmartFormsTitle, TermValue.PleaseWaitDownloadingSmartFormsMessage);
            }
            else
            {
                SendAlertMessage(TermValue.ConfirmShiftEndTitle, TermValue.ConfirmShiftEndMessage, async () =>
                {
                    await PerformShiftEnd(shiftEndShiftItem);
                }, () => { });
            }
        }

        private async Task PromptForPrematureShiftEnd(ShiftItemBaseViewModel shiftEndShiftItem)
        {
            if (IsSaving)
            {
                SendErrorAlertMessage(TermValue.DownloadingSmartFormsTitle, TermValue.PleaseWaitDownloadingSmartFormsMessage);
            }
            else
            {
                SendAlertMessage(TermValue.ConfirmShiftEndPrematurelyTitle, TermValue.ConfirmShiftEndPrematurelyMessage, async () =>
                {
                    await PerformShiftEnd(shiftEndShiftItem);
                }, () => { });
            }
        }

        // Public variant with in-progress wording that ends in the same PerformShiftEnd call.
        public async Task PromptForInprogressShiftEnd(ShiftItemBaseViewModel shiftEndShiftItem)
        {
            if (IsSaving)
            {
                SendErrorAlertMessage(TermValue.DownloadingSmartFormsTitle, TermValue.PleaseWaitDownloadingSmartFormsMessage);
            }
            else
            {
                SendAlertMessage(TermValue.ConfirmInprogressShiftEndTitle, TermValue.ConfirmInprogressShiftEndMessage, async () =>
                {
                    await PerformShiftEnd(shiftEndShiftItem);
                }, () => { });
            }
        }

        // Tells the server the shift has ended, then clears this logon's shift data and queues an
        // upload and a list reset. If no logon remains, beacons stop and one exit follows: request
        // configuration again when MySmartTaskCheckCalls is on, log off when workload options are
        // in use and LogOffOnShiftEnd is set, request workload options when they are in use, or
        // log off otherwise. With another logon still present, the list is only refreshed.
        private async Task PerformShiftEnd(ShiftItemBaseViewModel shiftEndShiftItem)
        {
            try
            {
                if (ClientDevice.IsConnected)
                {
                    // Keeps the shift end popup up through PopupShown. Every exit below clears it,
                    // and so does the catch.
                    IsShiftEndInProgress = true;

                    // The server call is made before any local state changes, so a failed call
                    // leaves the shift as it was and shows the error alert.
                    var response = await WebService.ShiftEnd(ModelService.Logon, shiftEndShiftItem.ShiftItem.XmlId);
                    if (response.Success)
                    {
                        // Shift end reminders are cancelled only after the server has accepted the
                        // shift end.
                        Extensions.RemoveReminders(ShiftItemReminderOption.ShiftEnd, AggregateService);
                        CheckedShiftItemXmlId = Guid.Empty;
                        // The shift end row is marked complete locally only when a single logon
                        // exists.
                        if (ModelService.OnlyOneLogonExists())
                        {
                            ModelService.MarkShiftItemAsComplete(shiftEndShiftItem.ShiftItem);
                        }

                        // The logon is kept before ClearShiftDataItem. It is set back on
                        // ModelService before the configuration and workload option requests, and
                        // it is used for the device registration delete.
                        var logon = ModelService.Logon;
                        ModelService.ClearShiftDataItem(ModelService.Logon);
                        SendActionMessage(ActionMessageType.Upload);
                        SendActionMessage<TaskListViewModel>(ActionMessageType.Reset);
                        // The branch below runs only when this was the last logon on the device.
                        if (!ModelService.AtLeastOneLogonExists())
                        {
                            EstimoteService.RemoveAll();
                            EstimoteService.IsActive = false;

                            // MySmartTaskCheckCalls takes priority: configuration is requested
                            // again and the method returns before the workload option checks.
                            if (ConfigurationService.MySmartTaskCheckCalls)
                            {
                                IsShiftEndInProgress = false;
                                using (new IsBusyWrapper(this))
                                {
                                    ModelService.Logon = logon;
                                    await _logonViewModel.PerformRequestConfiguration(ModelService.Logon);
                                }

                                IsShiftEndInProgress = false;
                                return;
                            }

                            // Workload options route either to logon, when LogOffOnShiftEnd is
                            // set, or back to the workload option request.
                            if (ModelService.WorkloadOptions.ActionToPerform == ActionToPerformType.WorkloadOptions)
                            {
                                // A failed registration delete is logged, and navigation to logon
                                // still happens.
                                if (ConfigurationService.LogOffOnShiftEnd)
                                {
                                    using (new IsBusyWrapper(this))
                                    {
                                        try
                                        {
                                            await WebService.DeleteDeviceRegistration(logon);
                                        }
                                        catch (Exception e)
                                        {
                                            SorbetExtensions.Tag(e, "PerformShiftEnd", null);
                                        }

                                        SendNavigationMessage(NavigationMessageType.Logon);
                                    }

                                    IsShiftEndInProgress = false;
                                    return;
                                }

                                using (new IsBusyWrapper(this))
                                {
                                    ModelService.Logon = logon;
                                    await _logonViewModel.PerformRequestWorkloadOptions(ModelService.Logon);
                                }

                                IsShiftEndInProgress = false;
                                return;
                            }

                            // With no workload options in use, the device is unregistered and the
                            // user is sent to logon.
                            using (new IsBusyWrapper(this))
                            {
                                try
                                {
                                    await WebService.DeleteDeviceRegistration(logon);
                                }
                                catch (Exception e)
                                {
                                    SorbetExtensions.Tag(e, "PerformShiftEnd", null);
                                }

                                SendNavigationMessage(NavigationMessageType.Logon);
                            }

                            IsShiftEndInProgress = false;
                            return;
                        }

                        // Another logon exists
                        SendActionMessage<TaskListViewModel>(ActionMessageType.Refresh);

                        IsShiftEndInProgress = false;
                        return;
                    }

                    // The server refused the shift end, so the popup is dropped and the generic
                    // error is shown.
                    IsShiftEndInProgress = false;
                    SendAlertMessage(NavigationMessageType.TaskList, TermValue.GenericErrorTitle, TermValue.UnableToEndShiftMessage);
                    return;
                }

                // Reached only when offline, where IsShiftEndInProgress was never set.
                SendAlertMessage(NavigationMessageType.TaskList, TermValue.NetworkConnectionErrorTitle, TermValue.NetworkConnectionErrorMessage);
            }
            catch (Exception e)
            {
                // Any exception, including one from the follow-up requests, clears the popup and
                // shows the network error.
                SorbetExtensions.Tag(e, "PerformShiftEnd", null);
                IsShiftEndInProgress = false;
                SendAlertMessage(NavigationMessageType.TaskList, TermValue.NetworkConnectionErrorTitle, TermValue.NetworkConnectionErrorMessage);
            }
        }

        #endregion

        // Sets LastNotifyDateTime to MinValue so the next Notify runs, re-reads ShiftItems, and
        // then raises every toolbar and command property. Exceptions are logged.
        public void Refresh()
        {
            try
            {
                RefreshWithAction(() =>
                {
                    LastNotifyDateTime = DateTime.MinValue;
                    RaisePropertyChanged(() => ShiftItems);
                });
            }
            catch (Exception e)
            {
                SorbetExtensions.Tag(e, "Refresh", null);
            }
        }

        // Runs the optional action first, so a list rebuilt by it is what the command states below
        // are computed from. IsRefreshing is cleared near the end, which stops a pull to refresh
        // indicator.
        private void RefreshWithAction(Action action = null)
        {
            if (action != null)
            {
                action.Invoke();
            }

            // Scan state is raised first, because it depends on the checked row and the popup tag.
            RefreshScan();


            RaisePropertyChanged(() => TagWriterCommandImage);
            RaisePropertyChanged(() => SmartFormsCommandText);
            RaisePropertyChanged(() => SmartFormsOpacity);
            RaisePropertyChanged(() => PerformSmartForms);
            RaisePropertyChanged(() => PerformWorkloadOptions);
            RaisePropertyChanged(() => LogOffOpacity);
            RaisePropertyChanged(() => PerformLogOff);
            RaisePropertyChanged(() => PerformHome);
            RaisePropertyChanged(() => PerformSmartDocs);
            RaisePropertyChanged(() => LogonName);

            // The view's own toolbar refresh, if set, runs between the command raises and the
            // title raise.
            RefreshToolbar?.Invoke();

            RaisePropertyChanged(() => ViewTitle);
            RaisePropertyChanged(() => CanExecuteClose);
            RaisePropertyChanged(() => PerformClose);
            RaisePropertyChanged(() => SmartFormCommandText);
            RaisePropertyChanged(() => CanExecuteSmartForm);
            RaisePropertyChanged(() => PerformSmartForm);
            RaisePropertyChanged(() => SmartFormIsEnabled);
            RaisePropertyChanged(() => TaskTypeCompleted);
            RaisePropertyChanged(() => CanExecutePullToRefresh);
            RaisePropertyChanged(() => PerformPullToRefresh);
            // Cleared here as well as in the pull to refresh finally block, so any refresh stops
            // the indicator.
            IsRefreshing = false;
            RaisePropertyChanged(() => CanExecuteManuallyCompleteShift);
            RaisePropertyChanged(() => PerformManuallyCompleteShift);
            RaisePropertyChanged(() => ManuallyCompleteShiftIsEnabled);
        }

        private void RefreshScan()
        {
            RaisePropertyChanged(() => PerformScan);
            RaisePropertyChanged(() => CanExecuteScan);
            RaisePropertyChanged(() => ScanOpacity);
        }

        // Plain flag, not raised to the view and not read anywhere in this class.
        public bool RefreshCompleted { get; set; }

        // IsUploadingWrapper keeps IsUploading set for the duration. Exceptions are logged.
        public async Task Upload()
        {
            using (new IsUploadingWrapper(this))
            {
                try
                {
                    // Online, an upload already running in UploadService is not started again.
                    // Offline, only the count is re-sent, so the title counter stays current.
                    if (ClientDevice.IsConnected)
                    {
                        if (!UploadService.UploadInProgress)
                        {
                            await UploadService.UploadTaskingResponses();
                        }
                    }
                    else
                    {
                        // The count is re-sent even though nothing was uploaded.
                        UploadService.NotifyUploadCount();
                    }
                }
                catch (Exception e)
                {
                    SorbetExtensions.Tag(e, "Upload", null);
                }
            }
        }

        // Only drops the cache. The view sees the rebuilt list when ShiftItems is raised
        // afterwards.
        public void Reset()
        {
            _shiftItems = null;
            IsRefreshing = false;
        }

        // Handles every NFC result. In write mode the result reports a tag write. In read mode the
        // payload is tried first as a checkpoint tag, then, with secondary logons allowed, as a
        // logon tag, and otherwise the checkpoint scan prompt is shown. Exceptions are logged.
        public void HandleNfcResult(NfcResult nfcResult)
        {
            try
            {
                // Each write outcome ends in ResetAfterWrite, which returns NFC to read mode and
                // closes the popup.
                if (ReadyToWriteTag)
                {
                    switch (nfcResult.Status)
                    {
                        case NfcResultStatus.Success:
                            // On success the scanned row is marked tag-written once the alert is
                            // dismissed, which hides it from ShiftItems.
                            SendAlertMessage($"{nfcResult.Status}", TermValue.TagWriteSuccessMessage, () =>
                            {
                                if (ScannedShiftItem != null)
                                {
                                    ScannedShiftItem.IsTagWritten = true;
                                    RaisePropertyChanged(() => ShiftItems);
                                }
                                ResetAfterWrite();
                            });
                            break;
                        case NfcResultStatus.ReadOnlyTagDiscovered:
                            SendErrorAlertMessage(TermValue.TagWriterModeCheckpointReadOnlyTagDiscoveredTitle, TermValue.TagWriterModeCheckpointReadOnlyTagDiscoveredMessage, ResetAfterWrite);
                            break;
                        default:
                            SendErrorAlertMessage(TermValue.TagWriterModeCheckpointFailureTitle, TermValue.TagWriterModeCheckpointFailureMessage, ResetAfterWrite);
                            break;
                    }
                    return;
                }

                // Both decodings run on the same payload, and a checkpoint tag wins when both
                // succeed.
                var checkpointTag = PayloadService.GetCheckpointTag(nfcResult.Payload);
                var logon = PayloadService.GetLogon(nfcResult.Payload);
                if (checkpointTag != null)
                {
                    // With no popup open, the tag is handled at once. With a popup open, a tag
                    // that has text and ForceTagInfoToBeRead on is refused until the popup closes.
                    // Otherwise a new tag replaces the popup only when the current row's mandatory
                    // task type is done.
                    if (ScannedCheckpointTag == null)
                    {
                        HandleCheckpointNfcResult(checkpointTag);
                    }
                    else
                    {
                        // Example: popup text present and ForceTagInfoToBeRead off, with a
                        // mandatory form not yet done, shows the complete-form alert and ignores
                        // the tag.
                        if (!string.IsNullOrEmpty(ScannedCheckpointTagText))
                        {
                            if (ConfigurationService.ForceTagInfoToBeRead)
                            {
                                SendErrorAlertMessage(ScannedCheckpointTagDisplayText, TermValue.PleaseClosePopupMessage);
                            }
                            else if (MandatoryTaskTypeCompleted())
                            {
                                HandleCheckpointNfcResult(checkpointTag);
                            }
                        }
                        else if (MandatoryTaskTypeCompleted())
                        {
                            HandleCheckpointNfcResult(checkpointTag);
                        }
                    }
                }
                else if (AllowSecondaryLogon && logon != null)
                {
                    // All three logon fields must be present. A logon is refused while any patrol
                    // has a completed child, as reported by ShiftItemInProgress.
                    if (!string.IsNullOrEmpty(logon.AccountKey) && !string.IsNullOrEmpty(logon.Username) && !string.IsNullOrEmpty(logon.Password))
                    {
                        // The logon fields are copied into the bound properties, and ExecuteLogon
                        // builds the Logon from them.
                        if (ShiftItemInProgress)
                        {
                            SendAlertMessage(NavigationMessageType.TaskList, TermValue.GenericErrorTitle, TermValue.ShiftItemInProgressWhileScanningPrompt, NotificationType.Error);
                        }
                        else
                        {
                            AccountKey = logon.AccountKey;
                            Username = logon.Username;
                            Password = logon.Password;

                            ExecuteLogon();
                        }
                    }
                    else
                    {
                        SendErrorAlertMessage(TermValue.ScanLogonTagTitle, TermValue.ScanLogonTagMessage);
                    }
                }
                else
                {
                    // Neither a checkpoint tag nor an acceptable logon tag was found.
                    SendErrorAlertMessage(TermValue.ScanCheckpointTagTitle, TermValue.ScanCheckpointTagPrompt);
                }
            }
            catch (Exception e)
            {
                SorbetExtensions.Tag(e, "HandleNfcResult", null);
            }
        }

        // Returns false when the scanned row has a mandatory task type that is not yet completed,
        // and true otherwise.
        private bool MandatoryTaskTypeCompleted()
        {
            if (ScannedShiftItem != null && ScannedShiftItem.TaskTypeMandatory == true && ScannedShiftItem.TaskTypeCompleted == false)
            {
                // The alert wording follows the checkpoint's task type option: questions first,
                // then smart form. An option with neither flag returns false with no alert.
                if (ScannedShiftItem.Checkpoint.TaskTypeOption.HasFlag(TaskTypeOption.Questions))
                {
                    SendErrorAlertMessage(ScannedCheckpointTagDisplayText, TermValue.PleaseCompleteQuestionsMessage);
                }
                else if (ScannedShiftItem.Checkpoint.TaskTypeOption.HasFlag(TaskTypeOption.SmartForm))
                {
                    SendErrorAlertMessage(ScannedCheckpointTagDisplayText, TermValue.PleaseCompleteSmartFormMessage);
                }

                // No alert is shown here when the task type is neither questions nor a smart form.
                return false;
            }

            return true;
        }

        // Rejects a tag equal to the last one processed, which stops repeated NFC reads of a tag
        // held against the phone. LastCheckpointTag is updated before the tag is processed, so
        // processing can clear it again.
        private void HandleCheckpointNfcResult(CheckpointTag checkPointTag)
        {
            // With no previous tag, the tag is always processed.
            if (ModelService.LastCheckpointTag != null)
            {
                if (!checkPointTag.Equals(ModelService.LastCheckpointTag))
                {
                    ModelService.LastCheckpointTag = checkPointTag;
                    ProcessCheckpointTag(checkPointTag);
                }
                else
                {
                    SendErrorAlertMessage(TermValue.PleaseWaitTitle, TermValue.PleaseWaitSameCheckpointTagMessage);
                }
            }
            else
            {
                ModelService.LastCheckpointTag = checkPointTag;
                ProcessCheckpointTag(checkPointTag);
            }
        }

        // Stored in ConfigurationService, so the checked row survives a rebuild of the list and is
        // restored by the ShiftItems getter.
        public Guid CheckedShiftItemXmlId
        {
            get => ConfigurationService.CheckedShiftItemXmlId;
            set => ConfigurationService.CheckedShiftItemXmlId = value;
        }

        // Only top-level rows count as the checked row. Reading it can trigger a rebuild of the
        // list.
        public ShiftItemBaseViewModel CheckedShiftItem => ShiftItems.FirstOrDefault(shiftitem => shiftitem.IsChild == false && shiftitem.IsChecked);

        // Set by a successful planned scan and cleared by ExecuteClose. Smart form, close and
        // manual completion states all read it.
        public ShiftItemBaseViewModel ScannedShiftItem { get; set; }

        // Matches a tag to a row, validates it, and shows it in the popup. A failed match shows
        // its alert inside ProcessScannedShiftItem, and nothing more happens here.
        private void ProcessCheckpointTag(CheckpointTag checkpointTag)
        {
            var scannedShiftItem = GetScannedShiftItem(checkpointTag);
            var scannedShiftItemResult = ProcessScannedShiftItem(scannedShiftItem);

            switch (scannedShiftItemResult)
            {
                case ScannedShiftItemResult.Success:
                    HapticFeedbackService.Feedback(500);
                    // The tag shown is the one passed in, now carrying the checkpoint name that
                    // GetScannedShiftItem wrote into it.
                    ScannedCheckpointTag = checkpointTag;
                    ScannedCheckpointTag.CheckpointTagType = CheckpointTagType.PlannedScan;
                    break;
                case ScannedShiftItemResult.OpenScanning:
                    HapticFeedbackService.Feedback(500);
                    ProcessOpenCheckpointScan(checkpointTag);
                    break;
            }
        }

        // Chooses between Success, OpenScanning and Failure. A matched row must belong to the
        // checked patrol, a job patrol must have been arrived at, CanProcess must accept it
        // against NextShiftItem, and it must be completable now. An unmatched tag counts as open
        // scanning only when there is no next row.
        private ScannedShiftItemResult ProcessScannedShiftItem(ShiftItemBaseViewModel scannedShiftItem)
        {
            var result = ScannedShiftItemResult.Failure;

            if (scannedShiftItem != null)
            {
                // A matched row when there is no next row returns Failure without an alert.
                if (NextShiftItem != null)
                {
                    if (scannedShiftItem.IsChecked == true)
                    {
                        // Job patrols need arrival before any of their checkpoints can be scanned.
                        if (scannedShiftItem.Parent?.PatrolType == PatrolType.Job && scannedShiftItem.Parent.IsArrived == false)
                        {
                            SendAlertMessage(NavigationMessageType.TaskList, TermValue.TaskNotArrivedAtTitle, TermValue.TaskNotArrivedAtMessage);
                            return ScannedShiftItemResult.Failure;
                        }

                        // CanProcess is given the next row's XmlId, so out-of-order scans are
                        // refused and the wrong-checkpoint alert names both checkpoints.
                        if (scannedShiftItem.CanProcess(NextShiftItem.ShiftItem.XmlId))
                        {
                            if (scannedShiftItem.CanComplete)
                            {
                                // The row's beacon is removed first, so that beacon no longer
                                // produces sightings for a row that is already done.
                                EstimoteService.Remove(scannedShiftItem.CheckpointCode, scannedShiftItem.CheckpointXmlId);
                                ScannedShiftItem = scannedShiftItem;
                                // The checked id moves to this child, and the list getter maps it
                                // back to the parent on the next rebuild.
                                CheckedShiftItemXmlId = scannedShiftItem.ShiftItem.XmlId;
                                // The response is recorded before the row is marked complete, and
                                // an upload is queued straight after.
                                TaskingResponseService.RaiseCheckpointScannedResponse(scannedShiftItem.ShiftItem, scannedShiftItem.Checkpoint);
                                ModelService.MarkShiftItemAsComplete(scannedShiftItem.ShiftItem);
                                SendActionMessage(ActionMessageType.Upload);

                                // The completed child drops out of the rebuilt list through
                                // CanShowShiftItem.
                                RaisePropertyChanged(() => ShiftItems);

                                result = ScannedShiftItemResult.Success;
                            }
                            else
                            {
                                SendErrorAlertMessage(TermValue.CheckpointNotDueTitle, string.Format(TermValue.CheckpointNotDueMessage, scannedShiftItem.GetCallTimeExpectedMinusPreWindowText(ConfigurationService.AllowedMinsPreCheckpoint)));
                            }
                        }
                        else
                        {
                            SendErrorAlertMessage(TermValue.WrongCheckpointTitle, String.Format(TermValue.WrongCheckpointMessage, scannedShiftItem.CheckpointName, NextShiftItem.CheckpointName));
                        }
                    }
                    else if (AtLeastOneShiftItemChecked)
                    {
                        // A matched row in an unchecked patrol while another patrol is checked
                        // means the tag belongs to a different task.
                        SendErrorAlertMessage(TermValue.CheckpointNotInTaskTitle, TermValue.CheckpointNotInTaskMessage);
                    }
                    else
                    {
                        // LastCheckpointTag is cleared so the same tag can be scanned again once a
                        // task has been picked.
                        SendErrorAlertMessage(TermValue.PleaseSelectATaskTitle, TermValue.PleaseSelectATaskMessage);
                        ModelService.LastCheckpointTag = null;
                    }
                }
            }
            else
            {
                // An unmatched tag is an error while planned rows remain, with the same two alerts
                // as for a matched row.
                if (NextShiftItem != null)
                {
                    if (AtLeastOneShiftItemChecked)
                    {
                        SendErrorAlertMessage(TermValue.CheckpointNotInTaskTitle, TermValue.CheckpointNotInTaskMessage);
                    }
                    else
                    {
                        SendErrorAlertMessage(TermValue.PleaseSelectATaskTitle, TermValue.PleaseSelectATaskMessage);
                        ModelService.LastCheckpointTag = null;
                    }
                }
                else
                {
                    // With no next row, any unmatched tag is accepted as an open scan.
                    return ScannedShiftItemResult.OpenScanning;
                }
            }

            return result;
        }

        // Searches the incomplete children of each checked row for a checkpoint code equal to the
        // tag code, ignoring case through ToUpper on both. The first match wins.
        private ShiftItemBaseViewModel GetScannedShiftItem(CheckpointTag checkpointTag)
        {
            ShiftItemBaseViewModel scannedShiftItem = null;
            foreach (var shiftItem in ShiftItems)
            {
                if (shiftItem.IsChecked == true)
                {
                    // Example: tag code "cp-01" matches a child whose CheckpointCode is "CP-01".
                    scannedShiftItem = shiftItem.Children.Where(childShiftItem => childShiftItem.ShiftItem.State.IsCompleted == false).FirstOrDefault(childShiftItem => childShiftItem.CheckpointCode.ToUpper() == checkpointTag.Code.ToUpper());
                    if (scannedShiftItem != null)
                    {
                        break;
                    }
                }
            }

            if (scannedShiftItem != null)
            {
                // The tag's Name is overwritten with the checkpoint name on a match, and the popup
                // then shows that name.
                checkpointTag.Name = scannedShiftItem.CheckpointName;
            }

            return scannedShiftItem;
        }

        // Matches the beacon UUID, parsed as a Guid, against CheckpointXmlId rather than the code.
        // The tag name is not set here, because ProcessEstimoteDevice builds its own tag.
        private ShiftItemBaseViewModel GetScannedShiftItem(EstimoteDevice estimoteDevice)
        {
            ShiftItemBaseViewModel scannedShiftItem = null;
            foreach (var shiftItem in ShiftItems)
            {
                if (shiftItem.IsChecked)
                {
                    // Guid.Parse runs once for each child compared, and throws for a UUID that is
                    // not a Guid.
                    scannedShiftItem = shiftItem.Children.Where(childShiftItem => childShiftItem.ShiftItem.State.IsCompleted == false).FirstOrDefault(childShiftItem => childShiftItem.CheckpointXmlId == Guid.Parse(estimoteDevice.Uuid));
                    if (scannedShiftItem != null)
                    {
                        break;
                    }
                }
            }

            return scannedShiftItem;
        }

        // Records a scan of a checkpoint that is not in the plan, then shows it in the popup as an
        // OpenScan tag, which enables Online Info.
        private void ProcessOpenCheckpointScan(CheckpointTag checkpointTag)
        {
            // A new CheckPoint with a fresh XmlId carries the scanned code, and the response is
            // raised with no shift item.
            var checkpoint = new CheckPoint
                             {
                                 XmlId = Guid.NewGuid(),
                                 CheckPointCode = checkpointTag.Code
                             };

            TaskingResponseService.RaiseCheckpointScannedResponse(null, checkpoint);
            SendActionMessage(ActionMessageType.Upload);

            // The tag type is set after the response is raised and before it reaches the popup, so
            // the popup's commands see it as an OpenScan.
            checkpointTag.CheckpointTagType = CheckpointTagType.OpenScan;
            ScannedCheckpointTag = checkpointTag;

            RefreshScan();
            RefreshToolbar?.Invoke();
        }

        #region ICloseCommander

        // The close command's can-execute test reads CanExecuteClose, which the
        // ScannedCheckpointTag setter and RefreshWithAction raise.
        public ICommand PerformClose => CreateCommand(ExecuteClose, () => CanExecuteClose);

        // Close is allowed while manual completion is still possible. Otherwise it is allowed only
        // when the scanned row has no outstanding mandatory task type.
        public bool CanExecuteClose
        {
            get
            {
                if (CanExecuteManuallyCompleteShift && (!ScannedShiftItem.IsCompleted))
                {
                    return true;
                }

                return ScannedShiftItem == null || !(ScannedShiftItem.HasTaskType && ScannedShiftItem.TaskTypeMandatory == true && ScannedShiftItem.TaskTypeCompleted == false);
            }
        }

        // Returns NFC to read mode, drops any prepared write payload, clears the popup and the
        // scanned row, and refreshes scan and toolbar state.
        public void ExecuteClose()
        {
            // This undoes the write mode set by ExecuteWriteTag, so ResetAfterWrite can reuse this
            // method.
            NfcProvider.NfcMode = NfcMode.Read;
            ReadyToWriteTag = false;
            WriteTagCommandText = TermValue.WriteTagCommandText;
            NfcWriter.ResetPayload();
            ScannedCheckpointTag = null;
            ScannedShiftItem = null;
            RefreshScan();
            RefreshToolbar?.Invoke();
        }

        public string CloseCommandText => TermValue.CloseCommandText;

        public string CloseCommandImage => Images.CommandImage.Close;

        #endregion

        #region ILaunchContentCommander

        // Setting a tag raises every property that depends on the popup. Clearing it raises only
        // the tag itself and PopupShown, so the popup commands keep their last state until another
        // refresh.
        public CheckpointTag ScannedCheckpointTag
        {
            get => _scannedCheckpointTag;
            set
            {
                if (value != _scannedCheckpointTag)
                {
                    _scannedCheckpointTag = value;
                    RaisePropertyChanged();

                    // These raises are skipped when the tag becomes null.
                    if (_scannedCheckpointTag != null)
                    {
                        RaisePropertyChanged(() => ScannedCheckpointTagCode);
                        RaisePropertyChanged(() => ScannedCheckpointTagDisplayText);
                        RaisePropertyChanged(() => ScannedCheckpointTagText);
                        RaisePropertyChanged(() => PerformLaunchContent);
                        RaisePropertyChanged(() => PerformOnlineInfo);
                        RaisePropertyChanged(() => PerformSmartForm);
                        RaisePropertyChanged(() => PerformManuallyCompleteShift);
                        RaisePropertyChanged(() => PerformWriteTag);
                        RaisePropertyChanged(() => LaunchContentCommandText);
                        RaisePropertyChanged(() => OnlineInfoCommandText);
                        RaisePropertyChanged(() => SmartFormCommandText);
                        RaisePropertyChanged(() => LaunchContentOpacity);
                        RaisePropertyChanged(() => OnlineInfoOpacity);
                        RaisePropertyChanged(() => SmartFormOpacity);
                        RaisePropertyChanged(() => CanExecuteOnlineInfo);
                        RaisePropertyChanged(() => CanExecuteLaunchContent);
                        RaisePropertyChanged(() => CanExecuteSmartForm);
                        RaisePropertyChanged(() => CanExecuteManuallyCompleteShift);
                        RaisePropertyChanged(() => CanExecuteWriteTag);
                        RaisePropertyChanged(() => SmartFormIsEnabled);
                        RaisePropertyChanged(() => ManuallyCompleteShiftIsEnabled);
                        RaisePropertyChanged(() => CanExecuteClose);
                        RaisePropertyChanged(() => PerformClose);
                        RaisePropertyChanged(() => SmartFormCommandText);
                    }
                    // Raised on every change, so the popup opens and closes with the tag.
                    RaisePropertyChanged(() => PopupShown);
                }
            }
        }

        // The tag's code, or an empty string when no tag is held.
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

        // The tag's text, or an empty string when no tag is held. The scan and NFC rules treat an
        // empty string as no text to read.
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

        // Shows the name when there is one, and the code otherwise. Example: an open scan tag has
        // no name and shows its code.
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

                    return ScannedCheckpointTag.Name;
                }
                return String.Empty;
            }
        }

        public ICommand PerformLaunchContent => CreateCommand(ExecuteLaunchContent, () => CanExecuteLaunchContent);

        // Content can be launched only when the tag carries a URI type other than NotSet.
        public bool CanExecuteLaunchContent => ScannedCheckpointTag != null && ScannedCheckpointTag.UriType != CheckpointUriType.NotSet;

        // Hands the tag's content to the phone, SMS, email or browser. NotSet does nothing, and
        // any exception is logged.
        public void ExecuteLaunchContent()
        {
            try
            {
                switch (ScannedCheckpointTag.UriType)
                {
                    case CheckpointUriType.Telephone:
                        // A call is placed with an empty first argument and the tag's recipient.
                        ExternalCommunicationService.Call(string.Empty, ScannedCheckpointTag.Recipient);
                        break;
                    case CheckpointUriType.Sms:
                        ExternalCommunicationService.Sms(ScannedCheckpointTag.Recipient, ScannedCheckpointTag.Body, true);
                        break;
                    case CheckpointUriType.Email:
                        ExternalCommunicationService.Email(ScannedCheckpointTag.Recipient, ScannedCheckpointTag.Subject, ScannedCheckpointTag.Body);
                        break;
                    case CheckpointUriType.Uri:
                        try
                        {
                            // A URI that does not parse is logged and shown to the user with its
                            // raw text.
                            ClientDevice.OpenUri(new Uri(ScannedCheckpointTag.Uri));
                        }
                        catch (Exception e)
                        {
                            SorbetExtensions.Tag(e, "ExecuteLaunchContent", null);
                            SendAlertMessage(NavigationMessageType.TaskList, TermValue.UnrecognisedContentTitle, $"{TermValue.UnrecognisedContentMessage} : {ScannedCheckpointTag.Uri}");
                        }
                        break;
                }
            }
            catch (Exception e)
            {
                SorbetExtensions.Tag(e, "ExecuteLaunchContent", null);
            }
        }

        // Uri and NotSet share the generic label, and no tag gives an empty string.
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

        #endregion

        #region IOnlineInfoCommander

        public ICommand PerformOnlineInfo => CreateCommand(ExecuteOnlineInfo, () => CanExecuteOnlineInfo);

        // Open scans always allow Online Info. Planned scans allow it only when the scanned row
        // has online info.
        public bool CanExecuteOnlineInfo
        {
            get
            {
                if (ScannedCheckpointTag != null && ScannedCheckpointTag.CheckpointTagType == CheckpointTagType.OpenScan)
                {
                    return true;
                }

                return ScannedShiftItem != null && ScannedShiftItem.HasOnlineInfo;
            }
        }

        // Requests the off-site information for the tag's code and shows it in an alert. Being
        // offline, a failed response, a missing CheckPointOffSiteInfo or an exception all end in
        // the network error alert.
        public async void ExecuteOnlineInfo()
        {
            var success = false;

            try
            {
                if (ClientDevice.IsConnected)
                {
                    var response = await WebService.RequestCheckpointOffSiteInfo(ModelService.Logon, ScannedCheckpointTag.Code);

                    if (response.Success)
                    {
                        if (response.Data.Tasking.CheckPointOffSiteInfo != null)
                        {
                            var checkPointOffSiteInfo = response.Data.Tasking.CheckPointOffSiteInfo;

                            // An empty title falls back to the company name, and an empty body
                            // falls back to the checkpoint name.
                            var title = checkPointOffSiteInfo.OffSiteLookUpTitle;
                            if (String.IsNullOrEmpty(title))
                            {
                                title = checkPointOffSiteInfo.CompanyName;
                            }
                            var message = checkPointOffSiteInfo.OffSiteLookUpBody;
                            if (String.IsNullOrEmpty(message))
                            {
                                message = checkPointOffSiteInfo.CheckPointName;
                            }

                            SendAlertMessage(NavigationMessageType.TaskList, title, message);
                            success = true;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                SorbetExtensions.Tag(e, "ExecuteOnlineInfo", null);
            }

            // success is set only once the information alert has been sent.
            if (!success)
            {
                SendAlertMessage(NavigationMessageType.TaskList, TermValue.NetworkConnectionErrorTitle, TermValue.NetworkConnectionErrorMessage);
            }
        }

        public string OnlineInfoCommandText => TermValue.OnlineInfoCommandText;

        public string OnlineInfoCommandImage => Images.CommandImage.OnlineInfo;

        #endregion

        // Raises PopupShown along with itself, so the shift end popup follows this flag.
        public bool IsShiftEndInProgress
        {
            get => _isShiftEndInProgress;
            set
            {
                if (value != _isShiftEndInProgress)
                {
                    _isShiftEndInProgress = value;
                    RaisePropertyChanged();
                    RaisePropertyChanged(() => PopupShown);
                }
            }
        }

        public string ShiftEndInProgressText => TermValue.ShiftEndInProgressText;

        // Periodic work: announce due rows (throttled inside Notify), cancel scheduled reminders,
        // and queue an upload when responses are waiting.
        public void PerformPeriodicAction()
        {
            Notify();
            RemoveReminders();
            SendUploadActionMessageIfRequired();
        }

        // Reads the cache, including hidden rows, and returns null while the cache is empty after
        // a Reset.
        private ShiftItemBaseViewModel GetCurrentShiftItem(CallType callType)
        {
            return _shiftItems?.FirstOrDefault(si => si.ShiftItem.CallType == callType && !si.ShiftItem.State.IsCompleted);
        }

        // True while any response with an empty TaskXmlId is waiting.
        public bool CanUpload => TaskingResponseService.GetTaskingResponseCount(tr => tr.TaskXmlId == Guid.Empty) > 0;

        // Set through IsUploadingWrapper while Upload runs.
        public bool IsUploading
        {
            get => _isUploading;
            set
            {
                if (_isUploading != value)
                {
                    _isUploading = value;
                    RaisePropertyChanged(() => IsUploading);
                }
            }
        }

        // Queues an upload only when responses are waiting, so periodic calls with nothing queued
        // send no message.
        private void SendUploadActionMessageIfRequired()
        {
            if (CanUpload)
            {
                SendActionMessage(ActionMessageType.Upload);
            }
        }

        #region ITagWriterCommander

        public ICommand PerformTagWriter => CreateCommand(ExecuteTagWriter, () => CanExecuteTagWriter);

        // Tag writing is offered only when AllowTagWriter is set in the configuration.
        public bool CanExecuteTagWriter => ConfigurationService.AllowTagWriter;

        public void ExecuteTagWriter()
        {
            SendDelayedNavigationMessage(NavigationMessageType.TagWriter);
        }

        public string TagWriterCommandText => TermValue.TagWriterCommandText;

        // The disabled image is shown when tag writing is not allowed.
        public string TagWriterCommandImage => CanExecuteTagWriter ? Images.CommandImage.TagWriter : Images.CommandImage.TagWriterDisabled;

        #endregion

        public string ScanCommandImage => CanExecuteScan ? Images.CommandImage.Scan : Images.CommandImage.ScanDisabled;

        public string SmartFormsCommandImage => CanExecuteSmartForms ? Images.CommandImage.SmartForms : Images.CommandImage.SmartFormsDisabled;

        // Uses the open scanning title when the workload options say so, or when the list has no
        // shift end row. The upload queue count is appended when above zero.
        public string ViewTitle
        {
            get
            {
                var viewTitle = TermValue.TaskListViewTitle;
                // Null-conditional access keeps the title readable before WorkloadOptions is
                // loaded.
                if (ModelService?.WorkloadOptions?.ActionToPerform == ActionToPerformType.OpenScanning)
                {
                    viewTitle = TermValue.TaskListOpenScanningViewTitle;
                }
                else
                {
                    // Reading ShiftItems here can trigger a rebuild of the list.
                    if (ShiftItems.Any(vm => vm.IsShiftEndShiftItem))
                    {
                        viewTitle = TermValue.TaskListViewTitle;
                    }
                    else
                    {
                        viewTitle = TermValue.TaskListOpenScanningViewTitle;
                    }
                }

                // Example: a base title T with 3 responses queued reads "T : 3".
                if (TaskingResponseUploadCount > 0)
                {
                    return $"{viewTitle} : {TaskingResponseUploadCount}";
                }

                return viewTitle;
            }
        }

        // The popup is shown for a scanned tag, a check call waiting for a PIN, or a shift end in
        // progress.
        public bool PopupShown => ScannedCheckpointTag != null || AcceptsPin || IsShiftEndInProgress;

        // Reads the cache directly so it does not trigger a rebuild. It is false before the first
        // build.
        public bool AcceptsPin
        {
            get
            {
                if (_shiftItems != null)
                {
                    return _shiftItems.Where(shiftItem => shiftItem.IsVisible && !shiftItem.IsCompleted).Any(shiftItem => shiftItem.AcceptsPin);
                }
                return false;
            }
        }

        // Unchecks and collapses a row, and cancels travel if the row was travelling.
        public void Uncheck(ShiftItemBaseViewModel checkedShiftItem)
        {
            checkedShiftItem.IsChecked = false;
            checkedShiftItem.IsExpanded = false;
            if (checkedShiftItem.IsTravellingTo)
            {
                checkedShiftItem.PerformTravelCancelled();
            }
        }

        #region State Determination

        // True when a usable row is checked. A child counts through its parent, and a job patrol
        // counts only once arrived. An empty list counts as true, so scanning is not blocked when
        // there is nothing to pick.
        public bool AtLeastOneShiftItemChecked
        {
            get
            {
                // Example: no visible rows at all, such as in open scanning, returns true.
                if (ShiftItems.Count == 0)
                {
                    return true;
                }

                var checkedShiftItem = ShiftItems.FirstOrDefault(shiftitem => shiftitem.IsShiftEndShiftItem == false && shiftitem.IsChecked);

                if (checkedShiftItem != null)
                {
                    // The parent holds the patrol type and arrival state that the check uses.
                    if (checkedShiftItem.IsChild && checkedShiftItem.Parent != null)
                    {
                        checkedShiftItem = checkedShiftItem.Parent;
                    }
                    return checkedShiftItem.PatrolType != PatrolType.Job || checkedShiftItem.IsArrived;
                }

                return false;
            }
        }

        // The current logon's name, or an empty string when there is no logon, it is not current,
        // or its name is empty.
        public string LogonName
        {
            get
            {

                if ((ModelService.Logon != null) && (ModelService.Logon.Current) && (!string.IsNullOrEmpty(ModelService.Logon.Name)))
                {
                    return ModelService.Logon.Name;
                }

                return string.Empty;
            }
        }

        #endregion

        #region ILogonPromptCommander

        public ICommand PerformLogonPrompt => CreateCommand(ExecuteLogonPrompt, () => CanExecuteLogonPrompt);

        public bool CanExecuteLogonPrompt => true;

        // Secondary logon is refused while any patrol has a completed child. Otherwise the
        // secondary logon screen is shown.
        public void ExecuteLogonPrompt()
        {
            if (ShiftItemInProgress)
            {
                SendAlertMessage(NavigationMessageType.TaskList, TermValue.GenericErrorTitle, TermValue.CannotRegisterScanMessage, NotificationType.Error);
                return;
            }

            SendNavigationMessage(NavigationMessageType.SecondaryLogon);
        }

        public string LogonPromptCommandText => TermValue.LogonPromptCommandText;

        public string LogonPromptCommandImage => Images.CommandImage.LogonPrompt;

        // Read from the configuration on each use.
        public bool AllowSecondaryLogon => ConfigurationService.AllowSecondaryLogon;

        #endregion

        #region IShiftDataCommander

        public ICommand PerformShiftData => CreateCommand(ExecuteShiftData, () => CanExecuteShiftData);

        public bool CanExecuteShiftData => true;

        // Resets the shift data view before navigating to it.
        public void ExecuteShiftData()
        {
            SendActionMessage<ShiftDataViewModel>(ActionMessageType.Reset);
            SendNavigationMessage(NavigationMessageType.ShiftData);
        }

        public string ShiftDataCommandText => TermValue.ShiftDataCommandText;

        public string ShiftDataCommandImage => Images.CommandImage.ShiftData;

        #endregion

        #region ILogonCommander

        public ICommand PerformLogon => CreateCommand(ExecuteLogon, () => CanExecuteLogon);

        public bool CanExecuteLogon => true;

        // Adds a secondary logon. A logon already known on the device is accepted offline.
        // Otherwise, with a connection, the redirection URL is set from the raw AccountKey and the
        // server pre-authenticates and then authenticates. Both success paths close the current
        // shift data item before the new logon becomes current.
        public async void ExecuteLogon()
        {
            try
            {
                var s = new Stopwatch();
                s.Start();
                if (IsValid())
                {
                    IsBusy = true;

                    var currentLogon = CreateLogon();

                    var accountKey = currentLogon.AccountKey;
                    // The account key is upper-cased with TEST removed, and whatever was removed
                    // becomes the prefix. Example: "testABC" gives key "ABC" and prefix "TEST".
                    currentLogon.AccountKey = currentLogon.AccountKey.ToUpper().Replace("TEST", string.Empty);
                    currentLogon.AccountKeyPrefix = accountKey.ToUpper().Replace(currentLogon.AccountKey.ToUpper(), string.Empty);

                    // A known logon skips the server entirely.
                    if (ModelService.LogonExists(currentLogon))
                    {
                        UpdateShiftDataItemEndDate();
                        PerformSuccessfulLogon(currentLogon);
                    }
                    else
                    {
                        if (ClientDevice.IsConnected)
                        {
                            // The redirection URL is worked out from the property as entered, not
                            // from the cleaned key.
                            WebService.SoapUrl = ServiceExtensions.GetRedirectionUrl(AccountKey);
                            ConfigurationService.IsSecondaryLogon = true;

                            if (!string.IsNullOrEmpty(currentLogon.AccountKey))
                            {
                                var preAuthenticate = await WebService.PreAuthenticate(currentLogon);
                                if (preAuthenticate.Success)
                                {
                                    var authenticate = await WebService.Authenticate(currentLogon);
                                    if (authenticate.Success)
                                    {
                                        if (authenticate.Data != null && authenticate.Data.User != null)
                                        {
                                            currentLogon.Name = authenticate.Data.User.Name;
                                        }

                                        // Only after authentication succeeds is the previous
                                        // logon's shift data closed.
                                        UpdateShiftDataItemEndDate();
                                        PerformSuccessfulLogon(currentLogon);
                                    }
                                    else
                                    {
                                        ProcessException(new Exception($"{authenticate.Message}"), NavigationMessageType.Logon);
                                    }
                                }
                                else
                                {
                                    ProcessException(new Exception($"{preAuthenticate.Message}"), NavigationMessageType.Logon);
                                }
                            }
                            else
                            {
                                ProcessWarning(new Exception(TermValue.InvalidLogonPrompt), NavigationMessageType.Logon);
                            }
                        }
                        else
                        {
                            ProcessWarning(new Exception(TermValue.InvalidLogonNoConnectionPrompt), NavigationMessageType.Logon);
                        }
                    }
                }
            }
            catch (ErrorException appEx)
            {
                ProcessException(appEx);
            }
            catch (Exception ex)
            {
                ProcessException(ex, NavigationMessageType.Logon);
            }
        }

        // Closes the shift data item of the logon that is current before the switch, because
        // PerformSuccessfulLogon replaces ModelService.Logon right after.
        private void UpdateShiftDataItemEndDate()
        {
            var shiftDataItem = ModelService.GetShiftDataItem(ModelService.Logon.Id);
            if (shiftDataItem != null)
            {
                shiftDataItem.EndDateTime = DateTime.Now;
                ModelService.Update(shiftDataItem);
            }
        }

        public string LogonCommandText => TermValue.LogonCommandText;

        public string LogonCommandImage => Images.CommandImage.Logon;

        // Makes the new logon current, resets and refreshes the list through messages, and clears
        // the entered username and password. The account key is kept.
        private void PerformSuccessfulLogon(Logon logon)
        {
            ModelService.Logon = logon;
            AnalyticsService.TagEvent($"Account : {ModelService.Logon.AccountKey} - {ModelService.Logon.Username}", ClientDevice.ToTagAttributes(), false);

            SendActionMessage<TaskListViewModel>(ActionMessageType.Reset);
            SendActionMessage<TaskListViewModel>(ActionMessageType.Refresh);
            SendAlertMessage(NavigationMessageType.TaskList, TermValue.SuccessfullyLogonTitle, $"{ModelService.Logon.Name.Trim()} {TermValue.SuccessfullyLogonMessage}");

            // Credentials are cleared only after success. The account key stays for the next
            // secondary logon.
            Username = string.Empty;
            Password = string.Empty;
            IsBusy = false;
        }

        // Bound logon field, raised on every set, even when the value is unchanged.
        public string AccountKey
        {
            get => _accountKey;
            set
            {
                _accountKey = value;
                RaisePropertyChanged(() => AccountKey);
            }
        }

        public string Username
        {
            get => _username;
            set
            {
                _username = value;
                RaisePropertyChanged(() => Username);
            }
        }

        public string Password
        {
            get => _password;
            set
            {
                _password = value;
                RaisePropertyChanged(() => Password);
            }
        }

        // Plain flag, not read anywhere in this class.
        public bool IsValidCompleted { get; set; }

        public bool IsValid()
        {
            return true;
        }

        // Builds a Logon from the three bound fields as they stand.
        private Logon CreateLogon()
        {
            return new Logon { AccountKey = AccountKey, Username = Username, Password = Password };
        }

        #endregion

        // True when any child of a visible row has been completed, meaning a patrol is partly
        // done.
        public bool ShiftItemInProgress => (from shiftItem in ShiftItems
                                            from child in shiftItem.Children
                                            where child.IsCompleted
                                            select child).Any();

        // Open scanning means an empty patrol list, and Tasking's patrols are used when tasking is
        // loaded. A null patrol list gives false, not true.
        public bool OpenScanning
        {
            get
            {
                if (ModelService.Tasking != null)
                {
                    return ModelService.Tasking?.Patrols?.Count == 0;
                }

                return ModelService.Patrols?.Count == 0;
            }
        }

        #region IDOLCommander
        public ICommand PerformDOL => CreateCommand(ExecuteDOL, () => CanExecuteDOL);

        public bool CanExecuteDOL => true;

        public void ExecuteDOL()
        {
            SendNavigationMessage(NavigationMessageType.DOLEntryList);
        }

        public string DOLCommandText => TermValue.DOLCommandText;

        public string DOLCommandImage => Images.CommandImage.DOL;

        #endregion

        #region ISmartDocsCommander
        public ICommand PerformSmartDocs => CreateCommand<CommandOrigin>(ExecuteSmartDocs, commandOrigin => CanExecuteSmartDocs);

        public bool CanExecuteSmartDocs => GetCanExecuteSmartDocs();

        // Smart docs need at least one doc, no save in progress, and MySmartTaskCheckCalls off.
        private bool GetCanExecuteSmartDocs()
        {
            return !IsSaving && ModelService.SmartDocs.Count > 0 && !ConfigurationService.MySmartTaskCheckCalls;
        }

        // The commandOrigin argument is not read, and the smart docs view model is put in Post
        // mode before navigating.
        public void ExecuteSmartDocs(CommandOrigin commandOrigin)
        {
            ViewModelLocator.Current.SmartDocsViewModel.EventMode = EventMode.Post;
            SendDelayedNavigationMessage(NavigationMessageType.SmartDocs);
        }

        public string SmartDocsCommandText => TermValue.SmartDocsCommandText;


        public string SmartDocsCommandImage => Images.CommandImage.SmartDocs;

        #endregion

        // True when the checked checkpoint patrol has at least one completed child. Pull to
        // refresh is blocked while this holds.
        public bool AtLeastOneShiftItemInProgress
        {
            get
            {
                var shiftItemViewModel = ShiftItems.FirstOrDefault(vm => vm.IsCheckpointShiftItem && !vm.IsChild && vm.IsChecked);
                if (shiftItemViewModel != null)
                {
                    if (shiftItemViewModel.Children.All(vm => !vm.IsCompleted))
                    {
                        return false;
                    }
                    return true;
                }

                return false;
            }
        }

        #region IWorkloadOptionsCommander
        public ICommand PerformWorkloadOptions => CreateCommand(ExecuteWorkloadOptions, () => CanExecuteWorkloadOptions);

        public bool CanExecuteWorkloadOptions => !IsSaving;

        public bool CanShowWorkloadOptions => GetCanShowWorkloadOptions();

        // Workload options are shown only when they are loaded, ask for workload options, and
        // MySmartTaskCheckCalls is off.
        private bool GetCanShowWorkloadOptions()
        {
            return ModelService.WorkloadOptions != null && ModelService.WorkloadOptions.ActionToPerform == ActionToPerformType.WorkloadOptions && !ConfigurationService.MySmartTaskCheckCalls;
        }

        // Clears the popup, the list and the selected roster, then asks the logon view model for
        // workload options. Errors are logged and shown on the task list.
        public async void ExecuteWorkloadOptions()
        {
            using (new IsBusyWrapper(this))
            {
                // CLean up the state
                ScannedCheckpointTag = null;
                // Clearing the roster makes the next list come from whichever roster is picked
                // next.
                IsRefreshing = false;
                Reset();
                ConfigurationService.SelectedRosterXmlId = Guid.Empty;

                try
                {
                    // A nested busy wrapper sits inside the outer one for the request itself.
                    using (new IsBusyWrapper(this))
                    {
                        await _logonViewModel.PerformRequestWorkloadOptions(ModelService.Logon);
                    }
                }
                catch (Exception exception)
                {
                    SorbetExtensions.Tag(exception, "ExecuteWorkloadOptions", null);
                    ProcessException(exception.Message, NavigationMessageType.TaskList);
                }
            }
        }

        public string WorkloadOptionsCommandText => TermValue.WorkloadOptionsCommandText;

        public string WorkloadOptionsCommandImage => CanExecuteWorkloadOptions ? Images.CommandImage.WorkloadOptions : Images.CommandImage.WorkloadOptionsDisabled;

        #endregion

        // Set by the view. RefreshWithAction, ExecuteClose and open scans call it when command
        // states change, and it is null until the view sets it.
        public Action RefreshToolbar { get; set; }

        #region IManualEntryCommander

        // Settable command and flag, not assigned anywhere in this class.
        public ICommand PerformManualEntry { get; set; }

        public bool CanExecuteManualEntry { get; set; }

        #endregion

        #region ISmartFormCommander

        public ICommand PerformSmartForm => CreateCommand(ExecuteSmartForm, () => CanExecuteSmartForm);

        // Smart form needs a planned scan with a task type on the scanned row, and
        // SmartFormIsEnabled true.
        public bool CanExecuteSmartForm => OpenScanning == false && ScannedShiftItem != null && ScannedShiftItem.HasTaskType && SmartFormIsEnabled;

        // Whether the scanned row's task type is done. False with no scanned row.
        public bool TaskTypeCompleted => ScannedShiftItem != null && ScannedShiftItem.TaskTypeCompleted;

        // Opens the task type matching the scanned checkpoint's task type. Finishing it sets
        // TaskTypeCompleted on that row, which lets the popup close and scanning go on.
        public void ExecuteSmartForm()
        {
            var taskType = ModelService.TaskTypes.FirstOrDefault(type => type.XmlId == ScannedShiftItem.CheckpointTaskTypeXmlId);
            var taskTypeViewModel = taskType?.CreateViewModel(AggregateService, this);

            if (taskTypeViewModel != null)
            {
                taskTypeViewModel.ScannedShiftItem = ScannedShiftItem;
                // The finish action captures the property, so it marks whichever row is
                // ScannedShiftItem when the form finishes.
                taskTypeViewModel.FinishAction = () => ScannedShiftItem.TaskTypeCompleted = true;
                taskTypeViewModel.NavigateToTaskType();
                taskTypeViewModel.ExecuteBackNavigationMessageType = NavigationMessageType.TaskList;
            }
        }

        // Questions checkpoints get their own label, and every other case uses the generic smart
        // form label.
        public string SmartFormCommandText
        {
            get
            {
                if (ScannedShiftItem != null)
                {
                    if (ScannedShiftItem.Checkpoint.TaskTypeOption.HasFlag(TaskTypeOption.Questions))
                    {
                        return TermValue.SmartFormQuestionsCommandText;
                    }

                    return TermValue.SmartFormCommandText;
                }

                return TermValue.SmartFormCommandText;
            }
        }

        public string SmartFormCommandImage => Images.CommandImage.SmartForm;

        // For a manual completion scan, the form can be opened only after the row is completed and
        // while its task type is not done. For other scans it can be opened only while the task
        // type is not done.
        public bool SmartFormIsEnabled => ScannedCheckpointTag?.CheckpointTagType == CheckpointTagType.ManualCompletionScan ? (ScannedShiftItem.IsCompleted && !TaskTypeCompleted) : !TaskTypeCompleted;

        #endregion

        #region IPullToRefreshCommander

        // Downloads without the busy overlay. IsRefreshing is cleared in finally whatever the
        // outcome.
        public async void ExecutePullToRefresh()
        {
            try
            {
                IsRefreshing = true;

                await Download(PushNotificationType.NotSet, false);
            }
            catch (Exception e)
            {
                SorbetExtensions.Tag(e, "ExecutePullToRefresh", null);
            }
            finally
            {
                IsRefreshing = false;
            }
        }

        public ICommand PerformPullToRefresh => CreateCommand(ExecutePullToRefresh, () => CanExecutePullToRefresh);

        // Allowed only in planned mode, meaning a shift end row is visible, and not while the
        // checked patrol is partly done.
        public bool CanExecutePullToRefresh
        {
            get
            {
                var canExecute = false;
                if (ShiftItems.Count > 0)
                {
                    canExecute = ShiftItems.Any(vm => vm.IsShiftEndShiftItem);
                }

                // A partly done patrol overrides the planned mode test, so a refresh cannot
                // replace rows with completed children.
                if (AtLeastOneShiftItemInProgress)
                {
                    canExecute = false;
                }

                return canExecute;
            }
        }

        public string PullToRefreshCommandText => TermValue.PullToRefreshCommandText;

        public string PullToRefreshCommandImage => Images.CommandImage.PullToRefresh;

        // Drives the pull to refresh indicator, raised only on change.
        public bool IsRefreshing
        {
            get => _isRefreshing;
            set
            {
                if (_isRefreshing != value)
                {
                    _isRefreshing = value;
                    RaisePropertyChanged(() => IsRefreshing);
                }
            }
        }

        #endregion

        #region IManuallyCompleteShiftCommander

        public ICommand PerformManuallyCompleteShift => CreateCommand(ExecuteManuallyCompleteShift, () => CanExecuteManuallyCompleteShift);

        // Manual completion is offered only for a manual completion scan whose row is not yet
        // completed.
        public bool CanExecuteManuallyCompleteShift => ScannedCheckpointTag?.CheckpointTagType == CheckpointTagType.ManualCompletionScan && ManuallyCompleteShiftIsEnabled;

        // The row's IsCompleted is read only for a manual completion scan.
        public bool ManuallyCompleteShiftIsEnabled
        {
            get
            {
                if (ScannedCheckpointTag?.CheckpointTagType == CheckpointTagType.ManualCompletionScan)
                {
                    if (ScannedShiftItem.IsCompleted)
                    {
                        return false;
                    }

                    return true;
                }

                return false;
            }
        }

        // Passes the request to the scanned row's own command. No scanned row does nothing.
        public void ExecuteManuallyCompleteShift()
        {
            ScannedShiftItem?.PerformManuallyCompleteShift.Execute(null);
        }

        public string ManuallyCompleteShiftCommandText => TermValue.ManuallyCompleteShiftCommandText;

        public string ManuallyCompleteShiftCommandImage => Images.CommandImage.ManuallyCompleteShift;

        #endregion

        #region IHomeCommander

        public ICommand PerformHome => CreateCommand(ExecuteHome, () => CanExecuteHome);

        // Home is available only with MySmartTask on and no save in progress.
        public bool CanExecuteHome => ConfigurationService.MySmartTask && !IsSaving;

        // Clears the popup, the list and the selected roster under IsBusy, then navigates home
        // after a delay.
        public async void ExecuteHome()
        {
            using (new IsBusyWrapper(this))
            {
                // Clean up the state
                ScannedCheckpointTag = null;
                IsRefreshing = false;
                Reset();
                ConfigurationService.SelectedRosterXmlId = Guid.Empty;


                SendDelayedNavigationMessage(NavigationMessageType.Home);
            }
        }

        public string HomeCommandText => TermValue.HomeCommandText;

        public string HomeCommandImage => Images.CommandImage.Home;

        #endregion

        #region IDownloader

        // Only work change and video call request pushes trigger a download.
        public override bool CanDownload(PushNotificationType pushNotificationType)
        {
            return pushNotificationType == PushNotificationType.WorkChange || pushNotificationType == PushNotificationType.VideoCallRequest;
        }

        // Stores the push type, the busy flag and the target view on the base, then runs the
        // shared Extensions.Download flow with SpecificDownload as its step.
        public override async Task<bool> Download(PushNotificationType pushNotificationType = PushNotificationType.NotSet, bool useIsBusy = true)
        {
            PushNotificationType = pushNotificationType;
            UseIsBusy = useIsBusy;
            NavigationMessageType = NavigationMessageType.TaskList;
            return await Extensions.Download(this, SpecificDownload);
        }

        // Performs the download for one push type. Any success refreshes this list and the home
        // view, and only a success that navigates sends a navigation message.
        protected override async Task<bool> SpecificDownload(PushNotificationType pushNotificationType)
        {
            var success = false;

            var downloadResult = DownloadResult.Failure;
            var navigationMessageType = NavigationMessageType.NotSet;
            object bindingContext = null;

            switch (pushNotificationType)
            {
                // NotSet, used by pull to refresh, and WorkChange both request tasking again for
                // the current roster and stay on the list.
                case PushNotificationType.NotSet:
                case PushNotificationType.WorkChange:
                    await _logonViewModel.PerformRequestTasking(ModelService.Logon, ConfigurationService.CurrentRosterXmlId, ActionToPerformType.ProceedToRequestTasking, true);
                    navigationMessageType = NavigationMessageType.TaskList;
                    downloadResult = DownloadResult.SuccessWithoutNavigation;
                    break;
                case PushNotificationType.VideoCallRequest:
                    if (await ProcessVideoCallRequest())
                    {
                        navigationMessageType = NavigationMessageType.VideoCall;
                        bindingContext = new VideoCallViewModel(AggregateService);
                        downloadResult = DownloadResult.Success;
                    }
                    break;
            }

            // SuccessWithoutNavigation refreshes without leaving the list. A video call request
            // that fails leaves the result as Failure and returns false.
            if (downloadResult == DownloadResult.Success || downloadResult == DownloadResult.SuccessWithoutNavigation)
            {
                Refresh();
                SendActionMessage<HomeViewModel>(ActionMessageType.Refresh);
                success = true;
            }

            // Only a successful video call request reaches here, and it navigates to a new video
            // call view model.
            if (downloadResult == DownloadResult.Success)
            {
                SendNavigationMessage(navigationMessageType, bindingContext);
                success = true;
            }

            return success;
        }

        #endregion

        #region IStartCommander

        public ICommand PerformStart => CreateCommand(ExecuteStart, () => CanExecuteStart);

        public bool CanExecuteStart => true;

        // Starts an NFC read and logs any exception. StartNfcScanning calls it on iOS.
        public async void ExecuteStart()
        {
            try
            {
                await NfcReader.ScanAsync();
            }
            catch (Exception e)
            {
                SorbetExtensions.Tag(e, "ExecuteStart", null);
            }
        }

        public string StartCommandText => TermValue.StartCommandText;

        public string StartCommandImage => Images.CommandImage.Start;

        #endregion

        #region Reminders

        // Schedules due, late and very late reminders for the cached current check call, or
        // failing that the first incomplete one from the model, and for the cached shift end.
        // Called when the app sleeps.
        public void AddReminders()
        {
            var currentCheckCallShiftItem = GetCurrentShiftItem(CallType.CheckCall);

            if (currentCheckCallShiftItem != null)
            {
                AddReminder(currentCheckCallShiftItem, ShiftItemReminderOption.Due);
                AddReminder(currentCheckCallShiftItem, ShiftItemReminderOption.Late);
                AddReminder(currentCheckCallShiftItem, ShiftItemReminderOption.VeryLate);
            }
            else
            {
                // A check call that is not yet in the list is wrapped in a new view model just to
                // work out its times and text.
                var checkCallShiftItem = GetFirstIncompleteCheckCallShiftItem();
                if (checkCallShiftItem != null)
                {
                    var nextShiftItem = new ShiftItemBaseViewModel(checkCallShiftItem, AggregateService, this);
                    AddReminder(nextShiftItem, ShiftItemReminderOption.Due);
                    AddReminder(nextShiftItem, ShiftItemReminderOption.Late);
                    AddReminder(nextShiftItem, ShiftItemReminderOption.VeryLate);
                }
            }

            // The shift end gets reminders only when it is in the cache.
            var currentShiftEndShiftItem = GetCurrentShiftItem(CallType.ShiftEnd);

            if (currentShiftEndShiftItem != null)
            {
                AddReminder(currentShiftEndShiftItem, ShiftItemReminderOption.Due);
                AddReminder(currentShiftEndShiftItem, ShiftItemReminderOption.Late);
                AddReminder(currentShiftEndShiftItem, ShiftItemReminderOption.VeryLate);
            }
        }

        // Cancels all check call reminders when a check call is current or pending, and all shift
        // end reminders when a shift end is cached. Cancelling works by reminder type, not by row.
        public void RemoveReminders()
        {
            var currentCheckCallShiftItem = GetCurrentShiftItem(CallType.CheckCall);
            if (currentCheckCallShiftItem != null)
            {
                Extensions.RemoveReminders(ShiftItemReminderOption.CheckCall, AggregateService);
            }
            else
            {
                var checkCallShiftItem = GetFirstIncompleteCheckCallShiftItem();
                if (checkCallShiftItem != null)
                {
                    Extensions.RemoveReminders(ShiftItemReminderOption.CheckCall, AggregateService);
                }
            }

            var currentShiftEndShiftItem = GetCurrentShiftItem(CallType.ShiftEnd);
            if (currentShiftEndShiftItem != null)
            {
                Extensions.RemoveReminders(ShiftItemReminderOption.ShiftEnd, AggregateService);
            }
        }

        // Time of the last unthrottled Notify. MinValue makes the next call run at once.
        public DateTime LastNotifyDateTime { get; set; }
        #endregion

        #region IWriteTagCommander

        public ICommand PerformWriteTag => CreateCommand(ExecuteWriteTag, () => CanExecuteWriteTag);

        // Tag writing is offered only on Android with NFC, when tag writing is allowed, and when
        // the popup is for a manual completion scan.
        public bool CanExecuteWriteTag => ClientDevice.OS == OS.Android && NfcProvider.HasNfc && ConfigurationService.AllowTagWriter && ScannedCheckpointTag?.CheckpointTagType == CheckpointTagType.ManualCompletionScan;

        // Fetches the checkpoint from the server by customer and checkpoint code, builds a tag
        // from its code, on-site text and URL, and loads that payload into the NFC writer in write
        // mode. The write itself is reported later through HandleNfcResult.
        public async void ExecuteWriteTag()
        {
            if (ScannedShiftItem != null)
            {
                // The button shows a wait label while the request runs.
                WriteTagCommandText = TermValue.PleaseWaitText;
                var customerCode = ScannedShiftItem.CustomerCode;
                var checkpointCode = ScannedShiftItem.CheckpointCode;

                // A failed request counts as no checkpoint, so the alert below shows and the button
                // text goes back to its default.
                Response response = null;
                try
                {
                    response = await WebService.RequestCheckpoint(ModelService.Logon, customerCode, checkpointCode);
                }
                catch (Exception e)
                {
                    SorbetExtensions.Tag(e, "ExecuteWriteTag", null);
                }

                // A missing response, data, tasking or checkpoint list, and an empty list, all
                // show the invalid checkpoint alert.
                if (response?.Data != null && response.Data.Tasking != null && response.Data.Tasking.CheckPoints != null)
                {
                    if (response.Data.Tasking.CheckPoints.Count > 0)
                    {
                        var checkpointToWrite = response.Data.Tasking.CheckPoints.FirstOrDefault();
                        if (checkpointToWrite != null)
                        {
                            // Write mode is set before the payload is loaded, so the next NFC
                            // contact writes rather than reads.
                            NfcProvider.NfcMode = NfcMode.Write;

                            var tag = new CheckpointTag { Code = checkpointToWrite.CheckPointCode, Text = checkpointToWrite.OnSiteInfoText, Uri = checkpointToWrite.OnSiteInfoUrl };
                            var payload = PayloadService.GetPayload(tag);
                            NfcWriter.ProcessPayload(payload, "com.quavilix.smarttask:chk", false);

                            // From here HandleNfcResult treats NFC results as write outcomes until
                            // ExecuteClose runs.
                            ReadyToWriteTag = true;
                            WriteTagCommandText = TermValue.WriteTagReadyCommandText;
                        }
                        else
                        {
                            SendErrorAlertMessage(TermValue.TagWriterCheckpointProvideAllDetailsTitle, TermValue.TagWriterCheckpointProvideAllDetailsMessage);
                        }
                    }
                    else
                    {
                        SendAlertMessage(NavigationMessageType.TaskList, TermValue.GenericErrorTitle, TermValue.InvalidCheckpointMessage);
                    }
                }
                else
                {
                    SendAlertMessage(NavigationMessageType.TaskList, TermValue.GenericErrorTitle, TermValue.InvalidCheckpointMessage);
                }
            }

            // Any path that did not prepare a write puts the default label back on the button.
            if (!ReadyToWriteTag)
            {
                WriteTagCommandText = TermValue.WriteTagCommandText;
            }
        }

        // An empty value falls back to the default label, so the button never shows blank text.
        public string WriteTagCommandText
        {
            get
            {
                if (string.IsNullOrEmpty(_writeTagCommandText))
                {
                    _writeTagCommandText = TermValue.WriteTagCommandText;
                }

                return _writeTagCommandText;
            }
            set
            {
                if (_writeTagCommandText != value)
                {
                    _writeTagCommandText = value;
                    RaisePropertyChanged();
                }
            }
        }

        public string WriteTagCommandImage => Images.CommandImage.WriteTag;

        // Raised only on change, and cleared again by ExecuteClose.
        public bool ReadyToWriteTag
        {
            get => _readyToWriteTag;
            set
            {
                if (value != _readyToWriteTag)
                {
                    _readyToWriteTag = value; RaisePropertyChanged();
                }
            }
        }

        // After a write, everything is reset the same way closing the popup does: read mode, no
        // payload, no tag and no scanned row.
        public void ResetAfterWrite()
        {
            ExecuteClose();
        }

        #endregion
    }
}
