/*
 * Wraps one TaskingWorkloadOption as a list item, turning its times, status, grade and tasking
 * user into display text, flags and colours. A tap flips IsSelected and refreshes the background
 * colour. It then either starts the roster at once, when it is already in progress, or shows a
 * confirmation alert whose OK action starts it. Starting stores the roster's XmlId in
 * ConfigurationService and asks the LogonViewModel for smart docs or tasking, with the parent
 * WorkloadOptionsViewModel marked busy. The roster-type icon's reminder colour is worked out from
 * the current clock, so this class re-notifies it only through
 * RaiseRosterTypeImagePropertyChanged.
 */
#region Using
using System;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Windows.Input;
using static Quavilix.Sorbet.ViewModel.Images;
using Quavilix.Sorbet.MangoModel;
using Quavilix.Sorbet.Model;
using Quavilix.Sorbet.Service;
using Quavilix.Sorbet.Service.Interfaces;
using Quavilix.Sorbet.ViewModel.Interfaces;
using Quavilix.Sorbet.ViewModel.Interfaces.Commanders;
using Quavilix.Sorbet.ViewModel.Interfaces.Handlers;
#endregion


namespace Quavilix.Sorbet.ViewModel
{
    /// <summary>
    /// A selectable, possibly fake row in the workload options list. Its display properties read
    /// the wrapped option at the moment they are read.
    /// </summary>
    public class WorkloadOptionViewModel : ExtendedViewModelBase, IFakeable, IItemTappedCommander, ISelectable
    {
        /// <summary>
        /// The source of every display value. It is never replaced after construction.
        /// </summary>
        private readonly TaskingWorkloadOption _workloadOption;
        private readonly LogonViewModel _logonViewModel;
        /// <summary>
        /// The parent list. It is used only as the target of IsBusyWrapper while a request runs.
        /// </summary>
        private readonly WorkloadOptionsViewModel _workloadOptionsViewModel;
        private bool _isSelected;

        /// <summary>
        /// Fired with the new value, only when IsSelected really changes.
        /// </summary>
        public event Action<bool> IsSelectedChanged;

        public WorkloadOptionViewModel(TaskingWorkloadOption workloadOption, IAggregateService aggregateService,
                                       LogonViewModel logonViewModel, WorkloadOptionsViewModel workloadOptionsViewModel)
            : base(aggregateService)
        {
            _workloadOption = workloadOption;
            _logonViewModel = logonViewModel;
            _workloadOptionsViewModel = workloadOptionsViewModel;
        }

        public Guid XmlId
        {
            get { return _workloadOption.XmlId; }
        }

        public string ServiceNameText
        {
            // For example, service "Ward" and grade "RN" give "Ward (RN)".
            get { return string.Format("{0} ({1})", _workloadOption.ServiceName, _workloadOption.GradeAbbreviation); }
        }

        public string LocationName
        {
            get { return _workloadOption.LocationName; }
        }

        public string LocationNameText
        {
            get
            {
                // Only in-progress options append the status, which is the enum member name, for
                // example "Ward 3 (InProgress)".
                if (_workloadOption.Status == RosterStatus.InProgress)
                    return string.Format("{0} ({1})", LocationName, StatusText);

                return LocationName;
            }
        }

        public string TaskingUserName
        {
            // A null name stays null through the null-conditional call rather than throwing.
            get { return _workloadOption.TaskingUserName?.Trim(); }
        }

        public string StartTimeText
        {
            get { return _workloadOption.StartTime.ToString("HH:mm"); }
        }

        public string EndTimeText
        {
            get { return _workloadOption.EndTime.ToString("HH:mm"); }
        }

        public DateTime StartTime
        {
            get { return _workloadOption.StartTime; }
        }

        public DateTime EndTime
        {
            get { return _workloadOption.EndTime; }
        }

        public string StartEndTimeText
        {
            // Only the start carries day and month, so an overnight shift reads like "05/03 22:00
            // to 07:00".
            get { return string.Format("{0} to {1}", _workloadOption.StartTime.ToString("dd/MM HH:mm"), EndTimeText); }
        }

        public string StatusText
        {
            get
            {
                return _workloadOption.Status.ToString();
            }
        }

