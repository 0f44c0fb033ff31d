/*
 * View model for one row of the shift list, built from a ShiftItemBase plus an optional patrol,
 * checkpoint and customer. Rows form a tree: the list that creates them sets Parent, IsChild and
 * Children, and visibility, checking, completion and patrol type are read through that tree.
 * Timing state (due, late, very late) is worked out from the clock on every read, against windows
 * taken from ConfigurationService for the item's call type. Each command follows the same path: it
 * raises a tasking response or marks the item complete, updates local flags, then sends Upload and
 * a Refresh aimed at the owner's type. Check-call PINs go through AcceptsPin: a tap opens it,
 * Confirm checks and sends the PIN, Cancel clears it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Mango.Domain.Xml;
using Quavilix.Sorbet.MangoModel;
using Quavilix.Sorbet.Model;
using Quavilix.Sorbet.Service;
using Quavilix.Sorbet.Service.Interfaces;
using Quavilix.Sorbet.ViewModel.Interfaces;
using Quavilix.Sorbet.ViewModel.Interfaces.Commanders;

namespace Quavilix.Sorbet.ViewModel
{
    /// <summary>
    /// One row of the task list or of a run-sheet job: a patrol (parent), one of its checkpoints or
    /// task types (child), a check call or the shift end. The owner is the list that holds it.
    /// </summary>
    public class ShiftItemBaseViewModel : ExtendedViewModelBase, ICheckable, IExpandable, ICheckCommander,
        IParentShiftItemItemTappedCommander, ICheckCallItemTappedCommander, IShiftEndItemTappedCommander,
        ITaskTypeItemTappedCommander, IDisplayPopupCommander, IDisplayNotesCommander, IManuallyCompleteShiftCommander,
        IConfirmCommander, ICancelCommander
    {
        #region Constructors

        /// <summary>
        /// A row with no patrol, checkpoint or customer. Its PatrolType then comes only from
        /// Parent's patrol, and its checkpoint ids fall back to the shift item's own.
        /// </summary>
        public ShiftItemBaseViewModel(ShiftItemBase shiftItem, IAggregateService aggregateService, IScannedShiftItemProvider owner)
            : this(null, shiftItem, null, null, aggregateService, owner)
        {
        }

        /// <summary>
        /// A row with a checkpoint but no patrol or customer. The code, name and customer code come
        /// from the checkpoint.
        /// </summary>
        public ShiftItemBaseViewModel(ShiftItemBase shiftItem, CheckPoint checkpoint, IAggregateService aggregateService, IScannedShiftItemProvider owner)
            : this(null, shiftItem, checkpoint, null, aggregateService, owner)
        {
        }

        /// <summary>
        /// Only this constructor stores patrol and customer. Parent, IsChild and Children are not
        /// set here; the caller must wire them afterwards, because IsVisible, IsChecked,
        /// IsCompleted and PatrolType read them.
        /// </summary>
        public ShiftItemBaseViewModel(Patrol patrol, ShiftItemBase shiftItem, CheckPoint checkpoint, Customer customer, IAggregateService aggregateService, IScannedShiftItemProvider owner)
            : base(aggregateService)
        {
            _patrol = patrol;
            _customer = customer;
            _owner = owner;
            ShiftItem = shiftItem;
            Checkpoint = checkpoint;
        }

        #endregion

        #region Instance data

        /// <summary>
        /// Read through PatrolType, where the parent's patrol wins when it is not null and this
        /// row's own is the fallback.
        /// </summary>
        private readonly Patrol _patrol;
        private readonly Customer _customer;
        /// <summary>
        /// Receives the checked id, scanned item and scanned tag, answers the shift-end prompts,
        /// and its runtime type is the target of every Refresh message sent here.
        /// </summary>
        private readonly IScannedShiftItemProvider _owner;
        /// <summary>
        /// Holds only this row's own selection; IsChecked also adds in the parent's.
        /// </summary>
        private bool _isChecked;
        private bool _isExpanded;
        private bool _isTagWritten;
        private bool _taskTypeCompleted;
        private bool _acceptsPin;

        #endregion

        /// <summary>
        /// Raised after every set of AcceptsPin, even when the value does not change, with this row
        /// as the argument.
        /// </summary>
        public event Action<ShiftItemBaseViewModel> AcceptsPinChanged;

        #region Shift item

        public ShiftItemBase ShiftItem { get; }

        public CheckPoint Checkpoint { get; }

        /// <summary>
        /// Null for a top-level row. Setting it neither adds this row to the parent's Children nor
        /// raises any change notice.
        /// </summary>
        public ShiftItemBaseViewModel Parent { get; set; }

        /// <summary>
        /// Filled by the caller. Once it is not empty, IsCompleted ignores this row's own state,
        /// and EnableEstimoteService registers these rows' checkpoints.
        /// </summary>
        public List<ShiftItemBaseViewModel> Children { get; } = new List<ShiftItemBaseViewModel>();

        public CallType CallType => ShiftItem.CallType;

        public int CallSequence => ShiftItem.CallSequence;

        public DateTime CallTimeExpected => ShiftItem.CallTimeExpected;

        /// <summary>
        /// Empty for an unscheduled item, whose expected time is DateTime.MinValue.
        /// </summary>
        public string CallTimeExpectedText => CallTimeExpected == DateTime.MinValue ? string.Empty : CallTimeExpected.ToString("HH:mm");

        public double DueTotalMinutes => CallTimeExpected.DueTotalMinutes();

        public string Notes => ShiftItem.Notes;

        public PatrolType PatrolType
        {
            get
            {
                // Example: a child with no patrol of its own, under a parent whose patrol Type
                // equals Constants.PatrolTypeJob, reports Job. Any other type string, or no patrol
                // at either level, gives NotSet.
                switch ((Parent?._patrol ?? _patrol)?.Type)
                {
                    case Constants.PatrolTypeJob:
                        return PatrolType.Job;
                    case Constants.PatrolTypePatrol:
                        return PatrolType.Patrol;
                    default:
                        return PatrolType.NotSet;
                }
            }
        }

        public string CheckpointCode => Checkpoint?.CheckPointCode ?? string.Empty;

        public string CheckpointName => Checkpoint?.Name ?? string.Empty;

        /// <summary>
        /// Without a checkpoint, for example on a check call row, the shift item's own checkpoint
        /// id is used.
        /// </summary>
        public Guid CheckpointXmlId => Checkpoint?.XmlId ?? ShiftItem.CheckpointXmlId;

        /// <summary>
        /// The checkpoint's form, or for a task type item its own.
        /// </summary>
        public Guid CheckpointTaskTypeXmlId => Checkpoint?.TaskTypeXmlId ?? ShiftItem.TaskTypeXmlId;

        /// <summary>
        /// The row's own customer is tried first, then the checkpoint's code. CompanyName has no
        /// checkpoint fallback, so ShowCompanyName is false for any row built without a customer.
        /// </summary>
        public string CustomerCode => _customer?.CustomerCode ?? Checkpoint?.CustomerCode ?? string.Empty;

        public string CompanyName => _customer?.CompanyName ?? string.Empty;

        public bool ShowCompanyName => !string.IsNullOrEmpty(CompanyName);

        public string Text
        {
            get
            {
                // Only check call and shift end rows show fixed terms. Every other call type shows
                // the checkpoint name, which is empty when there is no checkpoint.
                switch (CallType)
                {
                    case CallType.CheckCall:
                        return TermValue.CheckCallText;
                    case CallType.ShiftEnd:
                        return TermValue.ShiftEndText;
                    default:
                        return CheckpointName;
                }
            }
        }

        /// <summary>
        /// When a checkpoint is present, its TaskTypeXmlId is used even if it is Guid.Empty; the
        /// shift item's id is read only when there is no checkpoint.
        /// </summary>
        public bool HasTaskType => CheckpointTaskTypeXmlId != Guid.Empty;

        /// <summary>
        /// False whenever there is no checkpoint, even for a task type row.
        /// </summary>
        public bool TaskTypeMandatory => Checkpoint != null && Checkpoint.TaskTypeOption.HasFlag(TaskTypeOption.Mandatory);

        public bool HasOnlineInfo => Checkpoint != null && Checkpoint.OffsiteInfoExists;

        public bool IsCheckCallShiftItem => CallType == CallType.CheckCall;

        public bool IsCheckpointShiftItem => CallType == CallType.Checkpoint;

        public bool IsSmartFormShiftItem => CallType == CallType.SmartForm;

        public bool IsSmartDocShiftItem => CallType == CallType.SmartDoc;

        public bool IsShiftEndShiftItem => CallType == CallType.ShiftEnd;

        #endregion

        #region State

        /// <summary>
        /// A patrol's row shares its first checkpoint's shift item, whose child completes it: the
        /// patrol is completed once all its children are.
        /// </summary>
        public bool IsCompleted => Children.Count > 0 ? Children.All(child => child.IsCompleted) : ShiftItem.State != null && ShiftItem.State.IsCompleted;

        /// <summary>
        /// A child shows only while its patrol is expanded.
        /// </summary>
        public bool IsVisible => !IsChild || Parent == null || Parent.IsExpanded;

        /// <summary>
        /// A row with IsChild false is always visible and never takes on its parent's check.
        /// </summary>
        public bool IsChild { get; set; }

        /// <summary>
        /// A child counts as checked while its patrol is: a scan matches a child of the checked
        /// patrol and then asks the child whether it is checked.
        /// </summary>
        public bool IsChecked
        {
            // Example: patrol checked, child's own flag false: the child reads true. Changing the
            // parent raises nothing on its children.
            get => _isChecked || (IsChild && Parent != null && Parent.IsChecked);
            set
            {
                _isChecked = value;
                // The three notices go out on every set, even an unchanged one, because opacity
                // and colour are both worked out from IsChecked.
                RaisePropertyChanged();
                RaisePropertyChanged(() => CheckedImageOpacity);
                RaiseBackgroundColourPropertyChanged();
            }
        }

        public bool IsExpanded
        {
            get => _isExpanded;
            set
            {
                _isExpanded = value;
                RaisePropertyChanged();
            }
        }

        public bool IsTagWritten
        {
            get => _isTagWritten;
            set
            {
                _isTagWritten = value;
                RaisePropertyChanged();
            }
        }

        public bool TaskTypeCompleted
        {
            get => _taskTypeCompleted;
            set
            {
                _taskTypeCompleted = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Kept only in memory and changed only by ExecuteCheck, Arrive and PerformTravelCancelled,
        /// so a newly built row starts with both flags false.
        /// </summary>
        public bool IsTravellingTo { get; private set; }

        public bool IsArrived { get; private set; }

        /// <summary>
        /// Arrived takes precedence over travelling; with both false the text is empty.
        /// </summary>
        public string StateText => IsArrived ? TermValue.IsArrivedStateText : IsTravellingTo ? TermValue.IsTravellingToStateText : string.Empty;

        /// <summary>
        /// The window around the expected time, in minutes before and after, for this kind of item.
        /// </summary>
        private int AllowedMinsPre
        {
            // ShiftStart has its own settings. Checkpoint, smart form, smart doc and every other
            // type use the checkpoint settings.
            get
            {
                switch (CallType)
                {
                    case CallType.CheckCall:
                        return ConfigurationService.AllowedMinsPreCheckCall;
                    case CallType.ShiftEnd:
                        return ConfigurationService.AllowedMinsPreShiftEnd;
                    case CallType.ShiftStart:
                        return ConfigurationService.AllowedMinsPreShiftStart;
                    default:
                        return ConfigurationService.AllowedMinsPreCheckpoint;
                }
            }
        }

        private int AllowedMinsPost
        {
            get
            {
                switch (CallType)
                {
                    case CallType.CheckCall:
                        return ConfigurationService.AllowedMinsPostCheckCall;
                    case CallType.ShiftEnd:
                        return ConfigurationService.AllowedMinsPostShiftEnd;
                    case CallType.ShiftStart:
                        return ConfigurationService.AllowedMinsPostShiftStart;
                    default:
                        return ConfigurationService.AllowedMinsPostCheckpoint;
                }
            }
        }

        /// <summary>
        /// DateTime.MinValue marks an unscheduled item, so all three timing states are false for
        /// it.
        /// </summary>
        private bool IsScheduled => CallTimeExpected != DateTime.MinValue;

        // Due from AllowedMinsPre before the expected time, late from the expected time, very late
        // from AllowedMinsPost after it; each state ends where the next begins.
        public bool IsDue => IsScheduled && DateTime.Now >= CallTimeExpected.AddMinutes(-AllowedMinsPre) && DateTime.Now < CallTimeExpected;

        /// <summary>
        /// Worked example with expected 10:00, pre 15 and post 30: due from 09:45 to just before
        /// 10:00, late from 10:00 to just before 10:30, very late from 10:30. CanComplete turns
        /// true at 09:45.
        /// </summary>
        public bool IsLate => IsScheduled && DateTime.Now >= CallTimeExpected && !IsVeryLate;

        public bool IsVeryLate => IsScheduled && DateTime.Now >= CallTimeExpected.AddMinutes(AllowedMinsPost);

        /// <summary>
        /// An unscheduled item can be completed at any time, a scheduled one from the start of its
        /// due window.
        /// </summary>
        public bool CanComplete => !IsScheduled || DateTime.Now >= CallTimeExpected.AddMinutes(-AllowedMinsPre);

        /// <summary>
        /// Items are processed in order: only the next expected item can be.
        /// </summary>
        public bool CanProcess(Guid nextShiftItemXmlId)
        {
            // Compares XmlId only. Because a patrol row shares its first checkpoint's shift item,
            // that patrol and that child both match the same id.
            return ShiftItem.XmlId == nextShiftItemXmlId;
        }

        public string GetCallTimeExpectedMinusPreWindowText(int allowedMinsPre)
        {
            // Uses the window passed in rather than AllowedMinsPre; 10:00 with 15 gives "09:45".
            // For an unscheduled row, subtracting minutes from DateTime.MinValue throws
            // ArgumentOutOfRangeException, so call it only for scheduled rows.
            return CallTimeExpected.AddMinutes(-allowedMinsPre).ToString("HH:mm");
        }

        public string BackgroundColour
        {
            get
            {
                // Timing colours take precedence over selection: a checked row that is very late
                // shows the very-late colour. The three timing states never overlap.
                if (IsVeryLate)
                {
                    return TermValue.IsVeryLateBackgroundColour;
                }
                if (IsLate)
                {
                    return TermValue.IsLateBackgroundColour;
                }
                if (IsDue)
                {
                    return TermValue.IsDueBackgroundColour;
                }

                return IsChecked ? TermValue.SelectedBackgroundColour : TermValue.UnselectedBackgroundColour;
            }
        }

        public void RaiseBackgroundColourPropertyChanged()
        {
            // BackgroundColour changes with the clock and no setter runs, so callers use this to
            // refresh colours as time passes.
            RaisePropertyChanged(() => BackgroundColour);
        }

        /// <summary>
        /// Listens for the beacons of the patrol's checkpoints that are still to be done.
        /// </summary>
        public void EnableEstimoteService()
        {
            // Grouping by checkpoint id and keeping the first code means two children of the same
            // checkpoint do not give ToDictionary a duplicate key. Children without a checkpoint
            // are skipped, and a row with no children registers an empty dictionary.
            EstimoteService.Register(Children.Where(child => !child.IsCompleted && child.Checkpoint != null)
                .GroupBy(child => child.CheckpointXmlId)
                .ToDictionary(group => group.Key, group => group.First().CheckpointCode));
        }

        public void PerformTravelCancelled()
        {
            // Leaves IsChecked and IsExpanded as they are; CancelTravel clears those before
            // calling this.
            TaskingResponseService.RaiseCheckpointTravelCancelledResponse(ShiftItem);
            IsTravellingTo = false;
            RaisePropertyChanged(() => StateText);
            SendActionMessage(ActionMessageType.Upload);
        }

        #endregion

        #region ICheckCommander and IParentShiftItemItemTappedCommander

        public string CheckedImage => Images.CommandImage.Check;

        public double CheckedImageOpacity => IsChecked ? 1 : 0.3;

        public ICommand PerformCheck => CreateCommand(ExecuteCheck, () => CanExecuteCheck);

        public bool CanExecuteCheck => !IsCompleted;

        /// <summary>
        /// Selects this patrol when the check rules allow it. A job patrol is travelled to when
        /// selected; tapped again, the guard arrives or cancels the travel.
        /// </summary>
        public void ExecuteCheck()
        {
            // Each result other than Success only shows an alert. Any result not listed here falls
            // to the "task not due" alert.
            var result = CanCheckService.CanCheck(this, _owner);
            switch (result)
            {
                case CanCheckResult.Success:
                    // A second tap on a job being travelled to does not select it again. It offers
                    // Arrive or CancelTravel, and returns before the Refresh below because each of
                    // those sends its own.
                    if (PatrolType == PatrolType.Job && IsTravellingTo && !IsArrived)
                    {
                        SendAlertMessage(TermValue.AreYouSureArriveDepartTitle, TermValue.AreYouSureArriveMessage, Arrive, CancelTravel, TermValue.ArriveOkText, TermValue.TravelCancelCancelText);
                        return;
                    }

                    // Selects and expands the row, records it as the owner's checked item, then
                    // listens for the beacons of its unfinished children.
                    IsChecked = true;
                    IsExpanded = true;
                    _owner.CheckedShiftItemXmlId = ShiftItem.XmlId;
                    EnableEstimoteService();
                    // Example: the first tap on a job not yet arrived starts travel and uploads a
                    // travelling response. Patrol-type rows, and jobs already arrived, are only
                    // selected.
                    if (PatrolType == PatrolType.Job && !IsArrived)
                    {
                        TaskingResponseService.RaiseCheckpointTravellingToResponse(ShiftItem);
                        IsTravellingTo = true;
                        RaisePropertyChanged(() => StateText);
                        SendActionMessage(ActionMessageType.Upload);
                    }
                    break;
                case CanCheckResult.PleaseWait:
                    SendErrorAlertMessage(TermValue.PleaseWaitTitle, TermValue.PleaseWaitSameTaskMessage);
                    break;
                case CanCheckResult.AtLeastOneChildCompleted:
                    SendErrorAlertMessage(TermValue.PendingCheckpointTitle, string.Format(TermValue.PendingCheckpointMessage, _owner.NextShiftItem?.CheckpointName));
                    break;
                case CanCheckResult.AtLeastOneChildCompletedWhenCheckingSameShiftItem:
                    SendErrorAlertMessage(TermValue.CheckpointsMissedTitle, TermValue.CheckpointsMissedMessage);
                    break;
                case CanCheckResult.CurrentLogonNotSet:
                    SendErrorAlertMessage(TermValue.InvalidLogonTitle, TermValue.InvalidLocalLogonPrompt);
                    break;
                default:
                    SendErrorAlertMessage(TermValue.TaskNotDueTitle, TermValue.TaskNotDueMessage);
                    break;
            }

            // Every path except the arrive-or-cancel prompt ends with a Refresh of the owner's
            // list.
            SendActionMessage(ActionMessageType.Refresh, _owner.GetType());
        }

        private void Arrive()
        {
            TaskingResponseService.RaiseCheckpointArrivedResponse(ShiftItem);
            IsTravellingTo = false;
            IsArrived = true;
            RaisePropertyChanged(() => StateText);
            SendActionMessage(ActionMessageType.Upload);
            SendActionMessage(ActionMessageType.Refresh, _owner.GetType());
        }

        private void CancelTravel()
        {
            // Clearing the selection and expansion returns the row to how it was before the first
            // tap; PerformTravelCancelled then records the cancellation.
            IsChecked = false;
            IsExpanded = false;
            PerformTravelCancelled();
            SendActionMessage(ActionMessageType.Refresh, _owner.GetType());
        }

        public string CheckCommandText => TermValue.CheckCommandText;

        public string CheckCommandImage => Images.CommandImage.Check;

        public ICommand PerformParentShiftItemItemTapped => CreateCommand(ExecuteParentShiftItemItemTapped, () => CanExecuteParentShiftItemItemTapped);

        public bool CanExecuteParentShiftItemItemTapped => CanExecuteCheck;

        public void ExecuteParentShiftItemItemTapped()
        {
            ExecuteCheck();
        }

        #endregion

        #region ICheckCallItemTappedCommander and the PIN

        public ICommand PerformCheckCallItemTapped => CreateCommand(ExecuteCheckCallItemTapped, () => CanExecuteCheckCallItemTapped);

        /// <summary>
        /// The item must be unfinished and inside or past its due window, so an early check call
        /// cannot be opened.
        /// </summary>
        public bool CanExecuteCheckCallItemTapped => !IsCompleted && CanComplete;

        public void ExecuteCheckCallItemTapped()
        {
            // Opens the PIN pad; Confirm and Cancel are enabled only while it is open.
            AcceptsPin = true;
        }

        /// <summary>
        /// True while the PIN pad is open for this check call.
        /// </summary>
        public bool AcceptsPin
        {
            get => _acceptsPin;
            private set
            {
                _acceptsPin = value;
                RaisePropertyChanged();
                AcceptsPinChanged?.Invoke(this);
            }
        }

        public string EnterPinPrompt => TermValue.EnterPinPrompt;

        /// <summary>
        /// The digit setters raise no change notice; ClearPin raises them itself.
        /// </summary>
        public string PinDigit1 { get; set; }

        public string PinDigit2 { get; set; }

        public string PinDigit3 { get; set; }

        public string PinDigit4 { get; set; }

        public string PinDigit5 { get; set; }

        /// <summary>
        /// The pad has four or five boxes; any configured length above 4 shows the fifth.
        /// </summary>
        public bool ShowPinDigit5 => ConfigurationService.PINNumberOfDigits > 4;

        public string PinDigit1NextEntryName => "PinDigit2";

        public string PinDigit2NextEntryName => "PinDigit3";

        public string PinDigit3NextEntryName => "PinDigit4";

        /// <summary>
        /// Null ends the focus chain at the fourth box when there is no fifth.
        /// </summary>
        public string PinDigit4NextEntryName => ShowPinDigit5 ? "PinDigit5" : null;

        /// <summary>
        /// Null boxes add nothing, so a missing digit shortens the PIN. Example: "1","2",null,"4"
        /// with 4 required gives "124", which ExecuteConfirm rejects. The fifth box is ignored
        /// while it is hidden.
        /// </summary>
        private string Pin => string.Concat(new[] { PinDigit1, PinDigit2, PinDigit3, PinDigit4, ShowPinDigit5 ? PinDigit5 : string.Empty });

        public ICommand PerformConfirm => CreateCommand(ExecuteConfirm, () => CanExecuteConfirm);

        public bool CanExecuteConfirm => AcceptsPin;

        /// <summary>
        /// A PIN of the configured length completes the check call; the server checks the PIN.
        /// </summary>
        public void ExecuteConfirm()
        {
            var pin = Pin;
            // Rejects a wrong length and any character that is not a digit, keeping the pad open
            // with its entries.
            if (pin.Length != ConfigurationService.PINNumberOfDigits || !pin.All(char.IsDigit))
            {
                SendErrorAlertMessage(TermValue.IncompletePinProvidedTitle, TermValue.IncompletePinProvidedMessage);
                return;
            }

            // The response carries the PIN. The item is marked complete locally before the upload,
            // then the pad is cleared and closed.
            TaskingResponseService.RaiseCheckCallResponse(ShiftItem, pin);
            ModelService.MarkShiftItemAsComplete(ShiftItem);
            ClearPin();
            AcceptsPin = false;
            SendActionMessage(ActionMessageType.Upload);
            SendActionMessage(ActionMessageType.Refresh, _owner.GetType());
        }

        public string ConfirmCommandText => TermValue.ConfirmCommandText;

        public string ConfirmCommandImage => Images.CommandImage.Confirm;

        /// <summary>
        /// Confirm and Cancel are shown at half opacity while the pad is closed.
        /// </summary>
        public double ConfirmOpacity => CanExecuteConfirm ? 1 : 0.5;

        public ICommand PerformCancel => CreateCommand(ExecuteCancel, () => CanExecuteCancel);

        public bool CanExecuteCancel => AcceptsPin;

        public void ExecuteCancel()
        {
            ClearPin();
            AcceptsPin = false;
        }

        public string CancelCommandText => TermValue.CancelCommandText;

        public double CancelOpacity => CanExecuteCancel ? 1 : 0.5;

        private void ClearPin()
        {
            // All five boxes are reset and each is notified, because their setters raise nothing.
            PinDigit1 = PinDigit2 = PinDigit3 = PinDigit4 = PinDigit5 = null;
            RaisePropertyChanged(() => PinDigit1);
            RaisePropertyChanged(() => PinDigit2);
            RaisePropertyChanged(() => PinDigit3);
            RaisePropertyChanged(() => PinDigit4);
            RaisePropertyChanged(() => PinDigit5);
        }

        #endregion

        #region IShiftEndItemTappedCommander

        public ICommand PerformShiftEndItemTapped => CreateCommand(ExecuteShiftEndItemTapped, () => CanExecuteShiftEndItemTapped);

        public bool CanExecuteShiftEndItemTapped => !IsCompleted;

        public async void ExecuteShiftEndItemTapped()
        {
            // With another item in progress, the owner prompts first; otherwise it ends the shift
            // directly. Being async void, the command returns before either finishes.
            if (_owner.AtLeastOneShiftItemInProgress)
            {
                await _owner.PromptForInprogressShiftEnd(this);
            }
            else
            {
                await _owner.ProcessShiftEndShiftItem(this);
            }
        }

        #endregion

        #region ITaskTypeItemTappedCommander

        public ICommand PerformTaskTypeItemTapped => CreateCommand(ExecuteTaskTypeItemTapped, () => CanExecuteTaskTypeItemTapped);

        /// <summary>
        /// A row with no parent needs no check. A child needs its patrol checked, as well as an
        /// unfinished item and a form.
        /// </summary>
        public bool CanExecuteTaskTypeItemTapped => !IsCompleted && HasTaskType && (Parent == null || Parent.IsChecked);

        /// <summary>
        /// Opens the item's form; finishing it completes the item.
        /// </summary>
        public void ExecuteTaskTypeItemTapped()
        {
            // Looks the form up by CheckpointTaskTypeXmlId; when no task type matches, the tap
            // does nothing and shows no alert.
            var taskTypeViewModel = ModelService.TaskTypes.FirstOrDefault(type => type.XmlId == CheckpointTaskTypeXmlId)?.CreateViewModel(AggregateService, this);
            if (taskTypeViewModel != null)
            {
                taskTypeViewModel.ScannedShiftItem = this;
                // Runs only when the form finishes, so leaving the form without finishing leaves
                // the item open.
                taskTypeViewModel.FinishAction = () =>
                {
                    TaskTypeCompleted = true;
                    ModelService.MarkShiftItemAsComplete(ShiftItem);
                    SendActionMessage(ActionMessageType.Refresh, _owner.GetType());
                };
                taskTypeViewModel.NavigateToTaskType();
                taskTypeViewModel.ExecuteBackNavigationMessageType = NavigationMessageType.GoBack;
            }
        }

        #endregion

        #region IDisplayPopupCommander and IDisplayNotesCommander

        public ICommand PerformDisplayPopup => CreateCommand(ExecuteDisplayPopup, () => CanExecuteDisplayPopup);

        public bool CanExecuteDisplayPopup => true;

        /// <summary>
        /// Opens the owner's tag popup for this checkpoint as a manual completion, as a scan opens
        /// it with its own type.
        /// </summary>
        public void ExecuteDisplayPopup()
        {
            // Both are set on the owner, the shift item before the tag.
            _owner.ScannedShiftItem = this;
            // The tag takes the current time as its scan time, and its type marks it as a manual
            // completion rather than a real scan.
            _owner.ScannedCheckpointTag = new CheckpointTag
            {
                Code = CheckpointCode,
                Name = CheckpointName,
                CreatedDateTime = DateTime.Now,
                CheckpointTagType = CheckpointTagType.ManualCompletionScan,
            };
        }

        public string DisplayPopupCommandText => CheckpointName;

        public string DisplayPopupCommandImage => Images.CommandImage.DisplayNotes;

        public ICommand PerformDisplayNotes => CreateCommand(ExecuteDisplayNotes, () => CanExecuteDisplayNotes);

        public bool CanExecuteDisplayNotes => !string.IsNullOrEmpty(Notes);

        public void ExecuteDisplayNotes()
        {
            SendAlertMessage(NavigationMessageType.NotSet, CheckpointName, Notes);
        }

        public string DisplayNotesCommandText => TermValue.DisplayNotesCommandText;

        public string DisplayNotesCommandImage => Images.CommandImage.DisplayNotes;

        #endregion

        #region IManuallyCompleteShiftCommander

        public ICommand PerformManuallyCompleteShift => CreateCommand(ExecuteManuallyCompleteShift, () => CanExecuteManuallyCompleteShift);

        public bool CanExecuteManuallyCompleteShift => !IsCompleted;

        /// <summary>
        /// Opens the page where the guard gives a reason for skipping this checkpoint.
        /// </summary>
        public void ExecuteManuallyCompleteShift()
        {
            // Stored on the locator before navigating, so the page opened next finds this row's
            // shift item and checkpoint.
            ViewModelLocator.Current.ManuallyCompleteShiftViewModel = new ManuallyCompleteShiftViewModel(ShiftItem, Checkpoint, AggregateService);
            SendNavigationMessage(NavigationMessageType.ManuallyCompleteShift);
        }

        public string ManuallyCompleteShiftCommandText => TermValue.ManuallyCompleteShiftCommandText;

        public string ManuallyCompleteShiftCommandImage => Images.CommandImage.ManuallyCompleteShift;

        #endregion
    }
}
