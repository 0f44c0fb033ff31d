/*
 * Edits one navigation choice of a task type step. The user picks a source visual element, a match
 * value, a target step and a chain task type, and each change is written into the wrapped
 * TaskTypeStepNavigationChoice and saved with ModelService.Update. Each picker list is built on
 * its first read and, while building, sets its index property; the index setter then writes the
 * chosen id or value back to the model. Changing the chain task type clears StepValuePairs, so the
 * step list is rebuilt from the chained task type. Changing or removing the chain tells the
 * chained main task type to re-check CanExecuteExport.
 */
using GalaSoft.MvvmLight;
using Quavilix.Sorbet.MangoModel;
using Mango.Domain.Xml;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Quavilix.Sorbet.Service;
using Quavilix.Sorbet.ViewModel.Interfaces.Commanders;

namespace Quavilix.Sorbet.ViewModel
{
    public class TaskTypeStepNavigationChoiceEditViewModel : TaskTypeStepNavigationChoiceViewModel, IRemoveCommander
    {
        /// <summary>
        /// The step view model goes to the base as TaskTypeStepViewModel and is also kept here
        /// under its edit type. The edit type supplies VisualElementsForEdit, Update and
        /// TaskTypeEditViewModel.
        /// </summary>
        public TaskTypeStepNavigationChoiceEditViewModel(TaskTypeStepNavigationChoice taskTypeStepNavigationChoice, TaskTypeStepEditViewModel taskTypeStepEditViewModel, Service.Interfaces.IAggregateService aggregateService)
            : base(taskTypeStepNavigationChoice, taskTypeStepEditViewModel, aggregateService)
        {
            this.TaskTypeStepEditViewModel = taskTypeStepEditViewModel;
        }
        public TaskTypeStepEditViewModel TaskTypeStepEditViewModel { get; }

        #region VisualElement, Match
        int _visualElementIndex;
        public int VisualElementIndex
        {
            get { return _visualElementIndex; }
            // Negative and unchanged indexes are ignored. Choosing an element with an empty XmlId
            // clears the source id, Match and the match list. Choosing a different real element
            // stores its id and clears Match and the list, so match values from the previous
            // element do not carry over. Reselecting the element whose id is already stored keeps
            // Match.
            set
            {
                if (value > -1 && _visualElementIndex != value)
                {
                    _visualElementIndex = value;
                    RaisePropertyChanged(() => VisualElementIndex);

                    // This is reached from inside the VisualElements getter only after
                    // _visualElements is assigned, so reading VisualElements here returns the
                    // cached list and does not rebuild it.
                    if (VisualElements.Count > 0)
                    {
                        var ve = VisualElements[VisualElementIndex];
                        if (ve.XmlId == Guid.Empty)
                        {
                            SourceVisualElementXmlId = string.Empty;
                            Match = string.Empty;
                            // Assigning null makes the next read of MatchValuePairs create a fresh
                            // collection and fill it for the new element.
                            MatchValuePairs = null;
                        }
                        else if (SourceVisualElementXmlId != ve.XmlId.ToString())
                        {
                            SourceVisualElementXmlId = ve.XmlId.ToString();
                            Match = string.Empty;
                            MatchValuePairs = null;
                        }
                    }
                    // The visibility and layout flags all depend on
                    // SelectedVisualElementViewModel, so they are raised whenever the index
                    // changes.
                    RaisePropertyChanged(() => ShowMatchValuePairs);
                    RaisePropertyChanged(() => ShowMatch);

                    RaisePropertyChanged(() => SeperatorColumn);
                    RaisePropertyChanged(() => SeperatorColumnSpan);
                }
            }
        }

        /// <summary>
        /// Returns a lambda over VisualElementIndex instead of its value, for callers that take the
        /// property as an expression.
        /// </summary>
        public System.Linq.Expressions.Expression<Func<int>> VisualElementIndexExpression
        {
            get { return () => VisualElementIndex; }
        }