        public bool AssociatedSmartDocs
        {
            get { return _workloadOption.AssociatedSmartDocs; }
        }
        public bool IsRoster
        {
            get { return _workloadOption.Nature == WorkloadOptionNatureType.Roster; }
        }

        public bool IsShiftPattern
        {
            get { return _workloadOption.Nature == WorkloadOptionNatureType.ShiftPattern; }
        }

        public bool RequiredToBeConfirmed
        {
            get { return _workloadOption.RequiredToBeConfirmed; }
        }

        public bool TaskingUserSelf
        {
            get { return _workloadOption.TaskingUserSelf; }
        }

        public string GradeAbbreviation
        {
            get { return _workloadOption.GradeAbbreviation; }
        }

        public string GradeDescription
        {
            get { return _workloadOption.GradeDescription; }
        }

        public string GradeColor
        {
            get { return _workloadOption.GradeColor; }
        }

        public RosterStatus Status
        {
            get { return _workloadOption.Status; }
        }

        public bool IsConfirmed
        {
            get { return _workloadOption.Status == RosterStatus.Confirmed; }
        }

        public bool IsInProgress
        {
            get { return _workloadOption.Status == RosterStatus.InProgress; }
        }

        public bool IsDropping
        {
            get { return _workloadOption.Status == RosterStatus.Dropping; }
        }

        /// <summary>
        /// When true, taps are ignored entirely by ExecuteItemTapped.
        /// </summary>
        public bool IsFake { get; set; }

        public ICommand PerformItemTapped
        {
            // A new command object is built on every read of this property.
            get { return CreateCommand<object>(ExecuteItemTapped, item => CanExecuteItemTapped); }
        }

        public bool CanExecuteItemTapped
        {
            get { return true; }
        }

        /// <summary>
        /// As an async void handler, any exception escaping it could not be observed by a caller,
        /// so every path ends in one of the catch blocks.
        /// </summary>
        public async void ExecuteItemTapped(object item)
        {
            try
            {
                if (!IsFake)
                {
                    try
                    {
                        if (ClientDevice.IsConnected)
                        {
                            // This is a toggle, so tapping an already selected item deselects it
                            // but still goes on to the prompt below.
                            IsSelected = !IsSelected;

                            ProcessSelection();

                            // The choice only picks the alert text. In-progress options skip the
                            // alert and never show it.
                            if (PromptForTaskingUserNotSelf)
                                await PromptAfterWorkloadOptionSelection(this, TaskingUserNotSelfTitle,
                                    TaskingUserNotSelfMessage);
                            else
                                await PromptAfterWorkloadOptionSelection(this, StartShiftConfirmationTitle,
                                    StartShiftConfirmationMessage);
                        }
                        else
                        {
                            // When offline, the selection is left untouched and only the error
                            // alert is shown.
                            SendAlertMessage(NavigationMessageType.WorkloadOptions, TermValue.NetworkConnectionErrorTitle,
                                             TermValue.NetworkConnectionErrorMessage);
                        }
                    }
                    catch (Exception exception)
                    {
                        // Any failure in the selection flow is reported with the network error
                        // text. IsSelected keeps whatever value the toggle gave it.
                        exception.Tag(nameof(ExecuteItemTapped));
                        SendAlertMessage(NavigationMessageType.WorkloadOptions, TermValue.NetworkConnectionErrorTitle,
                                         TermValue.NetworkConnectionErrorMessage);
                    }
                }
            }
            catch (ErrorException ex) { ProcessException(ex); }
            catch (Exception ex) { ProcessException(ex, NavigationMessageType.WorkloadOptions); }
        }

