/*
 * A view model for one run-sheet job. It shows the job's location, details and outstanding
 * activities, and drives the job's lifecycle: accept or reject, start, checkpoint scanning and
 * end. Scans come in from the camera or NFC and become a CheckpointTag. That tag is matched by
 * code against Activities to find a shift item, which ProcessScannedShiftItem checks before
 * raising a tasking response, marking the item complete and requesting an upload.
 * ScannedCheckpointTag and ScannedShiftItem together hold the open checkpoint popup until
 * ExecuteClose clears both. Status writes through to the job model and persists, moving
 * Pending/Accepted → InProgress → Completed, or to Rejected. A per-minute hook can raise a
 * site-safe prompt while the job is in progress.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Mango.Domain.Xml;
using static Quavilix.Sorbet.ViewModel.Images;
using Quavilix.Sorbet.Model;
using Quavilix.Sorbet.MangoModel;
using Quavilix.Sorbet.Service;
using Quavilix.Sorbet.Service.Interfaces;
using Quavilix.Sorbet.ViewModel.Interfaces;
using Quavilix.Sorbet.ViewModel.Interfaces.Commanders;
using Quavilix.Sorbet.ViewModel.Interfaces.Handlers;
using Quavilix.Sorbet.ViewModel.Interfaces.Providers;
using Task = System.Threading.Tasks.Task;

namespace Quavilix.Sorbet.ViewModel
{
    public class RunSheetJobViewModel : ExtendedViewModelBase,
                                        IStartCommander,
                                        IViewTitleProvider,
                                        INavigateCommander,
                                        ICallCommander,
                                        ICloseCommander,
                                        ILaunchContentCommander,
                                        IOnlineInfoCommander,
                                        ISmartFormCommander,
                                        IManuallyCompleteShiftCommander,
                                        IWriteTagCommander,
                                        IScanCommander,
                                        INfcResultHandler,
                                        IScannedShiftItemProvider,
                                        IEndRunSheetJobCommander,
                                        IRefreshable,
                                        IStartRunSheetJobCommander,
                                        IUploader,
                                        IAcceptCommander,
                                        IRejectCommander,
                                        ICancelCommander,
                                        IPerMinuteActionHandler,
                                        IPatrolSiteSafeResponseCommander,
                                        IPendingActivitiesResponseCommander
    {
        /// <summary>
        /// The model behind every job property shown here. Status and PatrolSiteSafeCompleted are
        /// written back to it and persisted through ModelService.Update.
        /// </summary>
        private readonly RunSheetJob _runSheetJob;
        /// <summary>
        /// The owning run sheet. It is read only to check that every sibling job is still Pending
        /// or Accepted before this job may be started.
        /// </summary>
        private readonly RunSheetViewModel _runSheetViewModel;
        /// <summary>
        /// Backing field for the open checkpoint popup. A non-null value is one of the three
        /// conditions that make PopupShown true.
        /// </summary>
        private CheckpointTag _scannedCheckpointTag;
        private bool _isFake;
        /// <summary>
        /// Cached activity view models, built lazily on first read of Activities. Refresh sets it
        /// to null so the next read rebuilds it from the job model.
        /// </summary>
        private List<RunSheetJobActivityViewModel> _activities;
        private bool _locationExpanded;
        private bool _detailsExpanded;
        private bool _activitiesExpanded;
        /// <summary>
        /// A null or empty value here makes the WriteTagCommandText getter substitute the default
        /// write-tag term.
        /// </summary>
        private string _writeTagCommandText;
        private bool _readyToWriteTag;
        /// <summary>
        /// Created lazily from the first PatrolStart activity and then kept for the life of this
        /// view model; Refresh does not rebuild it.
        /// </summary>
        private RunSheetJobActivityViewModel _patrolStartActivity;
        /// <summary>
        /// Created lazily from the first PatrolEnd activity and kept thereafter. The end, site-safe
        /// and pending-activities flows all read its shift item.
        /// </summary>
        private RunSheetJobActivityViewModel _patrolEndActivity;
        private bool _isUploading;
        private string _rejectComment;
        private bool _showRejectCommentPrompt;
        private bool _showPatrolSiteSafePrompt;
        private string _patrolSiteSafeComment;
        private bool _showPendingActivitiesPrompt;
        private string _pendingActivitiesComment;

        /// <summary>
        /// Subscribes to connectivity changes so that queued tasking responses are uploaded as soon
        /// as the device reconnects. Also registers for int messages carrying the upload count and
        /// seeds that count, so ViewTitle is right from the first render.
        /// </summary>
        [SuppressMessage("ReSharper", "UnusedVariable")]
        public RunSheetJobViewModel(RunSheetJob runSheetJob, RunSheetViewModel runSheetViewModel, IAggregateService aggregateService) 
            : base(aggregateService)
        {
            _runSheetJob = runSheetJob;
            _runSheetViewModel = runSheetViewModel;

            // The handler is an async lambda, so any exception not caught inside Upload surfaces
            // on the raising context rather than to the code that raised the event.
            ClientDevice.NetworkStatusChanged += async (sender, args) =>
            {
                if (ClientDevice.IsConnected)
                {
                    // Upload only runs when the count of queued responses matching this predicate
                    // is above zero. The same predicate appears at start-up and in CanUpload; keep
                    // all three in step.
                    var pendingTaskingResponseCount = TaskingResponseService.GetTaskingResponseCount(tr => tr.TaskXmlId == Guid.Empty);
                    if (pendingTaskingResponseCount > 0)
                    {
                        await Upload();
                    }
                }
            };
            
            // Any int message delivered to this recipient is taken as the new pending-upload count
            // and refreshes ViewTitle.
            Messenger.Register<int>(this, TaskingResponseUploadHandler);

            // The seeded value is written straight to the auto-property, which raises no change
            // notification; the view picks it up on its first read of ViewTitle.
            TaskingResponseUploadCount = TaskingResponseService.GetTaskingResponseCount(tr => tr.TaskXmlId == Guid.Empty);
        }

        #region IUsesLocation

        public string SiteLabelText => TermValue.SiteLabelText;
        public string SiteText => _runSheetJob.Location.Name;

        public string AddressLabelText => TermValue.AddressLabelText;
        public string AddressText => _runSheetJob.Location.Address.ToCommaSeparatedString();
        /// <summary>
        /// Breaks the address at every comma-space. For example, "1 High St, Town, AB1 2CD" becomes
        /// three lines separated by CR LF.
        /// </summary>
        public string AddressWithNewLinesText => AddressText.Replace(", ", "\r\n");

        public string VisitTypeLabelText => TermValue.VisitTypeLabelText;

        /// <summary>
        /// An alarm instruction anywhere in the job takes priority over the first activity's type.
        /// For example, activities [Patrol, AlarmInstruction] show the alarm-instruction text. A
        /// null or empty activity list gives an empty string.
        /// </summary>
        public string VisitTypeText =>
            _runSheetJob.Activities?.Any(x => x.Type == RunSheetJobActivityType.AlarmInstruction) ?? false
                ? RunSheetJobActivityType.AlarmInstruction.ToDisplayText()
                : _runSheetJob.Activities?.FirstOrDefault()?.Type.ToDisplayText() ?? string.Empty;

        public string Postcode => _runSheetJob.Location.Address.Postcode;

        /// <summary>
        /// A new command object is built on every read, bound to ExecuteStart and re-evaluating
        /// CanExecuteStart each time it is queried.
        /// </summary>
        public ICommand PerformStart
        {
            get
            {
                return CreateCommand(ExecuteStart, () => CanExecuteStart);
            }
        }

        /// <summary>
        /// All four conditions must hold: buttons shown, iOS, NFC hardware present and the
        /// activities panel expanded. On any other OS the start button stays disabled.
        /// </summary>
        public bool CanExecuteStart
        {
            get { return ShowButtons && ClientDevice.OS == OS.iOS && NfcProvider.HasNfc && ActivitiesExpanded; }
        }

        /// <summary>
        /// This is async void, so the catch is the only thing that stops a failed NFC scan from
        /// escaping to the synchronization context. Any exception is tagged and swallowed.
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
        /// <summary>
        /// The image follows CanExecuteStart, so the view must re-read it whenever any of that
        /// property's four inputs change.
        /// </summary>
        public string StartCommandImage => CanExecuteStart ? CommandImage.Start : CommandImage.StartDisabled;

        public string RunSheetJobInfoTitle => TermValue.RunSheetJobInfoTitle;
        public string RunSheetJobCommentsTitle => TermValue.RunSheetJobCommentsTitle;
        public string RunSheetJobMapTitle => TermValue.RunSheetJobMapTitle;

        /// <summary>
        /// Appends the pending-upload count when it is positive. For example, a title of "Job" with
        /// 3 pending gives "Job : 3"; with 0 pending it is just "Job".
        /// </summary>
        public string ViewTitle
        {
            get
            {
                var viewTitle = TermValue.RunSheetJobViewTitle;
                return TaskingResponseUploadCount > 0 ? $"{viewTitle} : {TaskingResponseUploadCount}" : viewTitle;
            }
        }

        public ICommand PerformNavigate
        {
            get
            {
                return CreateCommand(ExecuteNavigate, () => CanExecuteNavigate);
            }
        }

        public bool CanExecuteNavigate => true;

        /// <summary>
        /// Builds a maps URI from the navigation base term followed by the postcode. Any failure,
        /// such as a null postcode or a URI that will not parse, is reported to analytics and
        /// nothing opens.
        /// </summary>
        public void ExecuteNavigate()
        {
            try
            {
                string baseUri;
                switch (ClientDevice.OS)
                {
                    case OS.Android:
                        baseUri = TermValue.NavigationUri;
                        break;
                    case OS.iOS:
                        baseUri = TermValue.NavigationUri;
                        break;
                    default:
                        baseUri = TermValue.NavigationUri;
                        break;
                }
                // Spaces are stripped so the postcode forms one URI segment. For example, "AB1
                // 2CD" becomes "AB12CD".
                var postcode = Postcode.Replace(@" ", @"");
                ClientDevice.OpenUri(new Uri($"{baseUri}{postcode}"));

            }
            catch (Exception exception)
            {
                AnalyticsService.TagException(exception);
            }
        }

        public string NavigateCommandText => TermValue.NavigateCommandText;
        public string NavigateCommandImage => CommandImage.Navigate;

        #endregion

        #region ICallsNumber

        public ICommand PerformCall
        {
            get
            {
                return CreateCommand(ExecuteCall, () => CanExecuteCall);
            }
        }

        public bool CanExecuteCall => true;

        /// <summary>
        /// A missing number shows an alert titled with the site name instead of dialling. Otherwise
        /// the call is placed with the site name as the display label.
        /// </summary>
        public void ExecuteCall()
        {
            if (string.IsNullOrEmpty(TelephoneNumberText))
            {
                SendAlertMessage(NavigationMessageType.RunSheetJob, SiteText, TermValue.NoRunSheetJobTelephoneNumberMessage);
                return;
            }

            ExternalCommunicationService.Call(SiteText, TelephoneNumberText);
        }

        public string CallCommandText => TermValue.CallCommandText;
        public string CallCommandImage => CommandImage.Call;

        #endregion

        #region RunSheetJob Properties

        public string DetailsLabelText => TermValue.DetailsLabelText;

        public string DispatchIdLabelText => TermValue.DispatchIdLabelText;
        public string DispatchIdText => _runSheetJob.DispatchId;

        public string ReportedByLabelText => TermValue.ReportedByLabelText;
        public string ReportedByText => _runSheetJob.ReportedBy;

        public string AlarmTypeLabelText => TermValue.AlarmTypeLabelText;
        public string AlarmTypeText => _runSheetJob.AlarmType;

        public string AlarmDescriptionLabelText => TermValue.AlarmDescriptionLabelText;
        public string AlarmDescriptionText => _runSheetJob.AlarmDescription;


        #endregion

        #region IProvidesLocation

        public event Action GeoLocationUpdated;


        /// <summary>
        /// Attach and Detach must be called in pairs. While attached, the provider's event holds a
        /// reference to this view model and keeps it alive.
        /// </summary>
        public void AttachEventHandlers()
        {
            GeoLocationProvider.Updated += GeoLocationProviderOnUpdated;
        }

        public void DetachEventHandlers()
        {
            GeoLocationProvider.Updated -= GeoLocationProviderOnUpdated;
        }

        /// <summary>
        /// Forwards the update to its own subscribers first, then re-raises both coordinates. Those
        /// coordinates only change visibly when the job has no coordinate of its own.
        /// </summary>
        private void GeoLocationProviderOnUpdated(object sender, EventArgs eventArgs)
        {
            GeoLocationUpdated?.Invoke();

            RaisePropertyChanged(() => Latitude);
            RaisePropertyChanged(() => Longitude);
        }

        /// <summary>
        /// The job's own coordinate wins. The device position is used only when the location or its
        /// coordinate is missing, so in that case the map follows the device.
        /// </summary>
        public double Latitude
        {
            get
            {
                if (_runSheetJob?.Location?.Coordinate != null)
                {
                    return _runSheetJob.Location.Coordinate.Lat;
                }
                return GeoLocationProvider.Latitude;
            }
        }

        public double Longitude 
        {
            get
            {
                if (_runSheetJob?.Location?.Coordinate != null)
                {
                    return _runSheetJob.Location.Coordinate.Long;
                }
                return GeoLocationProvider.Longitude;
            }
        }

        #endregion

        public bool IsFake
        {
            get { return _isFake; }
            set
            {
                _isFake = value;
                RaisePropertyChanged("IsFake");
            }
        }

        /// <summary>
        /// Every read runs PopulateRunSheetJobActivities, but that method only fills an empty list.
        /// If every activity is excluded, the list stays empty and each read walks the job's
        /// activities again.
        /// </summary>
        public List<RunSheetJobActivityViewModel> Activities
        {
            get
            {
                if (_activities == null)
                {
                    _activities = new List<RunSheetJobActivityViewModel>();
                }

                PopulateRunSheetJobActivities();

                return _activities;
            }
            // Assigning null, as Refresh does, makes the next read create a fresh list and rebuild
            // it. Assigning a non-empty list bypasses population entirely.
            set
            {
                _activities = value;
                RaisePropertyChanged("Activities");
            }
        }

        /// <summary>
        /// Fills the list only when it is empty. Each activity that passes CanAdd gets a view
        /// model. If that view model's shift item is already complete, it is not shown; instead the
        /// activity's status is set to Completed and persisted, so CanAdd excludes it without
        /// building a view model next time.
        /// </summary>
        private void PopulateRunSheetJobActivities()
        {
            if (_activities.Count == 0)
            {
                if (_runSheetJob?.Activities != null)
                {
                    foreach (var activity in _runSheetJob.Activities.Where(CanAdd))
                    {
                        var viewModel = CreateViewModel(activity);

                        if (!viewModel.ShiftItemViewModel.IsCompleted)
                        {
                            _activities.Add(viewModel);
                        }
                        else
                        {
                            // This write happens inside a property getter, so merely reading
                            // Activities can update the stored model.
                            activity.Status = RunSheetJobActivityStatus.Completed;
                            ModelService.Update(activity);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Excludes activities already marked Completed, and all PatrolStart and PatrolEnd
        /// activities, which are held separately in PatrolStartActivity and PatrolEndActivity. For
        /// example, [PatrolStart, A pending, B completed, PatrolEnd] leaves only A.
        /// </summary>
        private bool CanAdd(RunSheetJobActivity runSheetJobActivity)
        {
            var result = true;

            if (runSheetJobActivity.Status == RunSheetJobActivityStatus.Completed)
            {
                result = false;
            }

            if (result)
            {
                switch (runSheetJobActivity.CallType)
                {
                    case CallType.PatrolStart:
                    case CallType.PatrolEnd:
                        result = false;
                        break;
                }
            }

            return result;
        }

        /// <summary>
        /// Each activity view model gets this job view model as its parent, along with the shared
        /// services.
        /// </summary>
        private RunSheetJobActivityViewModel CreateViewModel(RunSheetJobActivity activity)
        {
            return new RunSheetJobActivityViewModel(activity, this, AggregateService);
        }

        /// <summary>
        /// The three expanded flags behave as an accordion: opening one closes the other two. The
        /// recursion stops because each setter acts only on a change, and setting a flag to false
        /// never cascades.
        /// </summary>
        public bool LocationExpanded
        {
            get
            {
                return _locationExpanded;
            }
            set
            {
                if (_locationExpanded != value)
                {
                    _locationExpanded = value;
                    RaisePropertyChanged("LocationExpanded");

                    if (value)
                    {
                        DetailsExpanded = false;
                        ActivitiesExpanded = false;
                    }
                }
            }
        }

        public bool DetailsExpanded
        {
            get
            {
                return _detailsExpanded;
            }
            set
            {
                if (_detailsExpanded != value)
                {
                    _detailsExpanded = value;
                    RaisePropertyChanged("DetailsExpanded");

                    if (value)
                    {
                        LocationExpanded = false;
                        ActivitiesExpanded = false;
                    }
                }
            }
        }

        public bool ActivitiesExpanded
        {
            get
            {
                return _activitiesExpanded;
            }
            set
            {
                if (_activitiesExpanded != value)
                {
                    _activitiesExpanded = value;
                    RaisePropertyChanged("ActivitiesExpanded");

                    if (value)
                    {
                        LocationExpanded = false;
                        DetailsExpanded = false;
                    }

                    // Raised on every change, open or closed, because GetCanExecuteScan requires
                    // the activities panel to be expanded.
                    RaisePropertyChanged(() => CanExecuteScan);
                }

            }
        }

        /// <summary>
        /// Only a count of exactly 1 uses the singular term; 0 and 2 or more use the plural, as in
        /// "0 activities". Reading Activities here can trigger population.
        /// </summary>
        public string ActivitiesLabelText
        {
            get
            {
                var taskCount = Activities.Count;

                if (taskCount == 1)
                {
                    return $"{taskCount} {TermValue.ActivityLabelText}";
                }
                else
                {
                    return $"{taskCount} {TermValue.ActivitiesLabelText}";
                }
            }
        }

        public string CommentsLabelText => TermValue.CommentsLabelText;
        public string CommentsText => _runSheetJob.Comments;

        /// <summary>
        /// True while any of the three popups is shown. The setters for the tag, the site-safe
        /// prompt and the pending-activities prompt each raise it.
        /// </summary>
        public bool PopupShown => ScannedCheckpointTag != null || ShowPatrolSiteSafePrompt || ShowPendingActivitiesPrompt;

        /// <summary>
        /// Compares by reference, so assigning a different instance with equal content still
        /// notifies. Dependent properties are raised only when a tag is set. Clearing raises just
        /// ScannedCheckpointTag and PopupShown, and RefreshScan and RefreshWithAction re-raise the
        /// rest.
        /// </summary>
        public CheckpointTag ScannedCheckpointTag
        {
            get { return _scannedCheckpointTag; }
            set
            {
                if (!ReferenceEquals(value, _scannedCheckpointTag))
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

                    RaisePropertyChanged(() => PopupShown);
                }
            }
        }

        /// <summary>
        /// These three accessors all return an empty string when no tag is open, so bindings never
        /// receive null.
        /// </summary>
        public string ScannedCheckpointTagCode => ScannedCheckpointTag == null ? string.Empty : ScannedCheckpointTag.Code;
        /// <summary>
        /// Prefers the checkpoint name that GetScannedShiftItem copies onto the tag, and falls back
        /// to the raw code when there is no name.
        /// </summary>
        public string ScannedCheckpointTagDisplayText => ScannedCheckpointTag == null ? string.Empty : string.IsNullOrEmpty(ScannedCheckpointTag.Name) ? ScannedCheckpointTag.Code : ScannedCheckpointTag.Name;
        public string ScannedCheckpointTagText => ScannedCheckpointTag == null ? string.Empty : ScannedCheckpointTag.Text;

        #region Close

        public ICommand PerformClose
        {
            get
            {
                return CreateCommand(ExecuteClose, () => CanExecuteClose);
            }
        }

        /// <summary>
        /// Closing is allowed when there is no shift item, its task type is absent or optional, or
        /// its mandatory task type is done. It is also allowed when a manual completion is still
        /// possible on an uncompleted item. A mandatory, unfinished smart form therefore keeps the
        /// popup open.
        /// </summary>
        public bool CanExecuteClose
        {
            get
            {
                return (CanExecuteManuallyCompleteShift && !ScannedShiftItem.IsCompleted) || ScannedShiftItem == null || !ScannedShiftItem.HasTaskType || !ScannedShiftItem.TaskTypeMandatory || (ScannedShiftItem.TaskTypeMandatory && ScannedShiftItem.TaskTypeCompleted);
            }
        }

        /// <summary>
        /// Leaves any write mode before clearing the popup: NFC goes back to read, the armed flag
        /// and button text are reset, and the pending payload is discarded. ScannedShiftItem raises
        /// nothing itself, so RefreshScan is needed afterwards to update the scan button.
        /// </summary>
        public void ExecuteClose()
        {
            NfcProvider.NfcMode = NfcMode.Read;
            ReadyToWriteTag = false;
            WriteTagCommandText = TermValue.WriteTagCommandText;
            NfcWriter.ResetPayload();

            ScannedCheckpointTag = null;
            ScannedShiftItem = null;

            RefreshScan();

            if (RefreshToolbar != null)
            {
                RefreshToolbar();
            }
        }

        public string CloseCommandText => TermValue.CloseCommandText;
        public string CloseCommandImage => CommandImage.Close;

        #endregion

        #region ILaunchContentCommander

        public ICommand PerformLaunchContent
        {
            get
            {
                return CreateCommand(ExecuteLaunchContent, () => CanExecuteLaunchContent);
            }
        }

        /// <summary>
        /// Needs an open tag whose URI type is set; a tag without content leaves the button
        /// disabled.
        /// </summary>
        public bool CanExecuteLaunchContent
        {
            get
            {
                return ScannedCheckpointTag != null && ScannedCheckpointTag.UriType != CheckpointUriType.NotSet;
            }
        }

        /// <summary>
        /// Dispatches on the tag's URI type to call, SMS, email or open a URI. Types not listed do
        /// nothing. The outer catch tags anything else, such as a null tag.
        /// </summary>
        public void ExecuteLaunchContent()
        {
            try
            {
                switch (ScannedCheckpointTag.UriType)
                {
                    case CheckpointUriType.Telephone:
                        // An empty display name is passed, so the call uses only the recipient
                        // number from the tag.
                        ExternalCommunicationService.Call(string.Empty, ScannedCheckpointTag.Recipient);
                        break;
                    case CheckpointUriType.Sms:
                        ExternalCommunicationService.Sms(ScannedCheckpointTag.Recipient, ScannedCheckpointTag.Body, true);
                        break;
                    case CheckpointUriType.Email:
                        ExternalCommunicationService.Email(ScannedCheckpointTag.Recipient, ScannedCheckpointTag.Subject,
                            ScannedCheckpointTag.Body);
                        break;
                    case CheckpointUriType.Uri:
                        // This inner catch turns an unparsable or unopenable URI into an alert
                        // that shows the raw value, while still tagging the exception.
                        try
                        {
                            ClientDevice.OpenUri(new Uri(ScannedCheckpointTag.Uri));
                        }
                        catch (Exception ex)
                        {
                            ex.Tag();
                            SendAlertMessage(NavigationMessageType.TaskList, TermValue.UnrecognisedContentTitle, $"{TermValue.UnrecognisedContentMessage} : {ScannedCheckpointTag.Uri}");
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
        /// Telephone, SMS and email get specific wording; Uri and any other type share the generic
        /// term. With no tag open the text is empty.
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

        public string LaunchContentCommandImage => CommandImage.LaunchContent;

        #endregion

        #region IHaveOnlineInfo

        public ICommand PerformOnlineInfo
        {
            get
            {
                return CreateCommand(ExecuteOnlineInfo, () => CanExecuteOnlineInfo);
            }
        }

        /// <summary>
        /// Enabled for an open-scan tag, or for a scanned shift item that reports online info,
        /// whichever holds first.
        /// </summary>
        public bool CanExecuteOnlineInfo
        {
            get
            {
                return (ScannedCheckpointTag != null && ScannedCheckpointTag.CheckpointTagType == CheckpointTagType.OpenScan) ||
                       (ScannedShiftItem != null && ScannedShiftItem.HasOnlineInfo);
            }
        }

        /// <summary>
        /// Asks the web service for the checkpoint's off-site info and shows it as an alert. Being
        /// offline, an unsuccessful result, missing info or an exception all leave success false,
        /// so each of those cases ends in the same network-error alert.
        /// </summary>
        public async void ExecuteOnlineInfo()
        {
            var success = false;

            try
            {
                if (ClientDevice.IsConnected)
                {
                    // Reads ScannedCheckpointTag.Code, so this needs an open tag. With no tag the
                    // exception is caught and the user sees the network-error alert.
                    var result = await WebService.RequestCheckpointOffSiteInfo(ModelService.Logon, ScannedCheckpointTag.Code);
                    if (result.Success && result.Data.Tasking.CheckPointOffSiteInfo != null)
                    {
                        var checkPointOffSiteInfo = result.Data.Tasking.CheckPointOffSiteInfo;

                        // The title falls back to the company name and the body to the checkpoint
                        // name whenever the look-up text is null or empty.
                        var header = checkPointOffSiteInfo.OffSiteLookUpTitle;

                        if (string.IsNullOrEmpty(header))
                        {
                            header = checkPointOffSiteInfo.CompanyName;
                        }

                        var message = checkPointOffSiteInfo.OffSiteLookUpBody;

                        if (string.IsNullOrEmpty(message))
                        {
                            message = checkPointOffSiteInfo.CheckPointName;
                        }

                        SendAlertMessage(NavigationMessageType.TaskList, header, message);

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
                SendAlertMessage(NavigationMessageType.TaskList, TermValue.NetworkConnectionErrorTitle, TermValue.NetworkConnectionErrorMessage);
            }
        }

        public string OnlineInfoCommandText => TermValue.OnlineInfoCommandText;
        public string OnlineInfoCommandImage => CommandImage.OnlineInfo;

        #endregion

        #region ISmartFormCommander

        public ICommand PerformSmartForm
        {
            get
            {
                return CreateCommand(ExecuteSmartForm, () => CanExecuteSmartForm);
            }
        }

        /// <summary>
        /// Requires a scanned shift item that has a task type, and SmartFormIsEnabled must hold,
        /// which among other things means the task type is not already completed.
        /// </summary>
        public bool CanExecuteSmartForm
        {
            get
            {
                return ScannedShiftItem != null && ScannedShiftItem.HasTaskType && SmartFormIsEnabled;
            }
        }

        public bool TaskTypeCompleted => ScannedShiftItem != null && ScannedShiftItem.TaskTypeCompleted;

        public void ExecuteSmartForm()
        {
            // The work is deferred by 1 ms, presumably so the busy indicator can render before the
            // form is built.
            IsBusy = true;

            DelayedActionService.ProcessDelayedAction(TimeSpan.FromMilliseconds(1), () =>
            {
                // Finds the task type whose XmlId equals the checkpoint's task-type id. If none
                // matches, no form opens, but IsBusy is still cleared below.
                var taskType = ModelService.TaskTypes.FirstOrDefault(type => type.XmlId == ScannedShiftItem.CheckpointTaskTypeXmlId);
                var taskTypeViewModel = taskType?.CreateViewModel(AggregateService, this);

                if (taskTypeViewModel != null)
                {
                    taskTypeViewModel.ScannedShiftItem = ScannedShiftItem;
                    // When the form finishes, the shift item's TaskTypeCompleted is set.
                    // GetCanExecuteScan, CanExecuteClose and MandatoryTaskTypeCompleted all read
                    // that flag, so finishing the form unblocks scanning and closing.
                    taskTypeViewModel.FinishAction = () => ScannedShiftItem.TaskTypeCompleted = true;
                    taskTypeViewModel.NavigateToTaskType();

                    taskTypeViewModel.ExecuteBackNavigationMessageType = NavigationMessageType.GoBack;
                }

                IsBusy = false;
            });
        }

        /// <summary>
        /// A checkpoint whose task-type options include Questions shows the questions wording;
        /// every other case uses the smart-form wording.
        /// </summary>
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
                }

                return TermValue.SmartFormCommandText;
            }
        }

        public string SmartFormCommandImage => CommandImage.SmartForm;

        /// <summary>
        /// For a manual-completion scan, the form opens only after the item has been manually
        /// completed and while the form is still unfilled. For any other scan, it opens whenever
        /// the form is unfilled.
        /// </summary>
        public bool SmartFormIsEnabled
        {
            get
            {
                if (ScannedCheckpointTag?.CheckpointTagType == CheckpointTagType.ManualCompletionScan)
                {
                    return ScannedShiftItem.IsCompleted && !TaskTypeCompleted;
                }

                return !TaskTypeCompleted;
            }
        }

        #endregion

        #region IManuallyCompleteShiftCommander

        public ICommand PerformManuallyCompleteShift
        {
            get
            {
                return CreateCommand(ExecuteManuallyCompleteShift, () => CanExecuteManuallyCompleteShift);
            }
        }

        /// <summary>
        /// Needs a manual-completion tag and a shift item that is not yet complete.
        /// </summary>
        public bool CanExecuteManuallyCompleteShift
        {
            get
            {
                return ScannedCheckpointTag?.CheckpointTagType == CheckpointTagType.ManualCompletionScan && ManuallyCompleteShiftIsEnabled;
            }
        }

        /// <summary>
        /// Reads ScannedShiftItem.IsCompleted directly, so a manual-completion tag is expected to
        /// arrive together with a scanned shift item.
        /// </summary>
        public bool ManuallyCompleteShiftIsEnabled
        {
            get
            {
                if (ScannedCheckpointTag?.CheckpointTagType == CheckpointTagType.ManualCompletionScan)
                {
                    return !ScannedShiftItem.IsCompleted;
                }

                return false;
            }
        }

        /// <summary>
        /// Delegates to the shift item's own command. With no scanned item nothing happens.
        /// </summary>
        public void ExecuteManuallyCompleteShift()
        {
            ScannedShiftItem?.PerformManuallyCompleteShift.Execute(null);
        }

        public string ManuallyCompleteShiftCommandText => TermValue.ManuallyCompleteShiftCommandText;
        public string ManuallyCompleteShiftCommandImage => CommandImage.ManuallyCompleteShift;

        #endregion

        #region IWriteTagCommander

        public ICommand PerformWriteTag
        {
            get
            {
                return CreateCommand(ExecuteWriteTag, () => CanExecuteWriteTag);
            }
        }

        /// <summary>
        /// Needs an Android device with NFC, configuration that allows tag writing, and an open
        /// manual-completion tag.
        /// </summary>
        public bool CanExecuteWriteTag
        {
            get
            {
                return ClientDevice.OS == OS.Android && NfcProvider.HasNfc && ConfigurationService.AllowTagWriter &&
                       (ScannedCheckpointTag?.CheckpointTagType == CheckpointTagType.ManualCompletionScan);
            }
        }

        /// <summary>
        /// Fetches the checkpoint's details from the server using the scanned item's customer and
        /// checkpoint codes. It then builds a tag from the first checkpoint returned, prepares its
        /// payload and switches NFC to write mode. Once ReadyToWriteTag is true, the next NFC
        /// contact goes to the write branch of HandleNfcResult instead of being read as a scan.
        /// </summary>
        public async void ExecuteWriteTag()
        {
            if (ScannedShiftItem != null)
            {
                WriteTagCommandText = TermValue.PleaseWaitText;

                var customerCode = ScannedShiftItem.CustomerCode;
                var guardCode = ScannedShiftItem.CheckpointCode;

                // A failed request counts as no checkpoint, so the alert below shows and the button
                // text goes back to its default.
                Response response = null;
                try
                {
                    response = await WebService.RequestCheckpoint(ModelService.Logon, customerCode, guardCode);
                }
                catch (Exception ex)
                {
                    ex.Tag();
                }

                // A missing response, data, tasking or checkpoint list all fall to the same
                // invalid-checkpoint alert as an empty list.
                if (response?.Data != null && response.Data.Tasking != null && response.Data.Tasking.CheckPoints != null)
                {
                    if (response.Data.Tasking.CheckPoints.Count > 0)
                    {
                        // The list is known to be non-empty here, so the else branch below runs
                        // only when the first element itself is null.
                        var checkpoint = response.Data.Tasking.CheckPoints.FirstOrDefault();

                        if (checkpoint != null)
                        {
                            NfcProvider.NfcMode = NfcMode.Write;

                            // Only code, on-site text and URL are carried into the written tag;
                            // other checkpoint fields are not included.
                            var tag = new CheckpointTag
                            {
                                Code = checkpoint.CheckPointCode,
                                Text = checkpoint.OnSiteInfoText,
                                Uri = checkpoint.OnSiteInfoUrl
                            };

                            var payload = PayloadService.GetPayload(tag);

                            // This constant is passed to the writer together with the payload, so
                            // changing it changes what is handed to the NFC writer for every tag.
                            const string uri = "com.quavilix.smarttask:chk";

                            NfcWriter.ProcessPayload(payload, uri, false);

                            ReadyToWriteTag = true;

                            WriteTagCommandText = TermValue.WriteTagReadyCommandText;
                        }
                        else
                        {
                            SendErrorAlertMessage(TermValue.TagWriterCheckpointProvideAllDetailsTitle,
                                TermValue.TagWriterCheckpointProvideAllDetailsMessage);
                        }
                    }
                    else
                    {
                        SendAlertMessage(NavigationMessageType.TaskList, TermValue.GenericErrorTitle,
                            TermValue.InvalidCheckpointMessage);
                    }
                }
                else
                {
                    SendAlertMessage(NavigationMessageType.TaskList, TermValue.GenericErrorTitle,
                        TermValue.InvalidCheckpointMessage);
                }
            }

            // Whenever no write was armed, including when there is no shift item and on every
            // failure path, the "please wait" text goes back to the default label.
            if (ReadyToWriteTag == false)
            {
                WriteTagCommandText = TermValue.WriteTagCommandText;
            }
        }

        /// <summary>
        /// The getter fills an unset value with the default term, so the button never shows empty
        /// text.
        /// </summary>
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
                    RaisePropertyChanged("WriteTagCommandText");
                }
            }
        }

        public string WriteTagCommandImage => CommandImage.WriteTag;

        public bool ReadyToWriteTag
        {
            get { return _readyToWriteTag; }
            set
            {
                if (value != _readyToWriteTag)
                {
                    _readyToWriteTag = value;
                    RaisePropertyChanged("ReadyToWriteTag");
                }
            }
        }

        /// <summary>
        /// Runs the same teardown as Close. HandleNfcResult passes it as the callback for every
        /// write outcome, so each write ends with NFC back in read mode and the popup closed.
        /// </summary>
        public void ResetAfterWrite()
        {
            ExecuteClose();
        }

        #endregion

        #region Opacity

        /// <summary>
        /// A disabled command is shown at half opacity and an enabled one at full opacity; the same
        /// rule applies to all three buttons here and to ScanOpacity.
        /// </summary>
        public double LaunchContentOpacity => !CanExecuteLaunchContent ? 0.5 : 1;
        public double OnlineInfoOpacity => !CanExecuteOnlineInfo ? 0.5 : 1;
        public double SmartFormOpacity => !CanExecuteSmartForm ? 0.5 : 1;

        #endregion

        #region ISupportsScan

        /// <summary>
        /// A plain auto-property that raises no change notification. Code that assigns it must
        /// raise its dependents, as ExecuteClose and Refresh do.
        /// </summary>
        public ShiftItemBaseViewModel ScannedShiftItem { get; set; }

        public ICommand PerformManualEntry { get; set; }
        public bool CanExecuteManualEntry { get; set; }

        /// <summary>
        /// Set by the view and optional. Each caller checks for null before invoking it.
        /// </summary>
        public Action RefreshToolbar { get; set; }

        #endregion

        #region IScanCommander

        /// <summary>
        /// Re-raises the scan command, its enabled state and its opacity together, because all
        /// three derive from GetCanExecuteScan.
        /// </summary>
        private void RefreshScan()
        {
            RaisePropertyChanged(() => PerformScan);
            RaisePropertyChanged(() => CanExecuteScan);
            RaisePropertyChanged(() => ScanOpacity);
        }


        /// <summary>
        /// The barcode passed to the can-execute predicate is ignored; enablement depends only on
        /// CanExecuteScan.
        /// </summary>
        public ICommand PerformScan
        {
            get
            {
                return CreatePerformScanCommand<ScanResult>(ExecuteScan, barcode => CanExecuteScan);
            }
        }

        public bool CanExecuteScan => GetCanExecuteScan();

        /// <summary>
        /// First, scanning is allowed if no tag is open, the open tag has no text, or configuration
        /// does not force tag info to be read. Then an unfinished mandatory task type on the
        /// scanned item blocks it. Finally the activities panel must be expanded. For example, with
        /// forcing on and a tag with text open, scanning stays off until the popup closes.
        /// </summary>
        private bool GetCanExecuteScan()
        {
            var canExecute = GetCountOfCheckpoints() > 0
                ? ScannedCheckpointTag == null || string.IsNullOrEmpty(ScannedCheckpointTagText) || !ConfigurationService.ForceTagInfoToBeRead
                : !ConfigurationService.ForceTagInfoToBeRead || ScannedCheckpointTag == null || string.IsNullOrEmpty(ScannedCheckpointTagText);

            if (canExecute)
            {
                if (ScannedShiftItem != null)
                {
                    if (ScannedShiftItem.TaskTypeMandatory)
                    {
                        if (!ScannedShiftItem.TaskTypeCompleted)
                        {
                            canExecute = false;
                        }
                    }
                }
            }

            if (canExecute)
            {
                canExecute = ActivitiesExpanded;
            }

            return canExecute;
        }

        /// <summary>
        /// A null argument means "open the camera scanner". If the scanner returns null, for
        /// example when the user cancels, nothing further happens. An empty barcode is ignored
        /// without an alert.
        /// </summary>
        public async void ExecuteScan(ScanResult scanResult)
        {
            if (scanResult == null)
            {
                scanResult = await ScannerService.Scan();
            }

            if (scanResult != null)
            {
                // Every scan is logged to analytics by name, without the barcode, which may hold a logon.
                AnalyticsService.TagEvent(nameof(ExecuteScan), true);

                if (!string.IsNullOrEmpty(scanResult.Barcode))
                {
                    // A barcode that decodes to no checkpoint tag prompts the user to scan a
                    // checkpoint tag instead.
                    var tag = PayloadService.GetCheckpointTag(scanResult.Barcode);

                    if (tag != null)
                    {
                        ProcessCheckpointTag(tag);
                    }
                    else
                    {
                        SendAlertMessage(NavigationMessageType.TaskList, TermValue.ScanCheckpointTagTitle, TermValue.ScanCheckpointTagPrompt);
                    }
                }
            }
        }

        public string ScanCommandText => TermValue.ScanCommandText;
        public string ScanCommandImage => CanExecuteScan ? CommandImage.Scan : CommandImage.ScanDisabled;

        public double ScanOpacity   => !CanExecuteScan   ? 0.5 : 1;
        #endregion

        #region Processing

        /// <summary>
        /// The tag becomes the open popup only on Success. OpenScanning and Failure leave the popup
        /// closed. ScannedShiftItem is set inside ProcessScannedShiftItem before the tag is
        /// assigned, so the notifications the tag setter raises already see the new item.
        /// </summary>
        private void ProcessCheckpointTag(CheckpointTag checkpointTag)
        {
            var shiftItem = GetScannedShiftItem(checkpointTag);

            if (ProcessScannedShiftItem(shiftItem) == ScannedShiftItemResult.Success)
            {
                HapticFeedbackService.Feedback(500);
                ScannedCheckpointTag = checkpointTag;
                // Every successful scan is marked as a planned scan, whatever type the decoded tag
                // carried.
                ScannedCheckpointTag.CheckpointTagType = CheckpointTagType.PlannedScan;
            }
        }

        /// <summary>
        /// Counts activities that have a checkpoint. Reading Activities may populate it; any
        /// exception is tagged and the count falls back to 0.
        /// </summary>
        private int GetCountOfCheckpoints()
        {
            var count = 0;

            try
            {
                count = Activities.Count(x => x.Checkpoint != null);
            }
            catch (Exception ex)
            {
                ex.Tag();
            }

            return count;
        }

        private ShiftItemBaseViewModel GetScannedShiftItem(CheckpointTag checkpointTag)
        {
            ShiftItemBaseViewModel shiftItem = null;

            // Matches codes without regard to case by upper-casing both sides, so a tag code
            // "ab12" finds checkpoint "AB12". Only the first matching activity is used.
            var activity = Activities.FirstOrDefault(
                a => a.Checkpoint != null && a.Checkpoint.CheckPointCode.ToUpper() == checkpointTag.Code.ToUpper());

            if (activity != null)
            {
                shiftItem = activity.ShiftItemViewModel;
            }

            if (shiftItem != null)
            {
                // Copies the checkpoint name onto the tag, which ScannedCheckpointTagDisplayText
                // then prefers over the code.
                checkpointTag.Name = shiftItem.CheckpointName;
            }

            return shiftItem;
        }

        /// <summary>
        /// Validates a scanned item against the next outstanding item. An unknown tag gives
        /// OpenScanning when nothing is outstanding, and a not-in-task alert otherwise. A known tag
        /// is rejected, with an alert, if it is not checked, if its job parent is not yet arrived,
        /// if it is out of sequence, or if it is not yet due. Only when it passes every check is it
        /// completed.
        /// </summary>
        private ScannedShiftItemResult ProcessScannedShiftItem(ShiftItemBaseViewModel scannedShiftItem)
        {
            var result = ScannedShiftItemResult.Failure;

            if (scannedShiftItem != null)
            {
                if (NextShiftItem != null)
                {
                    // A known item that is not checked gets the same not-in-task alert as a tag
                    // that matched nothing.
                    if (scannedShiftItem.IsChecked)
                    {
                        // For a parent of patrol type Job, the user must have arrived before any
                        // checkpoint counts.
                        if (scannedShiftItem.Parent?.PatrolType == PatrolType.Job && scannedShiftItem.Parent.IsArrived == false)
                        {
                            SendAlertMessage(NavigationMessageType.TaskList, TermValue.TaskNotArrivedAtTitle, TermValue.TaskNotArrivedAtMessage);
                            return ScannedShiftItemResult.Failure;
                        }

                        // Sequence is decided by the item's own CanProcess, given the XmlId of the
                        // first outstanding item. On refusal, the alert names both the scanned and
                        // the expected checkpoint.
                        if (scannedShiftItem.CanProcess(NextShiftItem.ShiftItem.XmlId))
                        {
                            if (scannedShiftItem.CanComplete)
                            {
                                // The success steps run in this order: the checkpoint is removed
                                // from the service by code and id, the item is recorded as
                                // scanned, a checkpoint-scanned response is queued and the item is
                                // marked complete. An upload is then requested, and Refresh
                                // rebuilds Activities so the completed item drops out of the list.
                                EstimoteService.Remove(scannedShiftItem.CheckpointCode, scannedShiftItem.CheckpointXmlId);

                                ScannedShiftItem = scannedShiftItem;

                                // Stored through ConfigurationService, not in this view model, so
                                // the value is shared wherever that service is read.
                                CheckedShiftItemXmlId = scannedShiftItem.ShiftItem.XmlId;

                                TaskingResponseService.RaiseCheckpointScannedResponse(scannedShiftItem.ShiftItem, scannedShiftItem.Checkpoint);

                                ModelService.MarkShiftItemAsComplete(scannedShiftItem.ShiftItem);

                                SendActionMessage(ActionMessageType.Upload);

                                Refresh();

                                result = ScannedShiftItemResult.Success;
                            }
                            else
                            {
                                //Cannot process next shift item if minutes between scanned time and expected time
                                SendErrorAlertMessage(TermValue.CheckpointNotDueTitle, string.Format(TermValue.CheckpointNotDueMessage, scannedShiftItem.GetCallTimeExpectedMinusPreWindowText(ConfigurationService.AllowedMinsPreCheckpoint)));
                            }
                        }
                        else
                        {
                            //Cannot process next shift item if not in sequence
                            SendErrorAlertMessage(TermValue.WrongCheckpointTitle, string.Format(TermValue.WrongCheckpointMessage, scannedShiftItem.CheckpointName, NextShiftItem.CheckpointName));
                        }
                    }
                    else
                    {
                        //Cannot process next shift item if not in the shift at all
                        SendErrorAlertMessage(TermValue.CheckpointNotInTaskTitle, TermValue.CheckpointNotInTaskMessage);
                    }
                }
            }
            else
            {
                //Cannot process next shift item if not in the shift at all
                if (NextShiftItem != null)
                {
                    SendErrorAlertMessage(TermValue.CheckpointNotInTaskTitle,
                        TermValue.CheckpointNotInTaskMessage);
                }
                else
                {
                    return ScannedShiftItemResult.OpenScanning;
                }
            }

            return result;
        }

        /// <summary>
        /// The first activity that has a shift item. Completed activities are filtered out of
        /// Activities, so this is the earliest outstanding item in list order.
        /// </summary>
        public ShiftItemBaseViewModel NextShiftItem => GetNextShiftItem();

        public List<ShiftItemBaseViewModel> ShiftItems { get; }

        public bool AtLeastOneShiftItemInProgress { get; }

        public async Task ProcessShiftEndShiftItem(ShiftItemBaseViewModel shiftEndShiftItem)
        {
            await Task.CompletedTask;
        }

        public async Task PromptForInprogressShiftEnd(ShiftItemBaseViewModel shiftEndShiftItem)
        {
            await Task.CompletedTask;
        }

        private ShiftItemBaseViewModel GetNextShiftItem()
        {
            return Activities.FirstOrDefault(a => a.ShiftItemViewModel != null)?.ShiftItemViewModel;
        }

        /// <summary>
        /// Reads and writes pass straight through to ConfigurationService; no change notification
        /// is raised.
        /// </summary>
        public Guid CheckedShiftItemXmlId
        {
            get { return ConfigurationService.CheckedShiftItemXmlId; }
            set { ConfigurationService.CheckedShiftItemXmlId = value; }
        }

        #endregion

        #region INfcResultHandler

        /// <summary>
        /// Works in two modes. When a write is armed, the result reports the outcome of writing a
        /// tag, and every outcome ends in ResetAfterWrite. Otherwise the payload is decoded as a
        /// checkpoint tag. With no popup open the tag is handled at once. With a popup open,
        /// forcing tag info blocks the scan when the tag has text; otherwise the scan goes ahead
        /// only once any mandatory task type is done.
        /// </summary>
        public void HandleNfcResult(NfcResult nfcResult)
        {
            try
            {
                if (ReadyToWriteTag)
                {
                    switch (nfcResult.Status)
                    {
                        case NfcResultStatus.Success:
                            // The success alert is titled with the status name. Its callback marks
                            // the item as written and re-raises Activities before resetting, so
                            // the list can show the written state.
                            SendAlertMessage(nfcResult.Status.ToString(), TermValue.TagWriteSuccessMessage, () =>
                            {
                                if (ScannedShiftItem != null)
                                {
                                    ScannedShiftItem.IsTagWritten = true;

                                    RaisePropertyChanged(() => Activities);
                                }

                                ResetAfterWrite();
                            });
                            break;
                        case NfcResultStatus.ReadOnlyTagDiscovered:
                            SendErrorAlertMessage(TermValue.TagWriterModeCheckpointReadOnlyTagDiscoveredTitle,
                                TermValue.TagWriterModeCheckpointReadOnlyTagDiscoveredMessage, ResetAfterWrite);
                            break;
                        default:
                            SendErrorAlertMessage(TermValue.TagWriterModeCheckpointFailureTitle,
                                TermValue.TagWriterModeCheckpointFailureMessage, ResetAfterWrite);
                            break;
                    }
                }
                else
                {
                    var checkPointTag = PayloadService.GetCheckpointTag(nfcResult.Payload);
                    var payloadLogon = PayloadService.GetLogon(nfcResult.Payload);

                    if (checkPointTag != null)
                    {
                        if (ScannedCheckpointTag == null)
                        {
                            HandleCheckpointNfcResult(checkPointTag);
                        }
                        else
                        {
                            // Forcing applies only when the open tag has text to read; a tag
                            // without text always falls through to the mandatory task-type check.
                            if (!string.IsNullOrEmpty(ScannedCheckpointTagText))
                            {
                                if (ConfigurationService.ForceTagInfoToBeRead)
                                {
                                    SendErrorAlertMessage(ScannedCheckpointTagDisplayText,
                                        TermValue.PleaseClosePopupMessage);
                                }
                                else
                                {
                                    if (MandatoryTaskTypeCompleted())
                                    {
                                        HandleCheckpointNfcResult(checkPointTag);
                                    }
                                }
                            }
                            else
                            {
                                if (MandatoryTaskTypeCompleted())
                                {
                                    HandleCheckpointNfcResult(checkPointTag);
                                }
                            }
                        }
                    }
                    else
                    {
                        SendErrorAlertMessage(TermValue.ScanCheckpointTagTitle, TermValue.ScanCheckpointTagPrompt);
                    }
                }
            }
            catch (Exception ex)
            {
                ex.Tag();
            }
        }

        /// <summary>
        /// Refuses an immediate repeat of the same tag, compared with Equals against
        /// ModelService.LastCheckpointTag. The last tag is recorded even when processing fails, so
        /// re-presenting that same tag straight after a failed scan gives the please-wait alert.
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
                    SendErrorAlertMessage(TermValue.PleaseWaitTitle,
                        TermValue.PleaseWaitSameCheckpointTagMessage);
                }
            }
            else
            {
                ProcessCheckpointTag(checkPointTag);
                ModelService.LastCheckpointTag = checkPointTag;
            }
        }

        /// <summary>
        /// Returns false when the scanned item has a mandatory, unfinished task type. The alert
        /// asks for questions if that flag is set, otherwise for the smart form if that flag is
        /// set. If neither flag is set it returns false with no alert. No scanned item, or an
        /// optional task type, returns true.
        /// </summary>
        private bool MandatoryTaskTypeCompleted()
        {
            if (ScannedShiftItem != null)
            {
                if (ScannedShiftItem.TaskTypeMandatory)
                {
                    if (!ScannedShiftItem.TaskTypeCompleted)
                    {
                        if (ScannedShiftItem.Checkpoint.TaskTypeOption.HasFlag(TaskTypeOption.Questions))
                        {
                            SendErrorAlertMessage(ScannedCheckpointTagDisplayText, TermValue.PleaseCompleteQuestionsMessage);
                        }
                        else if (ScannedShiftItem.Checkpoint.TaskTypeOption.HasFlag(TaskTypeOption.SmartForm))
                        {
                            SendErrorAlertMessage(ScannedCheckpointTagDisplayText, TermValue.PleaseCompleteSmartFormMessage);
                        }

                        return false;
                    }
                }
            }

            return true;
        }

        #endregion

        #region ICompleteCommander

        public ICommand PerformEndRunSheetJob
        {
            get
            {
                return CreateCommand(ExecuteEndRunSheetJob, () => CanExecuteEndRunSheetJob);
            }
        }

        /// <summary>
        /// Ending is offered whenever the job has a PatrolEnd activity, whether or not other
        /// activities remain.
        /// </summary>
        public bool CanExecuteEndRunSheetJob
        {
            get
            {
                return PatrolEndActivity != null;
            }
        }

        /// <summary>
        /// Outstanding activities open the pending-activities prompt, which requires a comment
        /// before ending. With none outstanding, a confirmation alert ends the job, and its cancel
        /// callback does nothing.
        /// </summary>
        public void ExecuteEndRunSheetJob()
        {
            if (PatrolEndActivity != null)
            {
                if (Activities.Count > 0)
                {
                    ShowPendingActivitiesPrompt = true;
                }
                else
                {
                    SendAlertMessage(TermValue.EndRunSheetJobTitle, TermValue.EndRunSheetJobMessage, () =>
                    {
                        ProcessPatrolEndResponse();
                    }, () =>
                    {

                    });
                }
            }
        }

        /// <summary>
        /// Queues the patrol-end response with the comment, which is empty by default, then marks
        /// the end item complete and requests an upload. Setting Completed persists the job before
        /// the view navigates back and asks the home view to refresh.
        /// </summary>
        private void ProcessPatrolEndResponse(string comment = "")
        {
            TaskingResponseService.RaisePatrolEndResponse(PatrolEndActivity.ShiftItemViewModel.ShiftItem, comment);
            ModelService.MarkShiftItemAsComplete(PatrolEndActivity.ShiftItemViewModel.ShiftItem);
            SendActionMessage(ActionMessageType.Upload);

            Status = RunSheetJobStatus.Completed;

            SendNavigationMessage(NavigationMessageType.GoBack);
            SendActionMessage<HomeViewModel>(ActionMessageType.Refresh);
        }

        public string EndRunSheetJobCommandText => TermValue.EndRunSheetJobCommandText;
        public string EndRunSheetJobCommandImage => CommandImage.EndRunSheetJob;

        #endregion

        #region PatrolStart

        public RunSheetJobActivityViewModel PatrolStartActivity
        {
            get
            {
                if (_patrolStartActivity == null)
                {
                    var activity = _runSheetJob.Activities?.FirstOrDefault(x => x.CallType == CallType.PatrolStart);
                    if (activity != null)
                    {
                        _patrolStartActivity = new RunSheetJobActivityViewModel(activity, this, AggregateService);
                    }
                }

                return _patrolStartActivity;
            }
        }

        public RunSheetJobActivityViewModel PatrolEndActivity
        {
            get
            {
                if (_patrolEndActivity == null)
                {
                    var activity = _runSheetJob.Activities?.FirstOrDefault(x => x.CallType == CallType.PatrolEnd);
                    if (activity != null)
                    {
                        _patrolEndActivity = new RunSheetJobActivityViewModel(activity, this, AggregateService);
                    }
                }

                return _patrolEndActivity;
            }
        }

        #endregion

        #region IRefreshable

        /// <summary>
        /// Clearing Activities first makes the labels and flags raised after it read a freshly
        /// rebuilt list. Exceptions are tagged rather than rethrown.
        /// </summary>
        public void Refresh()
        {
            try
            {
                RefreshWithAction(() =>
                {
                    Activities = null;
                    IsBusy = false;

                    RaisePropertyChanged(() => ActivitiesLabelText);
                    RaisePropertyChanged(() => StartCommandText);
                    RaisePropertyChanged(() => CanExecuteStartRunSheetJob);
                    RaisePropertyChanged(() => Status);
                });
            }
            catch (Exception ex)
            {
                ex.Tag();
            }
        }

        /// <summary>
        /// Runs the caller's action before raising anything, so every property raised here is read
        /// after the state change.
        /// </summary>
        private void RefreshWithAction(Action action = null)
        {
            action?.Invoke();

            RefreshScan();

            RefreshToolbar?.Invoke();

            RaisePropertyChanged(() => ViewTitle);
            RaisePropertyChanged(() => CanExecuteClose);
            RaisePropertyChanged(() => PerformClose);
            RaisePropertyChanged(() => SmartFormCommandText);
            RaisePropertyChanged(() => CanExecuteSmartForm);
            RaisePropertyChanged(() => PerformSmartForm);
            RaisePropertyChanged(() => SmartFormIsEnabled);
            RaisePropertyChanged(() => TaskTypeCompleted);

            RaisePropertyChanged(() => CanExecuteManuallyCompleteShift);
            RaisePropertyChanged(() => PerformManuallyCompleteShift);
            RaisePropertyChanged(() => ManuallyCompleteShiftIsEnabled);
        }

        #endregion

        #region IStartCommander

        public ICommand PerformStartRunSheetJob
        {
            get
            {
                return CreateCommand(ExecuteStartRunSheetJob, () => CanExecuteStartRunSheetJob);
            }
        }

        public bool CanExecuteStartRunSheetJob
        {
            get
            {
                return GetCanExecuteStartRunSheetJob();
            }
        }

        /// <summary>
        /// A Pending or Accepted job may start only while every job on the run sheet is still
        /// Pending or Accepted. For example, one sibling InProgress blocks it. An InProgress job
        /// can always be re-entered. Both cases also need a patrol start or end activity; any other
        /// status returns false.
        /// </summary>
        private bool GetCanExecuteStartRunSheetJob()
        {
            if (Status == RunSheetJobStatus.Pending ||
                Status == RunSheetJobStatus.Accepted)
            {
                if (_runSheetViewModel.Jobs.All(x =>
                    x.Status == RunSheetJobStatus.Pending ||
                    x.Status == RunSheetJobStatus.Accepted))
                {
                    return PatrolStartOrEndActivitiesPresent();
                }
            }
            else if (Status == RunSheetJobStatus.InProgress)
            {
                return PatrolStartOrEndActivitiesPresent();
            }

            return false;
        }

        private bool PatrolStartOrEndActivitiesPresent()
        {
            if (PatrolStartActivity != null || PatrolEndActivity != null)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// For Pending or Accepted, an uncompleted patrol start asks for confirmation. On confirm
        /// it queues the start response, completes the start item, requests an upload, moves to
        /// InProgress and opens this job. An already completed start just opens the job. With no
        /// start activity this branch does nothing.
        /// </summary>
        public void ExecuteStartRunSheetJob()
        {
            switch (Status)
            {
                case RunSheetJobStatus.Pending:
                case RunSheetJobStatus.Accepted:
                    if (PatrolStartActivity != null)
                    {
                        if (!PatrolStartActivity.IsCompleted)
                        {
                            SendAlertMessage(TermValue.StartRunSheetJobTitle, TermValue.StartRunSheetJobMessage, () =>
                            {
                                TaskingResponseService.RaisePatrolStartResponse(PatrolStartActivity.ShiftItemViewModel.ShiftItem);

                                ModelService.MarkShiftItemAsComplete(PatrolStartActivity.ShiftItemViewModel.ShiftItem);

                                SendActionMessage(ActionMessageType.Upload);


                                Status = RunSheetJobStatus.InProgress;
                                SendNavigationMessage(NavigationMessageType.RunSheetJob, this);
                            }, () =>
                            {

                            });
                        }
                        else
                        {
                            SendNavigationMessage(NavigationMessageType.RunSheetJob, this);
                        }
                    }
                    break;
                case RunSheetJobStatus.InProgress:
                    Status = RunSheetJobStatus.InProgress;
                    SendNavigationMessage(NavigationMessageType.RunSheetJob, this);
                    break;
            }
        }

        /// <summary>
        /// Only InProgress changes the label; every other status shows the start wording.
        /// </summary>
        public string StartRunSheetJobCommandText
        {
            get
            {
                if (Status == RunSheetJobStatus.InProgress)
                {
                    return TermValue.InProgressRunSheetJobCommandText;
                }
                return TermValue.StartRunSheetJobCommandText;
            }
        }

        public string StartRunSheetJobCommandImage => CommandImage.StartRunSheetJob;

        #endregion

        #region Implementation

        /// <summary>
        /// Writes through to the model and persists only on an actual change, so assigning the
        /// current value neither saves nor notifies.
        /// </summary>
        public RunSheetJobStatus Status
        {
            get { return _runSheetJob.Status; }
            set
            {
                if (value != _runSheetJob.Status)
                {
                    _runSheetJob.Status = value;
                    ModelService.Update(_runSheetJob);
                    RaisePropertyChanged("Status");
                }
            }
        }

        #endregion

        #region IUploader

        /// <summary>
        /// The setter raises nothing; TaskingResponseUploadHandler raises ViewTitle after setting
        /// it.
        /// </summary>
        public int TaskingResponseUploadCount { get; set; }

        private void TaskingResponseUploadHandler(int taskingResponseUploadCount)
        {
            TaskingResponseUploadCount = taskingResponseUploadCount;
            RaisePropertyChanged(() => ViewTitle);
        }

        /// <summary>
        /// Online, it uploads queued responses unless an upload is already running, in which case
        /// it returns without starting another. Offline, it only asks for the count to be
        /// re-published. The wrapper is disposed on every exit path, including after a caught
        /// exception.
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
        /// Uses the same predicate as the constructor's count, so the two always agree on what is
        /// pending.
        /// </summary>
        public bool CanUpload
        {
            get
            {
                return TaskingResponseService.GetTaskingResponseCount(tr => tr.TaskXmlId == Guid.Empty) > 0;
            }
        }

        public bool IsUploading
        {
            get { return _isUploading; }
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

        #region IExpandible

        public string DescriptionLabelText => TermValue.DescriptionLabelText;
        public string DescriptionText => _runSheetJob.Description;
        public string TelephoneNumberText => _runSheetJob.Location.TelephoneNumber;

        /// <summary>
        /// A null activity list counts as having no alarm instruction. This flag gates Accept,
        /// Reject and ShowPreStart.
        /// </summary>
        public bool ContainsAlarmInstruction
        {
            get
            {
                if (_runSheetJob?.Activities != null)
                {
                    return _runSheetJob.Activities.Any(activity => activity.Type == RunSheetJobActivityType.AlarmInstruction);
                }

                return false;
            }
        }

        public string NameText => _runSheetJob.Name;

        /// <summary>
        /// For example, a start of 09:00 and an end of 17:30 give "… 09:00-17:30 (08:30)". The hh
        /// format shows only the hours component, so the days part of a span longer than a day is
        /// not shown.
        /// </summary>
        public string DurationText => $"{StartDateTime:dd/MM} {StartDateTime:HH:mm}-{EndDateTime:HH:mm} ({Duration.ToString("hh\\:mm")})";

        public DateTime StartDateTime => _runSheetJob.StartDateTime;
        public DateTime EndDateTime => _runSheetJob.EndDateTime;
        public TimeSpan Duration => EndDateTime.Subtract(StartDateTime);

        public int Sequence => _runSheetJob.Sequence;

        #endregion

        #region IAcceptCommander`

        public ICommand PerformAccept
        {
            get
            {
                return CreateCommand(ExecuteAccept, () => CanExecuteAccept);
            }
        }

        /// <summary>
        /// Accept and Reject are offered only for jobs that contain an alarm instruction.
        /// </summary>
        public bool CanExecuteAccept
        {
            get
            {
                return ContainsAlarmInstruction;
            }
        }

        /// <summary>
        /// Acts only while the patrol start is uncompleted. On confirm it queues an accept
        /// response, requests an upload, sets Accepted and refreshes the run sheet. The start item
        /// is not completed here, so Start is still possible afterwards.
        /// </summary>
        public void ExecuteAccept()
        {
            if (PatrolStartActivity != null && !PatrolStartActivity.IsCompleted)
            {
                SendAlertMessage(TermValue.AcceptRunSheetJobTitle, TermValue.AcceptRunSheetJobMessage, () =>
                {
                    TaskingResponseService.RaisePatrolAcceptResponse(PatrolStartActivity.ShiftItemViewModel.ShiftItem);
                    SendActionMessage(ActionMessageType.Upload);
                    Status = RunSheetJobStatus.Accepted;
                    SendActionMessage<RunSheetViewModel>(ActionMessageType.Refresh);
                }, () =>
                {

                });
            }
        }

        public string AcceptCommandText => TermValue.AcceptCommandText;
        public string AcceptCommandImage => CommandImage.Accept;

        #endregion

        #region IRejectCommander`

        public ICommand PerformReject
        {
            get
            {
                return CreateCommand(ExecuteReject, () => CanExecuteReject);
            }
        }

        public bool CanExecuteReject
        {
            get
            {
                return ContainsAlarmInstruction;
            }
        }

        /// <summary>
        /// Works in two steps. The first call opens the comment prompt. A later call with an empty
        /// comment shows an alert and keeps the prompt open. A later call with a comment asks for
        /// confirmation, then queues the reject response with that comment, completes the start
        /// item, requests an upload, sets Rejected and refreshes the run sheet.
        /// </summary>
        public void ExecuteReject()
        {
            if (ShowRejectCommentPrompt)
            {
                if (string.IsNullOrEmpty(RejectComment))
                {
                    SendAlertMessage(TermValue.NoRejectCommentProvidedTitle, TermValue.NoRejectCommentProvidedMessage, () =>
                    {

                    });
                }
                else
                {
                    if (PatrolStartActivity != null && !PatrolStartActivity.IsCompleted)
                    {
                        SendAlertMessage(TermValue.RejectRunSheetJobTitle, TermValue.RejectRunSheetJobMessage, () =>
                        {
                            TaskingResponseService.RaisePatrolRejectResponse(PatrolStartActivity.ShiftItemViewModel.ShiftItem, RejectComment);

                            ModelService.MarkShiftItemAsComplete(PatrolStartActivity.ShiftItemViewModel.ShiftItem);

                            SendActionMessage(ActionMessageType.Upload);
                            Status = RunSheetJobStatus.Rejected;
                            SendActionMessage<RunSheetViewModel>(ActionMessageType.Refresh);
                        }, () =>
                        {

                        });
                    }
                }
            }
            else
            {
                ShowRejectCommentPrompt = true;
            }
        }

        public string RejectCommandText => TermValue.RejectCommandText;
        public string RejectCommandImage => CommandImage.Reject;

        public string RejectComment
        {
            get { return _rejectComment; }
            set
            {
                if (_rejectComment != value)
                {
                    _rejectComment = value;
                    RaisePropertyChanged("RejectComment");
                }
            }
        }

        public bool ShowRejectCommentPrompt
        {
            get { return _showRejectCommentPrompt; }
            set
            {
                if (_showRejectCommentPrompt != value)
                {
                    _showRejectCommentPrompt = value;
                    RaisePropertyChanged("ShowRejectCommentPrompt");
                }
            }
        }

        #endregion

        #region ICancelCommander

        public ICommand PerformCancel
        {
            get
            {
                return CreateCommand(ExecuteCancel, () => CanExecuteCancel);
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
        /// Clears the comment before hiding the prompt, so the next reject starts from an empty
        /// comment.
        /// </summary>
        public void ExecuteCancel()
        {
            RejectComment = string.Empty;
            ShowRejectCommentPrompt = false;
        }

        public string CancelCommandText => TermValue.CancelCommandText;
        public string CancelCommandImage => CommandImage.Cancel;

        public string RejectCommentPromptText => TermValue.RejectCommentPromptText;

        #endregion

        #region IPreStart

        /// <summary>
        /// True only for a Pending job that contains an alarm instruction.
        /// </summary>
        public bool ShowPreStart
        {
            get
            {

                if (ContainsAlarmInstruction && (Status == RunSheetJobStatus.Pending))
                {
                    return true;
                }

                return false;
            }
        }

        #endregion

        #region IPerMinuteActionHandler

        /// <summary>
        /// A value of 0 or less switches the site-safe prompt off, because PerformPerMinuteAction
        /// checks for a positive value first.
        /// </summary>
        public int PatrolSiteSafePromptMinutes => _runSheetJob.PatrolSiteSafePromptMinutes;

        /// <summary>
        /// While InProgress, prompts once the configured minutes have passed since
        /// LastPerMinuteActionDateTime; this method does not update that time. For example, with 15
        /// minutes and a last time of 10:00, a call at 10:16 queues the prompted response, requests
        /// an upload and shows the prompt.
        /// </summary>
        public void PerformPerMinuteAction()
        {
            try
            {
                if (PatrolSiteSafePromptMinutes > 0)
                {
                    if (Status == RunSheetJobStatus.InProgress)
                    {
                        if (DateTimeProvider.DateTime > LastPerMinuteActionDateTime.Add(TimeSpan.FromMinutes(PatrolSiteSafePromptMinutes)))
                        {
                            TaskingResponseService.RaisePatrolSiteSafePromptedResponse(PatrolEndActivity.ShiftItemViewModel.ShiftItem);
                            SendActionMessage(ActionMessageType.Upload);

                            ShowPatrolSiteSafePrompt = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ex.Tag();
            }
        }

        /// <summary>
        /// Reports false once site safety has been acknowledged, which is persisted on the job, or
        /// while the prompt is showing.
        /// </summary>
        public bool PerMinuteActionEnabled
        {
            get { return (PatrolSiteSafeCompleted == false) && (ShowPatrolSiteSafePrompt == false); }
        }

        public DateTime LastPerMinuteActionDateTime { get; set; }

        public bool ShowPatrolSiteSafePrompt
        {
            get { return _showPatrolSiteSafePrompt; }
            set
            {
                if (value != _showPatrolSiteSafePrompt)
                {
                    _showPatrolSiteSafePrompt = value;
                    RaisePropertyChanged("ShowPatrolSiteSafePrompt");
                    RaisePropertyChanged(() => PopupShown);
                }
            }
        }

        /// <summary>
        /// Persisted on the job model so an acknowledgement survives a rebuilt view model. No
        /// change notification is raised.
        /// </summary>
        public bool PatrolSiteSafeCompleted
        {
            get { return _runSheetJob.PatrolSiteSafeCompleted; }
            set
            {
                if (value != _runSheetJob.PatrolSiteSafeCompleted)
                {
                    _runSheetJob.PatrolSiteSafeCompleted = value;
                    ModelService.Update(_runSheetJob);
                }
            }
        }

        #endregion

        #region IPatrolSiteSafeResponseCommander

        public ICommand PerformPatrolSiteSafeResponse
        {
            get
            {
                return CreateCommand<PatrolSiteSafeResponse>(ExecutePatrolSiteSafeResponse, patrolSiteSafeResponse => CanExecutePatrolSiteSafeResponse);
            }
        }

        public bool CanExecutePatrolSiteSafeResponse
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Queues the acknowledgement with the chosen response and comment, then marks it completed
        /// and hides the prompt. From then on, PerMinuteActionEnabled stays false for this job.
        /// </summary>
        public void ExecutePatrolSiteSafeResponse(PatrolSiteSafeResponse response)
        {
            try
            {
                TaskingResponseService.RaisePatrolSiteSafeAcknowledgedResponse(PatrolEndActivity.ShiftItemViewModel.ShiftItem, response, PatrolSiteSafeComment);
                SendActionMessage(ActionMessageType.Upload);

                PatrolSiteSafeCompleted = true;
                ShowPatrolSiteSafePrompt = false;
            }
            catch (Exception ex)
            {
                ex.Tag();
            }
        }

        public string PatrolSiteSafeResponseCommandText => TermValue.PatrolSiteSafeResponseCommandText;
        public string PatrolSiteSafeResponseCommandImage => CommandImage.PatrolSiteSafeResponse;
        public string PatrolSiteSafeResponseYesCommandText => TermValue.PatrolSiteSafeResponseYesCommandText;
        public string PatrolSiteSafeResponseNoCommandText => TermValue.PatrolSiteSafeResponseNoCommandText;

        public string PatrolSiteSafeComment
        {
            get { return _patrolSiteSafeComment; }
            set
            {
                if (value != _patrolSiteSafeComment)
                {
                    _patrolSiteSafeComment = value;
                    RaisePropertyChanged("PatrolSiteSafeComment");
                }
            }
        }

        public string PatrolSiteSafePromptTitle => TermValue.PatrolSiteSafePromptTitle;
        public string PatrolSiteSafePromptMessage => TermValue.PatrolSiteSafePromptMessage;
        public string PatrolSiteSafeCommentPromptText => TermValue.PatrolSiteSafeCommentPromptText;

        #endregion

        #region IPendingActivitiesResponseCommander

        public ICommand PerformPendingActivitiesResponse
        {
            get
            {
                return CreateCommand<PendingActivitiesResponse>(ExecutePendingActivitiesResponse, pendingActivitiesResponse => CanExecutePendingActivitiesResponse);
            }
        }

        public bool CanExecutePendingActivitiesResponse
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Cancel closes the prompt and clears the comment. Confirm needs a non-empty comment,
        /// which becomes the patrol-end comment, and the prompt is reset afterwards. Other response
        /// values do nothing.
        /// </summary>
        public void ExecutePendingActivitiesResponse(PendingActivitiesResponse pendingActivitiesResponse)
        {
            switch (pendingActivitiesResponse)
            {
                case PendingActivitiesResponse.Cancel:
                    ResetPendingActivitiesPrompt();
                    break;
                case PendingActivitiesResponse.Confirm:
                    if (string.IsNullOrEmpty(PendingActivitiesComment))
                    {
                        SendAlertMessage(TermValue.NoPendingActivitiesCommentProvidedTitle, TermValue.NoPendingActivitiesCommentProvidedMessage, NotificationType.NotSet);
                    }
                    else
                    {
                        ProcessPatrolEndResponse(PendingActivitiesComment);

                        ResetPendingActivitiesPrompt();
                    }
                    break;
            }
        }

        /// <summary>
        /// Hides the prompt before clearing the comment, so the next end attempt opens with an
        /// empty comment.
        /// </summary>
        private void ResetPendingActivitiesPrompt()
        {
            ShowPendingActivitiesPrompt = false;
            PendingActivitiesComment = string.Empty;
        }

        public string PendingActivitiesResponseCommandText => TermValue.PendingActivitiesResponseCommandText;
        public string PendingActivitiesResponseCommandImage => CommandImage.PendingActivitiesResponse;
        public string PendingActivitiesResponseCancelCommandText => TermValue.PendingActivitiesResponseCancelCommandText;
        public string PendingActivitiesResponseConfirmCommandText => TermValue.PendingActivitiesResponseConfirmCommandText;

        public bool ShowPendingActivitiesPrompt
        {
            get { return _showPendingActivitiesPrompt; }
            set
            {
                if (value != _showPendingActivitiesPrompt)
                {
                    _showPendingActivitiesPrompt = value;
                    RaisePropertyChanged("ShowPendingActivitiesPrompt");
                    RaisePropertyChanged(() => PopupShown);
                }
            }
        }

        public string PendingActivitiesPromptTitle => TermValue.PendingActivitiesPromptTitle;
        public string PendingActivitiesPromptMessage => TermValue.PendingActivitiesPromptMessage;
        public string PendingActivitiesCommentPromptText => TermValue.PendingActivitiesCommentPromptText;

        public string PendingActivitiesComment
        {
            get { return _pendingActivitiesComment; }
            set
            {
                if (value != _pendingActivitiesComment)
                {
                    _pendingActivitiesComment = value;
                    RaisePropertyChanged("PendingActivitiesComment");
                }
            }
        }

        #endregion
    }
}
