/*
 * Wraps one value pair of a review screen and gives it edit and cancel commands, both of which
 * work through the shared review view model. Edit makes this pair the review's selected pair.
 * Cancel checks that the source text box is valid, then writes its text into the matching step
 * response. It then rebuilds and saves the tasking XML and clears the review's cached responses
 * and pairs. SourceVisualElementViewModel and TaskTypeStepResponse must be assigned before either
 * command is queried or run.
 */
namespace Quavilix.Sorbet.ViewModel
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Input;
    using static Images;
    using Mango.Domain.Xml;
    using Model;
    using Service;
    using Service.Interfaces;
    using ViewModel.Interfaces.Commanders;

    public class ReviewValuePairViewModel : ValuePairViewModel, IEditCommander, ICancelCommander
    {
        /// <summary>
        /// Owning review; both commands change its SelectedValuePair, and cancel also resets its
        /// TaskTypeStepResponses and ValuePairs.
        /// </summary>
        private readonly TaskTypeReviewViewModel _taskTypeReviewViewModel;
        private ReviewValuePairType _reviewValuePairType;
        private VisualElementViewModel _sourceVisualElementViewModel;

        public ReviewValuePairViewModel(ValuePair valuePair, VisualElementViewModel visualElementViewModel, IAggregateService aggregateService, TaskTypeReviewViewModel taskTypeReviewViewModel) : base(valuePair, visualElementViewModel, aggregateService)
        {
            _taskTypeReviewViewModel = taskTypeReviewViewModel;
        }

        public ReviewValuePairType ReviewValuePairType
        {
            get { return _reviewValuePairType; }
            set
            {
                if (_reviewValuePairType != value)
                {
                    _reviewValuePairType = value;
                    RaisePropertyChanged("ReviewValuePairType");
                }
            }
        }

        /// <summary>
        /// True only for NotSet, so IsStandard and IsImage never hold together; any other type
        /// makes both false.
        /// </summary>
        public bool IsStandard
        {
            get { return ReviewValuePairType == ReviewValuePairType.NotSet; }
        }

        public bool IsImage
        {
            get { return ReviewValuePairType == ReviewValuePairType.Image; }
        }

        /// <summary>
        /// Gives null unless the pair is an image, so image bindings get nothing for plain values.
        /// </summary>
        public string ValueForImage
        {
            get
            {
                if (!IsImage)
                {
                    return null;
                }
                return Value;
            }
        }

        public VisualElementViewModel SourceVisualElementViewModel
        {
            get { return _sourceVisualElementViewModel; }
            set
            {
                if (_sourceVisualElementViewModel != value)
                {
                    _sourceVisualElementViewModel = value;
                    RaisePropertyChanged("SourceVisualElementViewModel");
                }
            }
        }

        public ICommand PerformEdit
        {
            get { return CreateCommand(ExecuteEdit, () => CanExecuteEdit); }
        }

        /// <summary>
        /// Reads SourceVisualElementViewModel directly, so a null source throws here; editing is
        /// offered only for text box sources.
        /// </summary>
        public bool CanExecuteEdit
        {
            get { return SourceVisualElementViewModel.IsTextBox; }
        }

        public void ExecuteEdit()
        {
            _taskTypeReviewViewModel.SelectedValuePair = this;
        }

        public string EditCommandText
        {
            get { return TermValue.EditCommandText; }
        }

        public string EditCommandImage
        {
            get { return CommandImage.Edit; }
        }

        public ICommand PerformCancel
        {
            get { return CreateCommand(ExecuteCancel, () => CanExecuteCancel); }
        }

        public bool CanExecuteCancel
        {
            get { return SourceVisualElementViewModel.IsTextBox; }
        }

        public void ExecuteCancel()
        {
            try
            {
                if (SourceVisualElementViewModel.IsValid())
                {
                    TaskingResponse taskingResponse;
                    // If this pair's step response is not a key, taskingResponse stays null and
                    // the only effect is clearing the selection below.
                    _taskTypeReviewViewModel.TaskTypeStepResponses.TryGetValue(TaskTypeStepResponse, out taskingResponse);
                    if (taskingResponse != null)
                    {
                        // Gathers every step response mapped to the same tasking response, because
                        // that tasking's XML is rebuilt from this whole list and each sibling must
                        // be kept in it.
                        var taskTypeStepResponses = _taskTypeReviewViewModel.TaskTypeStepResponses.Where(x => x.Value == taskingResponse).Select(x => x.Key).ToList();
                        var current = taskTypeStepResponses.FirstOrDefault(x => x == TaskTypeStepResponse);
                        if (current != null)
                        {
                            // The step response value holds serialized Results; only the first
                            // Result gets the text box string, and with no Result the value is
                            // re-serialized unchanged.
                            var results = current.Value.Deserialize<Results>();
                            var resultsResult = results.Result.FirstOrDefault();
                            if (resultsResult != null)
                            {
                                resultsResult.Value1 = SourceVisualElementViewModel.StringValue;
                            }
                            current.Value = results.Serialize(false, true);
                            // The rebuilt Tasking replaces the stored XML wholesale, then the
                            // tasking response is saved through ModelService.
                            var xml = new Tasking { Responses = taskTypeStepResponses.Cast<GenericResponse>().ToList() }.ToXml<Tasking>();
                            taskingResponse.Xml = xml;
                            ModelService.Update(taskingResponse);
                            // Replacing the dictionary and nulling ValuePairs drops the review's
                            // cached data after the save.
                            _taskTypeReviewViewModel.TaskTypeStepResponses = new Dictionary<TaskTypeStepResponse, TaskingResponse>();
                            _taskTypeReviewViewModel.ValuePairs = null;
                        }
                    }
                    // Runs whenever validation passed, found or not; an invalid text box leaves
                    // this pair selected.
                    _taskTypeReviewViewModel.SelectedValuePair = null;
                }
            }
            catch (Exception ex)
            {
                // Any exception is tagged and swallowed. Changes made before the failure, such as
                // an updated current.Value, stay in memory.
                ex.Tag("ExecuteCancel");
            }
        }

        public string CancelCommandText
        {
            get { return TermValue.CancelCommandText; }
        }

        public string CancelCommandImage
        {
            get { return CommandImage.Cancel; }
        }

        public TaskTypeStepResponse TaskTypeStepResponse { get; set; }
    }
}