        private async Task PromptAfterWorkloadOptionSelection(WorkloadOptionViewModel workloadOptionViewModel,
                                                              string title, string message)
        {
            // In-progress options proceed without confirmation and then clear their selection. If
            // the OK action throws, the clearing is skipped and the exception reaches
            // ExecuteItemTapped's catch.
            if (workloadOptionViewModel.Status == RosterStatus.InProgress)
            {
                await WorkloadOptionSelectionOkAction(workloadOptionViewModel);

                WorkloadOptionSelectionCancelAction();
            }
            else
            {
                // The OK lambda runs later from the alert, outside ExecuteItemTapped's try blocks.
                // For that reason it catches its own failures. The cancel callback clears the
                // selection.
                SendAlertMessage(title, message,
                    async () =>
                    {
                        try
                        {
                            await WorkloadOptionSelectionOkAction(workloadOptionViewModel);
                        }
                        catch (Exception exception)
                        {
                            exception.Tag(nameof(PromptAfterWorkloadOptionSelection));

                            // A failed request deselects the item, just as a cancel would.
                            WorkloadOptionSelectionCancelAction();

                            SendAlertMessage(NavigationMessageType.WorkloadOptions, TermValue.NetworkConnectionErrorTitle,
                                TermValue.NetworkConnectionErrorMessage);
                        }
                    },
                    WorkloadOptionSelectionCancelAction);
            }
        }

        /// <summary>
        /// ProcessSelection is needed here because the IsSelected setter notifies only IsSelected,
        /// not BackgroundColour.
        /// </summary>
        private void WorkloadOptionSelectionCancelAction()
        {
            IsSelected = false;

            ProcessSelection();
        }

        private async Task WorkloadOptionSelectionOkAction(WorkloadOptionViewModel workloadOptionViewModel)
        {
            // The id is stored before either request starts, so it stays set even if the request
            // then fails.
            ConfigurationService.SelectedRosterXmlId = workloadOptionViewModel.XmlId;

            // Options with associated smart docs take the smart-docs request. All others request
            // tasking.
            if (workloadOptionViewModel.AssociatedSmartDocs)
            {
                await PerformRequestSmartDocs(workloadOptionViewModel.XmlId);
            }
            else
            {
                await PerformRequestTasking(workloadOptionViewModel.XmlId);
            }
        }

        public string TaskingUserNotSelfTitle
        {
            get { return TermValue.TaskingUserNotSelfTitle; }
        }

        public string TaskingUserNotSelfMessage
        {
            get { return TermValue.TaskingUserNotSelfMessage; }
        }
        public string StartShiftConfirmationTitle
        {
            get { return TermValue.StartShiftConfirmationTitle; }
        }

        public string StartShiftConfirmationMessage
        {
            get { return TermValue.StartShiftConfirmationMessage; }
        }

        private async Task PerformRequestTasking(Guid rosterXmlId)
        {
            // The using block ends the parent's busy state even when the request throws.
            using (new IsBusyWrapper(_workloadOptionsViewModel))
            {
                await _logonViewModel.PerformRequestTasking(ModelService.Logon, rosterXmlId, ActionToPerformType.ProceedToRequestTasking, false);
            }
        }