        /// <summary>
        /// Matching is done by string comparison with the stored id. Guid.ToString() is never
        /// empty, so once an empty-id element has cleared SourceVisualElementXmlId, this returns
        /// null.
        /// </summary>
        public VisualElementViewModel SelectedVisualElementViewModel
        {
            get
            {
                return VisualElements.FirstOrDefault(ve => ve.XmlId.ToString() == SourceVisualElementXmlId);
            }
        }

        ObservableCollection<ValuePairViewModel> _matchValuePairs;
        public ObservableCollection<ValuePairViewModel> MatchValuePairs
        {
            // Created on first read. For elements that use a value list, PopulateMatchValues fills
            // the list only while it is empty, so repeated reads do not add entries again.
            get
            {
                if (_matchValuePairs == null) { _matchValuePairs = new ObservableCollection<ValuePairViewModel>(); }
                if (!IsFreeMatch)
                {
                    PopulateMatchValues();
                }
                return _matchValuePairs;
            }
            set
            {
                if (_matchValuePairs != value)
                {
                    _matchValuePairs = value;
                    RaisePropertyChanged("MatchValuePairs");
                    // IsFreeMatch is raised here together with the list.
                    RaisePropertyChanged(() => IsFreeMatch);
                }
            }
        }

        /// <summary>
        /// Builds the match options for the selected element's kind. Checkbox and pass/fail
        /// checkbox give "False" and "True", the pass/fail/not-applicable checkbox gives the three
        /// CheckBoxValue names, and list box, picker and autocomplete copy each of the element's
        /// value pair values. It then picks a starting index: the first entry when Match is empty,
        /// otherwise the first entry whose value equals Match. If no entry equals Match, the index
        /// is left as it is.
        /// </summary>
        void PopulateMatchValues()
        {
            if (_matchValuePairs.Count == 0)
            {
                // An element with an empty XmlId gets an "N/A" entry placed before any values for
                // its kind.
                if (SelectedVisualElementViewModel != null && SelectedVisualElementViewModel.XmlId == Guid.Empty)
                {
                    AddMatch("N/A");
                }

                if (SelectedVisualElementViewModel.IsCheckBox)
                {
                    AddMatch(bool.FalseString);
                    AddMatch(bool.TrueString);
                }
                else if (SelectedVisualElementViewModel.IsPassFailCheckBox)
                {
                    AddMatch(bool.FalseString);
                    AddMatch(bool.TrueString);
                }
                else if (SelectedVisualElementViewModel.IsPassFailNotApplicableCheckBox)
                {
                    AddMatch(CheckBoxValue.False.ToString());
                    AddMatch(CheckBoxValue.True.ToString());
                    AddMatch(CheckBoxValue.NotApplicable.ToString());
                }
                else if (SelectedVisualElementViewModel.IsListBox)
                {
                    foreach (var valuePair in SelectedVisualElementViewModel.ValuePairs)
                    {
                        AddMatch(valuePair.Value);
                    }
                }
                else if (SelectedVisualElementViewModel.IsPicker)
                {
                    foreach (var valuePair in SelectedVisualElementViewModel.ValuePairs)
                    {
                        AddMatch(valuePair.Value);
                    }
                }
                else if (SelectedVisualElementViewModel.IsAutoComplete)
                {
                    foreach (var valuePair in SelectedVisualElementViewModel.ValuePairs)
                    {
                        AddMatch(valuePair.Value);
                    }
                }
                for (int i = 0; i < _matchValuePairs.Count; i++)
                {
                    // Match does not change inside this loop, so an empty Match always stops at
                    // index 0. Example: for a checkbox with no Match, index 0 is chosen and the
                    // index setter then writes "False" into Match and saves it.
                    if (string.IsNullOrEmpty(Match))
                    {
                        MatchValuePairIndex = i;
                        break;
                    }
                    else if (Match == _matchValuePairs[i].Value)
                    {
                        MatchValuePairIndex = i;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Each option is a ValuePair with only Value set, wrapped in an edit view model with a
        /// null first argument.
        /// </summary>
        void AddMatch(string value)
        {
            var valuePair = new ValuePair { Value = value };
            _matchValuePairs.Add(valuePair.CreateViewModelForEdit(null, AggregateService));
        }

        int _matchValuePairIndex;
        public int MatchValuePairIndex
        {
            get { return _matchValuePairIndex; }
            // Unlike the other index setters, this one also accepts an unchanged index, so Match
            // is rewritten every time. Match saves only when the value differs. Reading
            // MatchValuePairs here does not add entries again, because population is skipped once
            // entries exist.
            set
            {
                if (value > -1)
                {
                    _matchValuePairIndex = value;
                    RaisePropertyChanged(() => MatchValuePairIndex);
                    if (MatchValuePairs.Count > 0)
                    {
                        Match = MatchValuePairs[MatchValuePairIndex].Value;
                    }
                }
            }
        }

        public System.Linq.Expressions.Expression<Func<int>> MatchValuePairIndexExpression
        {
            get { return () => MatchValuePairIndex; }
        }

        /// <summary>
        /// Text box, date time and signature elements, and the case with no selected element, take
        /// typed Match text. The other kinds choose from MatchValuePairs.
        /// </summary>
        public bool IsFreeMatch
        {
            get { return SelectedVisualElementViewModel == null || SelectedVisualElementViewModel.IsTextBox || SelectedVisualElementViewModel.IsDateTime || SelectedVisualElementViewModel.IsSignature; }
        }
        #endregion
        #region Remove
        public ICommand PerformRemove
        {
            // CanExecuteRemove is always true, so the command is never disabled.
            get { return CreateCommand(ExecuteRemove, () => CanExecuteRemove); }
        }

        public bool CanExecuteRemove
        {
            get { return true; }
        }

        public void ExecuteRemove()
        {
            // Asks for confirmation first. The confirm callback removes the choice and the cancel
            // callback does nothing.
            SendAlertMessage(TermValue.RemoveAreYouSureTitle,
                             TermValue.RemoveAreYouSureMessage,
                     () => { ExecuteRemoveWithoutPrompt(); },
                     () => { });
        }

        public void ExecuteRemoveWithoutPrompt(bool performUpdate = true)
        {
            // The chain id is captured before removal so the task type this choice chained to can
            // be told to re-check CanExecuteExport afterwards. The parent step's Update runs after
            // the model removal.
            var origionalChainTaskTypeXmlId = ChainTaskTypeXmlId;
            ModelService.Remove(TaskTypeStepNavigationChoice);
            this.TaskTypeStepEditViewModel.Update();

            // If removed chain task other TaskType should change validation
            RaisePropertyChangedForChainedTaskType(origionalChainTaskTypeXmlId);
        }

        public string RemoveCommandText
        {
            get { return TermValue.RemoveCommandText; }
        }

        public string RemoveCommandImage
        {
            get { return Images.CommandImage.Remove; }
        }

        #endregion
        #region TaskTypeStepNavigationChoice Properties
        public override string Match
        {
            get { return TaskTypeStepNavigationChoice.Match; }
            // The base setter is empty. Here the value goes into the model, change is raised and
            // the model is saved, but only when the value differs. The other overridden properties
            // below follow the same pattern.
            set
            {
                if (TaskTypeStepNavigationChoice.Match != value)
                {
                    TaskTypeStepNavigationChoice.Match = value;
                    RaisePropertyChanged("Match");
                    ModelService.Update(TaskTypeStepNavigationChoice);
                }
            }
        }

        public override Guid StepXmlId
        {
            get
            {
                return TaskTypeStepNavigationChoice.StepXmlId;
            }
            set
            {
                if (TaskTypeStepNavigationChoice.StepXmlId != value)
                {
                    TaskTypeStepNavigationChoice.StepXmlId = value;
                    RaisePropertyChanged("StepXmlId");
                    ModelService.Update(TaskTypeStepNavigationChoice);
                }
            }
        }

        public override Guid ChainTaskTypeXmlId
        {
            get
            {
                return TaskTypeStepNavigationChoice.ChainTaskTypeXmlId;
            }
            set
            {
                if (TaskTypeStepNavigationChoice.ChainTaskTypeXmlId != value)
                {
                    TaskTypeStepNavigationChoice.ChainTaskTypeXmlId = value;
                    RaisePropertyChanged("ChainTaskTypeXmlId");
                    ModelService.Update(TaskTypeStepNavigationChoice);
                    // Only the newly chained task type is notified here.
                    RaisePropertyChangedForChainedTaskType(value);
                }
            }
        }
        /// <summary>
        /// After changing chaining TaskType we must ask the apropreate TaskType for check CanExecuteExport in UI
        /// </summary>
        private static void RaisePropertyChangedForChainedTaskType(Guid value)
        {
            // If changed chain task other TaskType should change validation
            var taskType = ViewModelLocator.Current.SmartFormsViewModel.MainTaskTypes.FirstOrDefault(tt => tt.XmlId == value);
            // If no main task type has this id, for example Guid.Empty, nothing is raised.
            taskType?.RaisePropertyChanged(() => taskType.CanExecuteExport);
        }

        public override string SourceVisualElementXmlId
        {
            get
            {
                return TaskTypeStepNavigationChoice.SourceVisualElementXmlId;
            }
            set
            {
                if (TaskTypeStepNavigationChoice.SourceVisualElementXmlId != value)
                {
                    TaskTypeStepNavigationChoice.SourceVisualElementXmlId = value;
                    RaisePropertyChanged("SourceVisualElementXmlId");
                    ModelService.Update(TaskTypeStepNavigationChoice);
                }
            }
        }
        #region VisualElement Properties
        List<VisualElementViewModel> _visualElements;
        public List<VisualElementViewModel> VisualElements
        {
            // Built once. Index 0 is a placeholder titled "N/A" built from a new VisualElement,
            // followed by the step's VisualElementsForEdit. Example: if the stored source id
            // equals the third edit element, the index becomes 3, because the placeholder takes
            // index 0. If no id matches, the index keeps its current value, which is 0 for a new
            // instance.
            get
            {
                if (_visualElements == null)
                {
                    // Adding empty VisualElement at first
                    _visualElements = new List<VisualElementViewModel> { new VisualElementViewModel(new VisualElement { Title = "N/A" }, new Model.VisualElementBase(), AggregateService, TaskTypeStepEditViewModel) };

                    // Adding other VisualElements in TaskType
                    _visualElements.AddRange(TaskTypeStepEditViewModel.VisualElementsForEdit);

                    for (int i = 0; i < _visualElements.Count; i++)
                    {
                        if (_visualElements[i].XmlId.ToString() == SourceVisualElementXmlId)
                        {
                            // This goes through the setter. Because the stored id already equals
                            // this element's id, Match and the match list are kept, unless the
                            // element's XmlId is empty.
                            VisualElementIndex = i;
                            break;
                        }
                    }
                }
                return _visualElements;
            }
        }

        #endregion
        #region StepValuePairs
        List<ValuePairViewModel> _stepValuePairs;
        public List<ValuePairViewModel> StepValuePairs
        {
            // The list is rebuilt on the next read after it is set to null, which the chain task
            // type index setter does.
            get
            {
                if (_stepValuePairs == null) { _stepValuePairs = new List<ValuePairViewModel>(); }
                PopulateStepValues();

                return _stepValuePairs;
            }
            set
            {
                if (_stepValuePairs != value)
                {
                    _stepValuePairs = value;
                    RaisePropertyChanged("StepValuePairs");
                }
            }
        }


        /// <summary>
        /// Runs only while the list is empty. It lists the steps of the owning task type, or of the
        /// task type found in ModelService.TaskTypes when a chain id is set; if the chain id is not
        /// found, the list stays empty. The cancel step is left out. Each key is the step's XmlId
        /// as a string and each value is its trimmed title.
        /// </summary>
        void PopulateStepValues()
        {
            if (_stepValuePairs.Count == 0)
            {
                var taskType = this.TaskTypeStepEditViewModel.TaskTypeEditViewModel.TaskType;
                if (ChainTaskTypeXmlId != Guid.Empty)
                {
                    taskType = ModelService.TaskTypes.FirstOrDefault(tt => tt.XmlId == ChainTaskTypeXmlId);
                }
                if (taskType != null)
                {
                    var valuePairs = new List<ValuePair>();
                    foreach (var step in taskType.Steps)
                    {
                        if (step.XmlId != taskType.CancelStepXmlId)
                        {
                            //To add prefix for dupplicate titles
                            var stepTitle = step.Title.Trim();
                            // Counts earlier entries that Model.Extensions.DuplicateValueFound
                            // reports against this title. For example, one reported entry turns
                            // "Inspect" into "Inspect (2)".
                            int dupplicateValues = valuePairs.Count(vp => Model.Extensions.DuplicateValueFound(vp, stepTitle));
                            if (dupplicateValues > 0)
                            {
                                stepTitle = $"{stepTitle} ({dupplicateValues + 1})";
                            }
                            var valuePair = new ValuePair { Key = step.XmlId.ToString(), Value = stepTitle };
                            valuePairs.Add(valuePair);
                        }
                    }
                    _stepValuePairs.AddRange(valuePairs.Select(vp => vp.CreateViewModel(null, AggregateService)));

                    var hasIndex = false;
                    for (int i = 0; i < _stepValuePairs.Count; i++)
                    {
                        if (Guid.TryParse(_stepValuePairs[i].Key, out var xmlId) && xmlId == StepXmlId)
                        {
                            // Setting the field to -1 first gets past the setter's unchanged-value
                            // check, so the setter always runs and writes StepXmlId.
                            _stepValuePairIndex = -1;
                            StepValuePairIndex = i;
                            hasIndex = true;
                            break;
                        }
                    }
                    // If the current StepXmlId is not among the listed steps, for example after
                    // switching chain task type, the first step is selected and its id becomes
                    // StepXmlId.
                    if (!hasIndex && _stepValuePairs.Count > 0)
                    {
                        _stepValuePairIndex = -1;
                        StepValuePairIndex = 0;
                    }
                }
            }
        }

        int _stepValuePairIndex;
        public int StepValuePairIndex
        {
            get { return _stepValuePairIndex; }
            set
            {
                // Writes the step id parsed from the selected key. Reading StepValuePairs here
                // does not rebuild it, because population is skipped while entries exist.
                if (value > -1 && _stepValuePairIndex != value)
                {
                    _stepValuePairIndex = value;
                    RaisePropertyChanged(() => StepValuePairIndex);

                    if (StepValuePairs.Count > 0 && Guid.TryParse(StepValuePairs[StepValuePairIndex].Key, out var xmlId))
                    {
                        StepXmlId = xmlId;
                    }
                }
            }
        }
        /// <summary>
        /// Returns a lambda over StepValuePairIndex instead of its value.
        /// </summary>
        public System.Linq.Expressions.Expression<Func<int>> StepValuePairIndexExpression
        {
            get { return () => StepValuePairIndex; }
        }
        #endregion
        #region Visibility
        public bool ShowMatchValuePairs
        {
            // With no selected element, neither the match list nor the Match text is shown.
            get { return SelectedVisualElementViewModel != null && !IsFreeMatch; }
        }

        public bool ShowMatch
        {
            get { return SelectedVisualElementViewModel != null && IsFreeMatch; }
        }

        /// <summary>
        /// The column is 1 with no selected element and 2 otherwise. SeperatorColumnSpan is the
        /// reverse (2 and 1). Both are raised by the VisualElementIndex setter.
        /// </summary>
        public int SeperatorColumn
        {
            get
            {
                if (SelectedVisualElementViewModel == null)
                {
                    return 1;
                }
                return 2;
            }
        }

        public int SeperatorColumnSpan
        {
            get
            {
                if (SelectedVisualElementViewModel == null)
                {
                    return 2;
                }
                return 1;
            }
        }
        #endregion
        #region ChainTaskType
        List<ValuePairViewModel> _chainTaskTypeValuePairs;
        public List<ValuePairViewModel> ChainTaskTypeValuePairs
        {
            get
            {
                // Like StepValuePairs, the list is filled only while it is empty and is rebuilt
                // after being set to null.
                if (_chainTaskTypeValuePairs == null) { _chainTaskTypeValuePairs = new List<ValuePairViewModel>(); }
                PopulateChainTaskTypeValues();

                return _chainTaskTypeValuePairs;
            }
            set
            {
                if (_chainTaskTypeValuePairs != value)
                {
                    _chainTaskTypeValuePairs = value;
                    RaisePropertyChanged("ChainTaskTypeValuePairs");
                }
            }
        }


        /// <summary>
        /// The owning task type always comes first, followed by every visible task type except the
        /// owning one. The index is then set to the entry whose key equals ChainTaskTypeXmlId.
        /// There is no reset to -1 here, so when the match is at the current index (0 on a new
        /// instance), the setter does not run.
        /// </summary>
        void PopulateChainTaskTypeValues()
        {
            if (_chainTaskTypeValuePairs.Count == 0)
            {
                var valuePairs = new List<ValuePair>
                {
                    new ValuePair {Key = this.TaskTypeStepViewModel.TaskTypeViewModel.XmlId.ToString(), Value = this.TaskTypeStepViewModel.TaskTypeViewModel.Title}
                };


                foreach (var taskType in ModelService.VisibleTaskTypes)
                {
                    if (taskType.XmlId != this.TaskTypeStepViewModel.TaskTypeViewModel.XmlId)
                    {
                        var valuePair = new ValuePair { Key = taskType.XmlId.ToString(), Value = taskType.Title };
                        valuePairs.Add(valuePair);
                    }
                }
                _chainTaskTypeValuePairs.AddRange(valuePairs.Select(vp => vp.CreateViewModel(null, AggregateService)));

                for (int i = 0; i < _chainTaskTypeValuePairs.Count; i++)
                {
                    if (Guid.TryParse(_chainTaskTypeValuePairs[i].Key, out var xmlId) && xmlId == ChainTaskTypeXmlId)
                    {
                        ChainTaskTypeValuePairIndex = i;
                        break;
                    }
                }
            }
        }

        int _chainTaskTypeValuePairIndex;
        public int ChainTaskTypeValuePairIndex
        {
            get { return _chainTaskTypeValuePairIndex; }
            set
            {
                if (value > -1 && _chainTaskTypeValuePairIndex != value)
                {
                    _chainTaskTypeValuePairIndex = value;
                    RaisePropertyChanged(() => ChainTaskTypeValuePairIndex);

                    // A new chain task type also sets StepValuePairs to null. The next read
                    // rebuilds the step list from the new task type, and that rebuild reselects
                    // and saves StepXmlId, falling back to its first step.
                    if (ChainTaskTypeValuePairs.Count > 0 && Guid.TryParse(ChainTaskTypeValuePairs[ChainTaskTypeValuePairIndex].Key, out var xmlId))
                    {
                        ChainTaskTypeXmlId = xmlId;
                        RaisePropertyChanged(() => SelectedChainTaskType);
                        RaisePropertyChanged(() => ShowChainTaskTypeValuePairs);
                        StepValuePairs = null;
                    }
                }
            }
        }
        /// <summary>
        /// Returns a lambda over ChainTaskTypeValuePairIndex instead of its value.
        /// </summary>
        public System.Linq.Expressions.Expression<Func<int>> ChainTaskTypeValuePairIndexExpression
        {
            get { return () => ChainTaskTypeValuePairIndex; }
        }

        public ValuePairViewModel SelectedChainTaskType
        {
            // Reads through ChainTaskTypeValuePairs, which fills the list if it is still empty.
            get { return ChainTaskTypeValuePairs[ChainTaskTypeValuePairIndex]; }
        }

        public bool ShowChainTaskTypeValuePairs
        {
            // The list always holds the owning task type, so it is shown only when at least one
            // other visible task type exists.
            get { return ChainTaskTypeValuePairs.Count > 1; }
        }
        #endregion
        #endregion
    }
}
