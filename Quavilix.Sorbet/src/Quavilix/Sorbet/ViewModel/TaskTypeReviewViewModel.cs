/*
 * Builds a read-only review list of the answers recorded for one task, which is identified by the
 * Guid given to the constructor. Reading ValuePairs runs PopulateValues. That method fetches the
 * matching tasking responses, deserializes each one's Xml into a Tasking, then deserializes each
 * step response's Value into Results. Every result whose Key names a known visual element becomes
 * one or more ReviewValuePairViewModel rows. Along the way it fills TaskTypeStepResponses, which
 * maps each step response to the tasking response it came from, and each row keeps a link back to
 * its step response.
 */
using Mango.Domain.Xml;
using Quavilix.Sorbet.Model;
using Quavilix.Sorbet.Service;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Quavilix.Sorbet.ViewModel
{
    public class TaskTypeReviewViewModel : ExtendedViewModelBase, Interfaces.Providers.IViewTitleProvider
    {

        #region Constructors

        /// <summary>
        /// Only stores the id; nothing is loaded until ValuePairs is first read.
        /// </summary>
        public TaskTypeReviewViewModel(Guid taskXmlId, Service.Interfaces.IAggregateService aggregateService) : base(aggregateService)
        {
            _taskXmlId = taskXmlId;
        }
        #endregion

        #region Properties

        public string ViewTitle => Service.TermValue.TaskTypeReviewViewTitle;
        public string TaskTypeReviewTitle => Service.TermValue.TaskTypeReviewTitle;

        private ObservableCollection<ReviewValuePairViewModel> _valuePairs;
        /// <summary>
        /// The getter fills the list. It creates the collection on first read, then calls
        /// PopulateValues on every read, and that method only does work while the collection is
        /// empty. If nothing matches, every later read repeats the service queries. Setting a
        /// non-empty collection stops population, while setting null makes the next read start and
        /// fill a fresh empty one.
        /// </summary>
        public ObservableCollection<ReviewValuePairViewModel> ValuePairs
        {
            get
            {
                if (_valuePairs == null)
                {
                    _valuePairs = new ObservableCollection<ReviewValuePairViewModel>();
                }

                PopulateValues();

                return _valuePairs;
            }
            set
            {
                if (_valuePairs != value)
                {
                    _valuePairs = value;
                    RaisePropertyChanged(nameof(ValuePairs));
                }
            }
        }

        private readonly Guid _taskXmlId;

        /// <summary>
        /// Any exception is passed to Tag and swallowed. Rows added before the failure stay in the
        /// list, and the method returns normally.
        /// </summary>
        private void PopulateValues()
        {
            try
            {
                // The count query gates the full fetch. The Count == 0 test keeps repeated reads
                // of ValuePairs from adding the same rows twice.
                if (_valuePairs.Count == 0 && TaskingResponseService.GetTaskingResponseCount(tr => tr.TaskXmlId == _taskXmlId) > 0)
                {
                    var taskingResponses = TaskingResponseService.GetTaskingResponses().Where(tr => tr.TaskXmlId == _taskXmlId).ToList();
                    if (taskingResponses.Count > 0)
                    {
                        // Replaced rather than cleared on each population run, so the dictionary
                        // only holds responses from the latest run.
                        TaskTypeStepResponses = new Dictionary<TaskTypeStepResponse, TaskingResponse>();
                        var visualElementBases = ModelService.GetVisualElementBases();

                        foreach (var taskingResponse in taskingResponses)
                        {
                            var tasking = taskingResponse.Xml.Deserialize<Tasking>();
                            if (tasking != null)
                            {
                                foreach (var response in tasking.Responses)
                                {
                                    var taskTypeStepResponse = response as TaskTypeStepResponse;
                                    if (taskTypeStepResponse != null)
                                    {
                                        // Dictionary.Add throws if the same step response object
                                        // is added twice, and that exception ends population
                                        // through the catch below.
                                        TaskTypeStepResponses.Add(taskTypeStepResponse, taskingResponse);
                                    }

                                    // Responses that are not a TaskTypeStepResponse give null here
                                    // and add no rows. So does a Value that does not deserialize
                                    // to Results.
                                    var results = taskTypeStepResponse?.Value.Deserialize<Results>();
                                    if (results != null)
                                    {
                                        foreach (var result in results.Result)
                                        {
                                            // The Key must equal the Guid's default ToString form
                                            // exactly (lowercase, hyphenated, no braces), because
                                            // this is a plain case-sensitive string comparison.
                                            // Results with no matching element produce no rows.
                                            var visualElementBase = visualElementBases.FirstOrDefault(veb => veb.XmlId.ToString() == result.Key);
                                            if (visualElementBase != null)
                                            {
                                                // One element view model is shared by every row
                                                // built from this result. CreateValuePairViewModel
                                                // overwrites its StringValue each time, so it ends
                                                // up holding the last row's value.
                                                var visualElementViewModel = CreateVisualElementViewModel(visualElementBase);
                                                ValuePair valuePair = null;

                                                // One result can yield several rows, all labelled
                                                // with the element's review text: one per Value
                                                // entry, one for Value1, an image row for a captured
                                                // picture, and for a signature a signatory row plus
                                                // an image row. Example: two Value entries and a
                                                // Signature whose stored value is found give four
                                                // rows.
                                                if (result.Value != null && result.Value.Length > 0)
                                                {
                                                    foreach (var resultValue in result.Value)
                                                    {
                                                        valuePair = new ValuePair { Key = visualElementBase.GetReviewText(), Value = resultValue.Value };
                                                        _valuePairs.Add(CreateValuePairViewModel(valuePair, visualElementViewModel, taskTypeStepResponse));
                                                    }
                                                }

                                                if (result.Value1 != null)
                                                {
                                                    valuePair = new ValuePair { Key = visualElementBase.GetReviewText(), Value = result.Value1 };
                                                    _valuePairs.Add(CreateValuePairViewModel(valuePair, visualElementViewModel, taskTypeStepResponse));
                                                }

                                                if (result.ImageCaptureVisualElementResult != null)
                                                {
                                                    valuePair = new ValuePair { Key = visualElementBase.GetReviewText(), Value = result.ImageCaptureVisualElementResult.Content };
                                                    _valuePairs.Add(CreateValuePairViewModel(valuePair, visualElementViewModel, taskTypeStepResponse, ReviewValuePairType.Image));
                                                }

                                                if (result.Signature != null)
                                                {
                                                    valuePair = new ValuePair { Key = visualElementBase.GetReviewText(), Value = result.Signature.Signatory };
                                                    _valuePairs.Add(CreateValuePairViewModel(valuePair, visualElementViewModel, taskTypeStepResponse));

                                                    // The signature image comes from a separate lookup
                                                    // by SignatureValueXmlId. If that lookup returns
                                                    // null, only the signatory row is added.
                                                    var signatureValue = ModelService.GetSignatureValue(result.Signature.SignatureValueXmlId);
                                                    if (signatureValue != null)
                                                    {
                                                        valuePair = new ValuePair { Key = visualElementBase.GetReviewText(), Value = signatureValue.SignatureAsBase64String };
                                                        _valuePairs.Add(CreateValuePairViewModel(valuePair, visualElementViewModel, taskTypeStepResponse, ReviewValuePairType.Image));
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ex.Tag(nameof(PopulateValues));
            }
        }

        private VisualElementViewModel CreateVisualElementViewModel(VisualElementBase visualElementBase)
        {
            return new VisualElementViewModel(ModelService.CreateVisualElement(visualElementBase), visualElementBase, AggregateService, null);
        }

        /// <summary>
        /// Writes the pair's value into the element view model before wrapping the pair. Rows
        /// default to ReviewValuePairType.NotSet unless the caller passes Image.
        /// </summary>
        private ReviewValuePairViewModel CreateValuePairViewModel(ValuePair valuePair, VisualElementViewModel visualElementViewModel, TaskTypeStepResponse taskTypeStepResponse, ReviewValuePairType reviewValuePairType = ReviewValuePairType.NotSet)
        {
            visualElementViewModel.StringValue = valuePair.Value;

            return new ReviewValuePairViewModel(valuePair, null, AggregateService, this)
            {
                ReviewValuePairType = reviewValuePairType,
                SourceVisualElementViewModel = visualElementViewModel,
                TaskTypeStepResponse = taskTypeStepResponse
            };
        }

        private ReviewValuePairViewModel _selectedValuePair;
        public ReviewValuePairViewModel SelectedValuePair
        {
            get
            {
                return _selectedValuePair;
            }
            set
            {
                if (_selectedValuePair != value)
                {
                    _selectedValuePair = value;
                    RaisePropertyChanged(nameof(SelectedValuePair));
                }
            }
        }

        /// <summary>
        /// Starts empty so it is non-null before ValuePairs is read; PopulateValues swaps in a new
        /// instance when it finds responses.
        /// </summary>
        public Dictionary<TaskTypeStepResponse, TaskingResponse> TaskTypeStepResponses { get; set; } = new Dictionary<TaskTypeStepResponse, TaskingResponse>();

        #endregion
    }

}