        public void ProcessSelection()
        {
            // BackgroundColour depends on IsSelected, so callers change IsSelected first and then
            // call this.
            RaisePropertyChanged(() => BackgroundColour);
        }

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                // The guard stops repeated assignments of the same value from raising
                // notifications or the event.
                if (value != _isSelected)
                {
                    _isSelected = value;
                    RaisePropertyChanged("IsSelected");
                    RaiseIsSelectedChanged(value);
                }
            }
        }

        private void RaiseIsSelectedChanged(bool value)
        {
            IsSelectedChanged?.Invoke(value);
        }

        public string BackgroundColour
        {
            get
            {
                // Precedence runs: selected first, then a tasking user who is someone else, then
                // the user themself, else the unselected colour. A blank or whitespace name counts
                // as no tasking user.
                if (IsSelected)
                    return TermValue.SelectedBackgroundColour;

                if (!string.IsNullOrEmpty(TaskingUserName?.Trim()))
                {
                    if (!TaskingUserSelf)
                        return TermValue.TaskingUserNotSelfBackgroundColour;

                    return TermValue.TaskingUserSelfBackgroundColour;
                }

                return TermValue.UnselectedBackgroundColour;
            }
        }

        public bool PromptForTaskingUserNotSelf
        {
            get
            {
                // This is true in exactly the case that picks the "not self" background colour. A
                // non-blank tasking user who is not the current user triggers the other prompt
                // text.
                if (!string.IsNullOrEmpty(TaskingUserName?.Trim()))
                    if (!TaskingUserSelf)
                        return true;

                return false;
            }
        }

        private async Task PerformRequestSmartDocs(Guid rosterXmlId)
        {
            using (new IsBusyWrapper(_workloadOptionsViewModel))
            {
                await _logonViewModel.PerformRequestSmartDocs(ModelService.Logon, rosterXmlId);
            }
        }

        public string RosterTypeImage
        {
            get
            {
                // IVR and Mobile icons are tinted with the reminder colour. Any other roster type
                // falls back to the Mobile icon with a null colour.
                switch (_workloadOption.RosterType)
                {
                    case RosterType.IVR:
                        return Icon.RosterType.IVR(RosterTypeImageBackgroundColour);
                    case RosterType.Mobile:
                        return Icon.RosterType.Mobile(RosterTypeImageBackgroundColour);
                    default:
                        return Icon.RosterType.Mobile(null);
                }
            }
        }

        public bool IsStartDue
        {
            get
            {
                // Due once now plus the pre-start allowance reaches the start. For example, a
                // 15-minute allowance and a 09:00 start make this true from 08:45.
                return DateTime.Now.Add(TimeSpan.FromMinutes(ConfigurationService.AllowedMinsPreShiftStart)) >=
                       _workloadOption.StartTime;
            }
        }

        public bool IsStartLate
        {
            // Late from the start time itself onward.
            get { return DateTime.Now >= _workloadOption.StartTime; }
        }

        public bool IsStartVeryLate
        {
            get
            {
                // Very late once the post-start allowance has passed. For example, a 10-minute
                // allowance and a 09:00 start make this true from 09:10.
                return DateTime.Now >=
                       _workloadOption.StartTime.Add(TimeSpan.FromMinutes(ConfigurationService.AllowedMinsPostShiftStart));
            }
        }

        public bool IsEndDue
        {
            get
            {
                // Same rule as IsStartDue, measured against the end time with the pre-end
                // allowance.
                return DateTime.Now.Add(TimeSpan.FromMinutes(ConfigurationService.AllowedMinsPreShiftEnd)) >=
                       _workloadOption.EndTime;
            }
        }

        public bool IsEndLate
        {
            get { return DateTime.Now >= _workloadOption.EndTime; }
        }

        public bool IsEndVeryLate
        {
            get
            {
                // Same rule as IsStartVeryLate, measured against the end time with the post-end
                // allowance.
                return DateTime.Now >= _workloadOption.EndTime.Add(TimeSpan.FromMinutes(ConfigurationService.AllowedMinsPostShiftEnd));
            }
        }

        public string RosterTypeImageBackgroundColour
        {
            get
            {
                // With reminders off, the result is an empty string. Checks go from most to least
                // severe, because a very late time also satisfies late and due. In-progress shifts
                // are judged by their end time, all others by their start time, and outside every
                // window the result is an empty string.
                if (ConfigurationService.StartAndEndShiftReminders)
                {
                    if (Status == RosterStatus.InProgress)
                    {
                        if (IsEndVeryLate) return TermValue.IsVeryLateBackgroundColour;
                        if (IsEndLate) return TermValue.IsLateBackgroundColour;
                        if (IsEndDue) return TermValue.IsDueBackgroundColour;
                    }
                    else
                    {
                        if (IsStartVeryLate) return TermValue.IsVeryLateBackgroundColour;
                        if (IsStartLate) return TermValue.IsLateBackgroundColour;
                        if (IsStartDue) return TermValue.IsDueBackgroundColour;
                    }
                }

                return string.Empty;
            }
        }

        public void RaiseRosterTypeImagePropertyChanged()
        {
            // Only RosterTypeImage is notified, because the reminder colour reaches the view
            // through the icon. The time-based colours change with the clock, so something must
            // call this for the view to update.
            RaisePropertyChanged(() => RosterTypeImage);
        }

        public double StartDueTotalMinutes
        {
            get { return _workloadOption.StartTime.DueTotalMinutes(); }
        }

        public double EndDueTotalMinutes
        {
            get { return _workloadOption.EndTime.DueTotalMinutes(); }
        }
    }
}
