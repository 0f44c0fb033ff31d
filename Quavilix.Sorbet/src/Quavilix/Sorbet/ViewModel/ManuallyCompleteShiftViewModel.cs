/*
 * Lets the user manually complete a shift item at a checkpoint by choosing a skipped reason and
 * adding free text. The reason list is built lazily from ModelService.SkippedReasons and wrapped
 * in ValuePairViewModel items. Setting SkippedReasonIndex picks the matching entry into
 * SkippedReason. Confirming records a skipped response with that reason's key and the extra text,
 * marks the item complete, requests an upload, goes back and refreshes the task list. Going back
 * without confirming only refreshes the task list.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq.Expressions;
using System.Windows.Input;
using Mango.Domain.Xml;
using Quavilix.Sorbet.Model;
using Quavilix.Sorbet.Service;
using Quavilix.Sorbet.Service.Interfaces;
using Quavilix.Sorbet.ViewModel.Interfaces.Commanders;
using Quavilix.Sorbet.ViewModel.Interfaces.Handlers;
using Quavilix.Sorbet.ViewModel.Interfaces.Providers;

namespace Quavilix.Sorbet.ViewModel
{
    public class ManuallyCompleteShiftViewModel : ExtendedViewModelBase, IConfirmCommander, IViewTitleProvider, IBackHandler
    {
        private readonly ShiftItemBase _shiftItem;
        private readonly CheckPoint _checkpoint;
        private ObservableCollection<ValuePairViewModel> _skippedReasons;
        private int _skippedReasonIndex;

        public ManuallyCompleteShiftViewModel(ShiftItemBase shiftItem, CheckPoint checkpoint, IAggregateService aggregateService) : base(aggregateService)
        {
            _shiftItem = shiftItem;
            _checkpoint = checkpoint;
        }
        public string ManuallyCompleteShiftItemTitle => TermValue.ManuallyCompleteShiftItemTitle;

        /// <summary>
        /// A null checkpoint shows as an empty string rather than throwing.
        /// </summary>
        public string CheckpointDisplayText => _checkpoint == null ? string.Empty : _checkpoint.Name;
        #region PerformConfirm
        public ICommand PerformConfirm => CreateCommand(ExecuteConfirm, () => CanExecuteConfirm);
        public bool CanExecuteConfirm => true;
        /// <summary>
        /// Reads SkippedReason.Key, so a reason must already have been chosen through
        /// SkippedReasonIndex; the command itself is always enabled.
        /// </summary>
        public void ExecuteConfirm()
        {
            TaskingResponseService.RaiseCheckpointSkippedResponse(_shiftItem, new ValuePair
            {
                Key = SkippedReason.Key,
                Value = AdditionalInfo
            });
            ModelService.MarkShiftItemAsComplete(_shiftItem);

            // The upload is requested only after the skipped response and the completion have both
            // been recorded.
            SendActionMessage(ActionMessageType.Upload);
            SendNavigationMessage(NavigationMessageType.GoBack);
            this.SendActionMessage<TaskListViewModel>(ActionMessageType.Refresh);
        }
        public string ConfirmCommandText => TermValue.ConfirmCommandText;
        public string ConfirmCommandImage => Images.CommandImage.Confirm;
        #endregion
        public ObservableCollection<ValuePairViewModel> SkippedReasons
        {
            get
            {
                // The collection is created once and then reused, so bindings keep the same
                // instance across gets.
                if (_skippedReasons == null)
                {
                    _skippedReasons = new ObservableCollection<ValuePairViewModel>();
                }
                PopulateSkippedReasons();
                return _skippedReasons;
            }
        }
        private void PopulateSkippedReasons()
        {
            // Fills the list only while it is empty, so repeated gets add no duplicates; if the
            // model has no reasons, every get tries again.
            if (_skippedReasons.Count == 0)
            {
                foreach (var valuePair in ModelService.SkippedReasons)
                {
                    _skippedReasons.Add(new ValuePairViewModel(valuePair, null, AggregateService));
                }
            }
        }
        public int SkippedReasonIndex
        {
            get => _skippedReasonIndex;
            set
            {
                // Negative values are ignored, leaving both the index and SkippedReason unchanged.
                if (value > -1)
                {
                    _skippedReasonIndex = value;
                    RaisePropertyChanged(() => SkippedReasonIndex);
                    if (SkippedReasons.Count > 0)
                    {
                        // With three reasons, setting the index to 2 selects the third one; the
                        // getter fills the list first if it is still empty.
                        SkippedReason = SkippedReasons[SkippedReasonIndex];
                    }
                }
            }
        }
        public Expression<Func<int>> SkippedReasonIndexExpression => () => SkippedReasonIndex;


        public ValuePairViewModel SkippedReason { get; set; }
        public string AdditionalInfo { get; set; }
        public string AdditionalInfoPlaceholder => TermValue.AdditionalInfoPlaceholder;
        public string AdditionalInfoPrompt => TermValue.AdditionalInfoPrompt;
        #region IViewTitleProvider
        public string ViewTitle => TermValue.ManuallyCompleteShiftItemViewTitle;
        #endregion

        /// <summary>
        /// Back records no response and no completion; it only asks the task list to refresh.
        /// </summary>
        public void HandleBack() => this.SendActionMessage<TaskListViewModel>(ActionMessageType.Refresh);
    }
}
