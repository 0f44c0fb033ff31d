/*
 * Edit-mode view model for one step of a task type, held by the TaskTypeEditViewModel that owns
 * all the steps. Its property setters write straight into the TaskTypeStep model and save each
 * change through ModelService.Update. Its commands remove the step, add navigation choices, expand
 * the navigation list and open the parent editor on a tapped step. After structural changes it
 * reloads the step from ModelService and sets Navigation or VisualElements to null so they are
 * rebuilt. It then raises the dependent properties on itself and the parent and has the parent
 * refresh. The parent's TaskTypeStepTitles list is shared by all steps to number duplicate titles.
 */
using Mango.Domain.Xml;
using static Quavilix.Sorbet.ViewModel.Images;
using Quavilix.Sorbet.Model;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;

namespace Quavilix.Sorbet.ViewModel
{
    public class TaskTypeStepEditViewModel : TaskTypeStepViewModel,
        Interfaces.IEditable,
        Interfaces.Commanders.IRemoveCommander,
        Interfaces.Commanders.IAddWithTypeCommander,
        Interfaces.Commanders.IAddCommander,
        Interfaces.Commanders.IExpandCommander,
        Interfaces.Commanders.IItemTappedCommander
    {
        /// <summary>
        /// The parent is also given to the base constructor; keeping it here gives the edit
        /// commands its step list, start step and title list.
        /// </summary>
        public TaskTypeStepEditViewModel(TaskTypeStep taskTypeStep, Service.Interfaces.IAggregateService aggregateService, TaskTypeEditViewModel taskTypeEditViewModel)
            : base(taskTypeStep, aggregateService, taskTypeEditViewModel)
        {
            TaskTypeEditViewModel = taskTypeEditViewModel;
        }
        public TaskTypeEditViewModel TaskTypeEditViewModel { get; }

        public override string Title
        {
            get
            {
                return TaskTypeStep.Title;
            }
            // Setting Title also sets Name, so one edit raises two notifications and saves the
            // same step twice through ModelService.Update.
            set
            {
                if (TaskTypeStep.Title != value)
                {
                    TaskTypeStep.Title = value;
                    Name = value;
                    RaisePropertyChanged(nameof(Title));
                    ModelService.Update(TaskTypeStep);
                }
            }
        }

        /// <summary>
        /// Read-only in effect: the setter ignores values, and each read records a title in the
        /// parent's shared list as a side effect.
        /// </summary>
        public override string TitleForEditNavigation
        {
            get
            {
                return GetStepTitleForEdit(TaskTypeStep.Title);
            }
            set
            {
            }
        }

        /// <summary>
        /// Numbers repeated titles using the parent's shared list. The trimmed title is checked
        /// against every recorded entry with DuplicateValueFound, and when n entries count the
        /// result gets " (n + 1)" appended. Example: one counted entry turns "Inspect " into
        /// "Inspect (2)". The result is then recorded so later steps count it too, which is why
        /// removal and ResetAfterNavigationSet replace the list with an empty one. With a null
        /// list, the title comes back untrimmed and nothing is recorded.
        /// </summary>
        private string GetStepTitleForEdit(string stepTitle)
        {
            if (TaskTypeEditViewModel.TaskTypeStepTitles != null)
            {
                stepTitle = stepTitle.Trim();
                var count = TaskTypeEditViewModel.TaskTypeStepTitles.Count(s => s.DuplicateValueFound(stepTitle));
                if (count > 0)
                {
                    stepTitle = $"{stepTitle} ({count + 1})";
                }

                TaskTypeEditViewModel.TaskTypeStepTitles.Add(stepTitle);
            }

            return stepTitle;
        }

        public override string Description
        {
            get
            {
                return TaskTypeStep.Description;
            }
            set
            {
                if (TaskTypeStep.Description != value)
                {
                    TaskTypeStep.Description = value;
                    RaisePropertyChanged(nameof(Description));
                    ModelService.Update(TaskTypeStep);
                }
            }
        }

        public override string Name
        {
            get
            {
                return TaskTypeStep.Name;
            }
            set
            {
                if (TaskTypeStep.Name != value)
                {
                    TaskTypeStep.Name = value;
                    RaisePropertyChanged(nameof(Name));
                    ModelService.Update(TaskTypeStep);
                }
            }
        }

        /// <summary>
        /// Each of these Can flags stores its value and raises a change notification only when the
        /// value actually changes.
        /// </summary>
        private bool _canEdit;
        public bool CanEdit
        {
            get
            {
                return _canEdit;
            }
            set
            {
                if (value != _canEdit)
                {
                    _canEdit = value;
                    RaisePropertyChanged(nameof(CanEdit));
                }
            }
        }

        private bool _canBind;
        public bool CanBind
        {
            get
            {
                return _canBind;
            }
            set
            {
                if (value != _canBind)
                {
                    _canBind = value;
                    RaisePropertyChanged(nameof(CanBind));
                }
            }
        }
        private bool _canChain;
        public bool CanChain
        {
            get
            {
                return _canChain;
            }
            set
            {
                if (value != _canChain)
                {
                    _canChain = value;
                    RaisePropertyChanged(nameof(CanChain));
                }
            }
        }
        private bool _canReorder;
        public bool CanReorder
        {
            get
            {
                return _canReorder;
            }
            set
            {
                if (value != _canReorder)
                {
                    _canReorder = value;
                    RaisePropertyChanged(nameof(CanReorder));
                }
            }
        }
        private bool _canSwitch;
        public bool CanSwitch
        {
            get
            {
                return _canSwitch;
            }
            set
            {
                if (value != _canSwitch)
                {
                    _canSwitch = value;
                    RaisePropertyChanged(nameof(CanSwitch));
                }
            }
        }
        private bool _canClone;
        public bool CanClone
        {
            get
            {
                return _canClone;
            }
            set
            {
                if (value != _canClone)
                {
                    _canClone = value;
                    RaisePropertyChanged(nameof(CanClone));
                }
            }
        }

        #region Command Methods

        #region Remove

        public ICommand PerformRemove => CreateCommand(ExecuteRemove, () => CanExecuteRemove);

        /// <summary>
        /// The task type's start step can never be removed, so the remove command is disabled for
        /// it.
        /// </summary>
        public bool CanExecuteRemove => XmlId != TaskTypeEditViewModel.StartStepXmlId;

        /// <summary>
        /// Asks for confirmation first: confirming runs ExecuteRemoveWithoutPrompt, and cancelling
        /// does nothing.
        /// </summary>
        public void ExecuteRemove() => SendAlertMessage(Service.TermValue.RemoveAreYouSureTitle, Service.TermValue.RemoveAreYouSureMessage, () => ExecuteRemoveWithoutPrompt(), () => { });

        /// <summary>
        /// Navigation choices belonging to this step are removed before the step itself. The
        /// parent's title list is then replaced with an empty one so duplicate numbering starts
        /// over, and the parent refreshes its steps.
        /// </summary>
        public void ExecuteRemoveWithoutPrompt(bool performUpdate = true)
        {
            foreach (var navigationChoice in ModelService.GetNavigationChoices(TaskTypeStep.XmlId))
            {
                ModelService.Remove(navigationChoice);
            }

            ModelService.Remove(TaskTypeStep);

            TaskTypeEditViewModel.TaskTypeStepTitles = new List<string>();
            TaskTypeEditViewModel.Update();
        }

        public string RemoveCommandText => Service.TermValue.RemoveCommandText;

        public string RemoveCommandImage => CommandImage.Remove;

        #endregion Remove

        /// <summary>
        /// This override makes navigation choices come out as edit view models. NavigationForEdit
        /// casts each item of Navigation to TaskTypeStepNavigationChoiceEditViewModel, and Cast
        /// throws while enumerating any item of another type.
        /// </summary>
        protected override TaskTypeStepNavigationChoiceViewModel CreateTaskTypeStepNavigationChoiceViewModel(TaskTypeStepNavigationChoice taskTypeStepNavigationChoice)
            => taskTypeStepNavigationChoice.CreateViewModelForEdit(this, AggregateService);

        public IEnumerable<TaskTypeStepNavigationChoiceEditViewModel> NavigationForEdit => Navigation.Cast<TaskTypeStepNavigationChoiceEditViewModel>();

        /// <summary>
        /// If the element's base definition is not found, ModelService.VisualElementBases is set to
        /// null and the lookup is tried once more. The second result is used as it is. The six
        /// change events are then wired to the matching ProcessVisualElementBind handlers, and each
        /// one captures this element view model so its handler knows which element changed.
        /// </summary>
        protected override VisualElementViewModel CreateVisualElementViewModel(VisualElement visualElement)
        {
            var visualElementBase = ModelService.GetVisualElementBase(visualElement.XmlId);
            if (visualElementBase == null)
            {
                ModelService.VisualElementBases = null;
                visualElementBase = ModelService.GetVisualElementBase(visualElement.XmlId);
            }

            var visualElementViewModel = new VisualElementEditViewModel(visualElement, visualElementBase, AggregateService, this);
            visualElementViewModel.BooleanValueChanged += () => ProcessVisualElementBindForBooleanValue(visualElementViewModel);
            visualElementViewModel.ValuePairChanged += () => ProcessVisualElementBindForValuePair(visualElementViewModel);
            visualElementViewModel.SelectedValuePairChanged += () => ProcessVisualElementBindForSelectedValuePair(visualElementViewModel);
            visualElementViewModel.SelectedValuePairs.CollectionChanged += (sender, args) => ProcessVisualElementBindForSelectedValuePairs(visualElementViewModel);
            visualElementViewModel.StringValueChanged += () => ProcessVisualElementBindForStringValue(visualElementViewModel);
            visualElementViewModel.CheckBoxValueChanged += () => ProcessVisualElementBindForCheckBoxValue(visualElementViewModel);

            return visualElementViewModel;
        }

        /// <summary>
        /// Height of the navigation list at 40 per row. Collapsed it is one row; expanded it is one
        /// row per choice, with a minimum of one. Example: three choices expanded give 120, and
        /// none give 40.
        /// </summary>
        public int NavigationHeightRequest
        {
            get
            {
                if (!IsExpanded)
                {
                    return 40;
                }
                return Math.Max(40, Math.Max(1, Navigation.Count) * 40);
            }
        }

        #region Add

        /// <summary>
        /// The command parameter is the AdditionType, and only NavigationChoice has an effect.
        /// </summary>
        public ICommand PerformAdd => this.CreateCommand<AdditionType>(ExecuteAdd, additionType => CanExecuteAdd);

        public bool CanExecuteAdd => true;

        public void ExecuteAdd()
        {

        }

        public void ExecuteAdd(AdditionType additionType)
        {
            if (additionType == AdditionType.NavigationChoice)
            {
                AddNavigationChoice();
            }
        }

        public string AddCommandText => Service.TermValue.AddCommandText;

        public string AddCommandImage => CommandImage.Add;

        /// <summary>
        /// The new choice targets the first other step of this task type. When this is the only
        /// step, it chains instead to the first step of the first visible task type other than the
        /// current one. Only that one task type is checked, so if it has no steps the choice stays
        /// null when it reaches Process.
        /// </summary>
        public void AddNavigationChoice()
        {
            try
            {
                TaskTypeStepNavigationChoice taskTypeStepNavigationChoice = null;

                var taskTypeStep = TaskTypeEditViewModel.TaskTypeStepsForEdit.FirstOrDefault(x => x.XmlId != XmlId);
                if (taskTypeStep != null)
                {
                    taskTypeStepNavigationChoice = new TaskTypeStepNavigationChoice { TaskTypeStepXmlId = XmlId, StepXmlId = taskTypeStep.XmlId };
                }
                else
                {
                    var taskType = ModelService.VisibleTaskTypes.FirstOrDefault(tt => tt.XmlId != TaskTypeEditViewModel.XmlId);
                    if (taskType != null && taskType.Steps.Count > 0)
                    {
                        taskTypeStepNavigationChoice = new TaskTypeStepNavigationChoice { TaskTypeStepXmlId = XmlId, ChainTaskTypeXmlId = taskType.XmlId, StepXmlId = taskType.Steps[0].XmlId };
                    }
                }

                ModelService.Process(taskTypeStepNavigationChoice);

                // After saving, the step is reloaded and Navigation is set to null so the list is
                // rebuilt with the new choice. Both this step's and the parent's layout properties
                // are notified, and the step is expanded to show the rows.
                TaskTypeStep = ModelService.GetTaskTypeStep(XmlId);
                Navigation = null;
                RaisePropertyChanged(() => NavigationHeightRequest);
                RaisePropertyChanged(() => NavigationForEdit);
                RaisePropertyChanged(() => CanExecuteExpand);
                TaskTypeEditViewModel.RaisePropertyChanged(() => TaskTypeEditViewModel.TaskTypeStepsHeightRequest);
                TaskTypeEditViewModel.RaisePropertyChanged(() => TaskTypeEditViewModel.TaskTypeStepsForEdit);
                IsExpanded = true;
            }
            catch (Exception ex)
            {
                // Any failure is passed to Tag and swallowed, and whatever was already saved is
                // kept.
                ex.Tag(nameof(AddNavigationChoice));
            }
        }

        #endregion Add

        /// <summary>
        /// The steps run in order. The expanded state is captured first, then the step is reloaded
        /// and its Navigation and VisualElements are cleared for rebuilding, and then the parent
        /// refreshes. Finally the step with this XmlId in the parent's current list is expanded,
        /// which restores the state even if the parent now holds a different view model for the
        /// step. When collapsed, Guid.Empty is the id looked up. The maximum score is recalculated
        /// last, from the rebuilt elements.
        /// </summary>
        public override void Update()
        {
            var expandedXmlId = IsExpanded ? XmlId : Guid.Empty;

            TaskTypeStep = ModelService.GetTaskTypeStep(TaskTypeStep.XmlId);
            Navigation = null;
            VisualElements = null;

            RaisePropertyChanged(() => NavigationForEdit);
            RaisePropertyChanged(() => NavigationHeightRequest);
            RaisePropertyChanged(() => VisualElementsForEdit);

            TaskTypeEditViewModel.RaisePropertyChanged(() => TaskTypeEditViewModel.TaskTypeStepsHeightRequest);
            TaskTypeEditViewModel.RaisePropertyChanged(() => TaskTypeEditViewModel.TaskTypeStepsForEdit);

            TaskTypeEditViewModel.Update();

            var taskTypeStep = TaskTypeEditViewModel.TaskTypeStepsForEdit.FirstOrDefault(step => step.XmlId == expandedXmlId);
            if (taskTypeStep != null)
                taskTypeStep.IsExpanded = true;

            AssignMaxScore();
        }

        #region Expand

        public ICommand PerformExpand => CreateCommand(ExecuteExpand, () => CanExecuteExpand);

        /// <summary>
        /// Expanding is offered only with at least two navigation choices, since one row already
        /// fits the collapsed height of 40.
        /// </summary>
        public bool CanExecuteExpand => Navigation.Count > 1;

        public void ExecuteExpand() => IsExpanded = !IsExpanded;

        public string ExpandCommandText => IsExpanded ? Service.TermValue.CollapseCommandText : Service.TermValue.ExpandCommandText;

        public string ExpandCommandImage => IsExpanded ? CommandImage.Collapse : CommandImage.Expand;

        private bool _isExpanded;
        /// <summary>
        /// A change also notifies the command text and image, this step's navigation height and the
        /// parent's total step height, so the layout resizes.
        /// </summary>
        public bool IsExpanded
        {
            get { return _isExpanded; }
            set
            {
                if (_isExpanded != value)
                {
                    _isExpanded = value;
                    RaisePropertyChanged(nameof(IsExpanded));
                    RaisePropertyChanged(() => ExpandCommandImage);
                    RaisePropertyChanged(() => ExpandCommandText);
                    RaisePropertyChanged(() => NavigationHeightRequest);
                    TaskTypeEditViewModel.RaisePropertyChanged(() => TaskTypeEditViewModel.TaskTypeStepsHeightRequest);
                }
            }
        }

        /// <summary>
        /// When the Navigation value being set is null, the parent's title list is emptied so
        /// duplicate numbering is recomputed as rows are rebuilt.
        /// </summary>
        protected override void ResetAfterNavigationSet(ObservableCollection<TaskTypeStepNavigationChoiceViewModel> value)
        {
            if (value == null)
            {
                TaskTypeEditViewModel.TaskTypeStepTitles = new List<string>();
            }
        }

        #endregion Expand

        #region ItemTapped

        public ICommand PerformItemTapped => this.CreateCommand<object>(ExecuteItemTapped, item => CanExecuteItemTapped);

        public bool CanExecuteItemTapped => true;

        public bool UpdateRequired { get; internal set; }

        /// <summary>
        /// Only taps on a step edit view model do anything. Navigation to the task type editor is
        /// requested with that step's parent, and the parent's CurrentTaskTypeStep is then set to
        /// the tapped step. Other items are ignored.
        /// </summary>
        public void ExecuteItemTapped(object item)
        {
            var taskTypeStepEditViewModel = item as TaskTypeStepEditViewModel;
            if (taskTypeStepEditViewModel != null)
            {
                SendNavigationMessage(NavigationMessageType.TaskType, taskTypeStepEditViewModel.TaskTypeEditViewModel);
                taskTypeStepEditViewModel.TaskTypeEditViewModel.CurrentTaskTypeStep = taskTypeStepEditViewModel;
            }
        }
        #endregion ItemTapped
        #endregion Command Methods

        private List<string> _visualElementTexts;
        /// <summary>
        /// The getter never returns null: a missing list, including one set to null, is replaced
        /// with a new empty one on read.
        /// </summary>
        public List<string> VisualElementTexts
        {
            get
            {
                return _visualElementTexts ?? (_visualElementTexts = new List<string>());
            }
            set
            {
                _visualElementTexts = value;
            }
        }

        /// <summary>
        /// This and the other boolean step settings below follow the same pattern as Title. Each
        /// changes the model, notifies, and then saves through ModelService.Update, and does
        /// nothing when the value is unchanged.
        /// </summary>
        public override bool VisualElementGroup
        {
            get
            {
                return TaskTypeStep.VisualElementGroup;
            }
            set
            {
                if (TaskTypeStep.VisualElementGroup != value)
                {
                    TaskTypeStep.VisualElementGroup = value;
                    RaisePropertyChanged(nameof(VisualElementGroup));
                    ModelService.Update(TaskTypeStep);
                }
            }
        }

        public override string TextOn => string.Empty;

        public override string TextOff => string.Empty;

        /// <summary>
        /// Sets the default of the first QUALITY.AUDIT.MAX.SCORE element to the sum of each
        /// QUALITY.AUDIT.SCORE element's highest integer. Candidates are the element's value pairs
        /// passed through ConvertValue. For a pass/fail or pass/fail/not-applicable check box
        /// without pairs, the candidate is the converted "True". Non-integer values are skipped,
        /// and an element with no integer adds nothing. Example: values 0, 5, 10 and 1, 3 give 10 +
        /// 3, stored as "13". Without score elements the default is "0", and without a max element
        /// nothing changes.
        /// </summary>
        public void AssignMaxScore()
        {
            var visualElementEditViewModel = VisualElementsForEdit.FirstOrDefault(vm => vm.LookupKey == "QUALITY.AUDIT.MAX.SCORE");
            if (visualElementEditViewModel != null)
            {
                var visualElementEditViewModels = VisualElementsForEdit.Where(vm => vm.LookupKey == "QUALITY.AUDIT.SCORE");

                var defaultValue = 0;

                foreach (var vm in visualElementEditViewModels)
                {
                    var ints = new List<int>();

                    if (vm.ValuePairsForEdit.Count() > 0)
                    {
                        foreach (var valuePairEditViewModel in vm.ValuePairsForEdit)
                        {
                            int intValue;
                            if (int.TryParse(vm.ConvertValue(valuePairEditViewModel.Value), out intValue))
                            {
                                ints.Add(intValue);
                            }
                        }
                    }
                    else
                    {
                        if (vm.IsPassFailCheckBox || vm.IsPassFailNotApplicableCheckBox)
                        {
                            int intValue;
                            if (int.TryParse(vm.ConvertValue(bool.TrueString), out intValue))
                            {
                                ints.Add(intValue);
                            }
                        }
                    }

                    if (ints.Count > 0)
                    {
                        defaultValue += ints.Max(x => x);
                    }
                }

                visualElementEditViewModel.DefaultValue = defaultValue.ToString();
            }
        }

        private bool _editInProgress = false;
        public bool EditInProgress
        {
            get
            {
                return _editInProgress;
            }
            set
            {
                if (_editInProgress != value)
                {
                    _editInProgress = value;
                    RaisePropertyChanged(nameof(EditInProgress));
                }
            }
        }

        public override bool Cloneable
        {
            get
            {
                return TaskTypeStep.Cloneable;
            }
            set
            {
                if (TaskTypeStep.Cloneable != value)
                {
                    TaskTypeStep.Cloneable = value;
                    RaisePropertyChanged(nameof(Cloneable));
                    ModelService.Update(TaskTypeStep);
                }
            }
        }

        public override bool Removable
        {
            get
            {
                return TaskTypeStep.Removable;
            }
            set
            {
                if (TaskTypeStep.Removable != value)
                {
                    TaskTypeStep.Removable = value;
                    RaisePropertyChanged(nameof(Removable));
                    ModelService.Update(TaskTypeStep);
                }
            }
        }

        public override bool ShowInReports
        {
            get
            {
                return TaskTypeStep.ShowInReports;
            }
            set
            {
                if (TaskTypeStep.ShowInReports != value)
                {
                    TaskTypeStep.ShowInReports = value;
                    RaisePropertyChanged(nameof(ShowInReports));
                    ModelService.Update(TaskTypeStep);
                }
            }
        }
    }

}
