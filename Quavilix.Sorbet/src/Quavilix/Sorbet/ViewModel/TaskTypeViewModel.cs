/*
 * Runs a user through a task made of ordered steps. It wraps a TaskType, builds step view models
 * on first use and tracks the current step. It moves forward or back by matching each step's
 * navigation choices against the values of its visible visual elements. Each forward move pushes
 * the current step onto NavigationStack and registers any elements that chain forward in a pair of
 * dictionaries, so chained elements on later steps can copy those values; going back pops the
 * stack and removes the popped step's registrations. A step with no usable choice finishes the
 * task, while a choice that points at another TaskType swaps TaskType in place and continues
 * there. Finish, Pause and Quit each raise different tasking responses and then leave through
 * ExecuteBack.
 */
using GalaSoft.MvvmLight.Command;
using Mango.Domain.Xml;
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
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using System.Threading.Tasks;
using Task = System.Threading.Tasks.Task;
using static Quavilix.Sorbet.ViewModel.Images;

namespace Quavilix.Sorbet.ViewModel
{
	#region TaskTypeViewModel
	/// <summary>
	/// Serves as the binding context for the task view through many commander and handler
	/// interfaces. Each Perform* property returns the result of CreateCommand on every get, with
	/// the matching CanExecute* member as its predicate.
	/// </summary>
	public class TaskTypeViewModel : ExtendedViewModelBase,
		IItemTappedCommander,
		INextCommander,
		IPreviousCommander,
		IQuitCommander,
		IBackHandler,
		IResettable,
		IFirstCommander,
		ISecondCommander,
		IThirdCommander,
		IViewTitleProvider,
		INfcResultHandler,
		IDeviceInfoCommander,
		IXmlIdProvider,
		ICloneCommander,
		IReviewTaskTypeCommander,
		IPauseCommander
	{
		#region Fields

		/// <summary>
		/// Passed to IsBusyWrapper while a tap is handled, and also cast to SmartFormsViewModel in
		/// the constructor.
		/// </summary>
		private readonly IBusyHandler _busyHandler;
		/// <summary>
		/// Created on the first read of TaskTypeSteps and filled once from TaskType.Steps; setting
		/// TaskTypeSteps to null makes the next read rebuild it from whatever TaskType is current
		/// then.
		/// </summary>
		private ObservableCollection<TaskTypeStepViewModel> _taskTypeSteps;
		/// <summary>
		/// Null means the task has not started; ExecuteNext then moves to FirstTaskTypeStep instead
		/// of validating and navigating.
		/// </summary>
		private TaskTypeStepViewModel _currentTaskTypeStep;
		/// <summary>
		/// Holds the steps the user has left, with the most recent on top. Its Count drives
		/// CanExecutePrevious, PreviousOpacity and NavigationOverview. Reset replaces it with a new
		/// stack rather than clearing it.
		/// </summary>
		public Stack<TaskTypeStepViewModel> NavigationStack;
		/// <summary>
		/// Null when the busy handler is not a SmartFormsViewModel; the upload threshold check and
		/// the EventMode choice of back target are then skipped.
		/// </summary>
		public readonly SmartFormsViewModel SmartFormsViewModel;

		#endregion

		/// <summary>
		/// Maps a ChainForwardXmlId to the element on an already passed step that publishes it;
		/// PopulateChainValues reads it using a later element's ChainXmlId.
		/// </summary>
		public Dictionary<Guid, VisualElementViewModel> ChainVisualElementLookup { get; set; }

		/// <summary>
		/// Kept in step with ChainVisualElementLookup so a registration can be found and removed by
		/// element, which AddToChainVisualElementLookup and ExecutePrevious need. Each element
		/// appears under at most one key.
		/// </summary>
		public Dictionary<VisualElementViewModel, Guid> ChainVisualElementReverseLookup { get; set; }

		#region Constructors

		/// <summary>
		/// No step view models are built here; TaskTypeSteps builds them from TaskType on first
		/// access.
		/// </summary>
		public TaskTypeViewModel(TaskType taskType, IAggregateService aggregateService, IBusyHandler busyHandler)
			: base(aggregateService)
		{
			TaskType = taskType;
			_busyHandler = busyHandler;
			// The as cast yields null for any other busy handler type.
			SmartFormsViewModel = _busyHandler as SmartFormsViewModel;
			NavigationStack = new Stack<TaskTypeStepViewModel>();
			ChainVisualElementLookup = new Dictionary<Guid, VisualElementViewModel>();
			ChainVisualElementReverseLookup = new Dictionary<VisualElementViewModel, Guid>();
		}

		#endregion

		#region ITaskTypeViewModel

		public TaskType TaskType { get; set; }
		public Action FinishAction { get; set; }

		public virtual string Name
		{
			get { return TaskType.Name; }
			set { throw new NotImplementedException(); }
		}

		public virtual string Title
		{
			get { return TaskType.Title; }
			set { throw new NotImplementedException(); }
		}

		public string Description { get { return TaskType.Description; } }

		public Guid StartStepXmlId { get { return TaskType.StartStepXmlId; } }

		public Guid CancelStepXmlId { get { return TaskType.CancelStepXmlId; } }

		/// <summary>
		/// Reading TaskTypeSteps here fills the step collection if it is still empty. Returns null
		/// when no step has StartStepXmlId, in which case the first ExecuteNext leaves
		/// CurrentTaskTypeStep null.
		/// </summary>
		public TaskTypeStepViewModel FirstTaskTypeStep
		{
			get { return TaskTypeSteps.FirstOrDefault(taskTypeStep => taskTypeStep.XmlId == StartStepXmlId); }
		}

		public TaskTypeStepViewModel CurrentTaskTypeStep
		{
			get { return _currentTaskTypeStep; }
			set
			{
				// Compares references, so assigning the same instance again skips all population
				// and notifications.
				if (_currentTaskTypeStep != value)
				{
					// ResetRequired fires only when moving between steps with different XmlIds or
					// from no step to a step. A loop copy of the same step (same XmlId, new
					// instance) or a move to null does not fire it.
					if (_currentTaskTypeStep != null && value != null)
					{
						if (_currentTaskTypeStep.XmlId != value.XmlId)
						{
							RaiseResetRequired();
						}
					}
					else if (_currentTaskTypeStep == null && value != null)
					{
						RaiseResetRequired();
					}
					// Assigned before the Populate calls because each of them reads
					// CurrentTaskTypeStep.
					_currentTaskTypeStep = value;

					if (value != null)
					{
						// When the step is set to null the locator keeps the last non-null step
						// id.
						ViewModelLocator.Current.StepXmlId = value.XmlId;
					}

					// Chain values are applied last, so a chained value overwrites a default
					// written just before it on the same element.
					PopulateFromDefaultValue();
					PopulateCustomButtons();
					PopulateChainValues();

					// The Previous button state is re-announced here because a step change usually
					// goes with a push or pop of NavigationStack.
					RaisePropertyChanged("CurrentTaskTypeStep");
					RaisePropertyChanged(() => PreviousOpacity);
					RaisePropertyChanged(() => PerformPrevious);
					RaisePropertyChanged(() => PerformClone);

					RaiseNavigationOverviewPropertyChanged();
				}
			}
		}

		public void RaiseNavigationOverviewPropertyChanged()
		{
			RaisePropertyChanged(() => NavigationOverview);
		}

		public bool CanExecuteItemTapped { get; set; } = true;

		/// <summary>
		/// Applies two independent defaults to each element of the current step. A text default
		/// fills StringValue only when it is empty and marks IsDefaultValue. A default value pair
		/// is selected only when nothing is selected yet. Values the user already entered survive a
		/// return to the step.
		/// </summary>
		protected void PopulateFromDefaultValue()
		{
			if (CurrentTaskTypeStep != null)
			{
				foreach (VisualElementViewModel visualElement in CurrentTaskTypeStep.VisualElements)
				{
					if (!string.IsNullOrEmpty(visualElement.DefaultValue) && string.IsNullOrEmpty(visualElement.StringValue))
					{
						visualElement.StringValue = visualElement.GetDefaultValue();
						visualElement.IsDefaultValue = true;
					}

					if (visualElement.DefaultValuePair != null)
					{
						if (visualElement.SelectedValuePair == null)
						{
							foreach (ValuePairViewModel valuePairViewModel in visualElement.ValuePairs)
							{
								// Both sides are upper-cased, so a default of "yes" matches a pair
								// whose Value is "YES"; the first match wins and the loop stops.
								if (visualElement.DefaultValuePair != null &&
									valuePairViewModel.Value.ToUpper() == visualElement.DefaultValuePair.Value.ToUpper())
								{
									// The pair is tapped as a user tap would do it and then
									// recorded as the element's selection.
									valuePairViewModel.ExecuteItemTapped(valuePairViewModel);
									visualElement.SelectedValuePair = valuePairViewModel;
									break;
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Fills elements that chain from earlier steps. Each element with a ChainXmlId looks up
		/// the element registered under that id. Only plain chains with no operation, prefix or
		/// suffix are copied. Same-kind elements get the typed values; a text box or label of
		/// another kind gets the source value's text form instead.
		/// </summary>
		private void PopulateChainValues()
		{
			if (CurrentTaskTypeStep != null)
			{
				foreach (VisualElementViewModel visualElement in CurrentTaskTypeStep.VisualElements)
				{
					if (visualElement.ChainXmlId != Guid.Empty)
					{
						VisualElementViewModel visualElementViewModel;
						// TryGetValue leaves the out variable null for an unknown id, so chains
						// whose source step has not been passed are skipped.
						ChainVisualElementLookup.TryGetValue(visualElement.ChainXmlId, out visualElementViewModel);
						if (visualElementViewModel != null)
						{
							// We are not interested in chaining a textbox or label to one another.
							// They have no value...and we only chain simple text values, not expressions.
							if (visualElement.ChainOperation == ChainOperation.NotSet && string.IsNullOrEmpty(visualElement.ChainPrefix) && string.IsNullOrEmpty(visualElement.ChainSuffix))
							{
								if (visualElementViewModel.AreSameType(visualElement))
								{
									// The returned text is ignored here; the typed fields copied
									// inside SetVisualElementProperties carry the value.
									SetVisualElementProperties(visualElementViewModel, visualElement);
								}
								else
								{
									// We do want to chain textbox to label, because by design we want a label representation of a textbox value.
									if (visualElement.IsTextBox)
									{
										// SetVisualElementProperties also copies the source's own
										// typed fields onto this element; a check box source, for
										// example, sets BooleanValue and yields StringValue "True"
										// or "False".
										visualElement.StringValue = SetVisualElementProperties(visualElementViewModel, visualElement);
									}
									// However, we don't allow label values to be overridden as a textbox
									else if (visualElement.IsLabel)
									{
										visualElement.TextValue = SetVisualElementProperties(visualElementViewModel, visualElement);
									}
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Copies the source's value fields onto the target, using the first Is* flag of the source
		/// that holds in the order below, and returns the source value as text. Returns an empty
		/// string when no flag matches or when a list box has no selection. Example: a check box
		/// source with BooleanValue true sets the target's BooleanValue to true and returns "True".
		/// </summary>
		private static string SetVisualElementProperties(
			VisualElementViewModel visualElementViewModel,
			VisualElementViewModel visualElement)
		{
			if (visualElementViewModel.IsPicker)
			{
				visualElement.ValuePairIndex = visualElementViewModel.ValuePairIndex;
				return visualElementViewModel.ValuePair.Value;
			}

			if (visualElementViewModel.IsListBox)
			{
				visualElement.ValuePairIndex = visualElementViewModel.ValuePairIndex;
				// Only the Value of the first selected pair is returned, while the index is copied
				// as well.
				ValuePairViewModel valuePairViewModel = visualElementViewModel.SelectedValuePairs.FirstOrDefault();
				if (valuePairViewModel != null)
				{
					return valuePairViewModel.Value;
				}
				return string.Empty;
			}

			if (visualElementViewModel.IsCheckBox)
			{
				visualElement.BooleanValue = visualElementViewModel.BooleanValue;
				return visualElementViewModel.BooleanValue.ToString(); ;
			}

			if (visualElementViewModel.IsDateTime)
			{
				visualElement.DateValue = visualElementViewModel.DateValue;
				visualElement.TimeValue = visualElementViewModel.TimeValue;
				// DateTime.ToString uses the current culture's format, so the text form depends on
				// device settings.
				return visualElementViewModel.DateTimeValue.ToString();
			}

			if (visualElementViewModel.IsImageCapture)
			{
				// The photo is passed on as its Base64 text, which is also what a chained text box
				// or label receives.
				visualElement.PhotoAsBase64String = visualElementViewModel.PhotoAsBase64String;
				return visualElementViewModel.PhotoAsBase64String;
			}

			if (visualElementViewModel.IsSignature)
			{
				// A signature carries its name, points and lines; only the name is returned as
				// text.
				visualElement.SignatureName = visualElementViewModel.SignatureName;
				visualElement.Points = visualElementViewModel.Points;
				visualElement.Lines = visualElementViewModel.Lines;
				return visualElementViewModel.SignatureName;
			}

			if (visualElementViewModel.IsTextBox)
			{
				visualElement.StringValue = visualElementViewModel.StringValue;
				return visualElementViewModel.StringValue;
			}

			if (visualElementViewModel.IsLabel)
			{
				visualElement.TextValue = visualElementViewModel.TextValue;
				return visualElementViewModel.TextValue;
			}

			if (visualElementViewModel.IsAutoComplete)
			{
				visualElement.ValuePairIndex = visualElementViewModel.ValuePairIndex;
				return visualElementViewModel.ValuePair.Value;
			}

			return string.Empty;
		}

		/// <summary>
		/// Assigns the current step's navigation choices that have ButtonText to up to three button
		/// slots, in choice order. A slot counts as free while its command text is empty. Choices
		/// beyond the third slot still count as custom buttons but get no slot. The two Show flags
		/// then switch the view between the custom and standard button sets.
		/// </summary>
		private void PopulateCustomButtons()
		{
			bool customButtonsDetected = false;

			// Command texts are not emptied here; ExecuteCustomNext and
			// ExecuteNavigationBasedOnCommandText empty all three before moving on, which frees
			// the slots for the next step.
			CanExecuteFirst = false;
			CanExecuteSecond = false;
			CanExecuteThird = false;

			if (CurrentTaskTypeStep != null)
			{
				if (CurrentTaskTypeStep.Navigation != null)
				{
					foreach (TaskTypeStepNavigationChoiceViewModel choice in CurrentTaskTypeStep.Navigation)
					{
						if (!string.IsNullOrEmpty(choice.ButtonText))
						{
							// Example: choices with ButtonText "Yes", "" and "No" give First "Yes"
							// and Second "No", and CanExecuteThird stays false.
							if (string.IsNullOrEmpty(FirstCommandText))
							{
								FirstCommandText = choice.ButtonText;
								FirstCommandDisplayText = choice.ButtonText;
								FirstTaskTypeStepNavigationChoiceViewModel = choice;
								CanExecuteFirst = true;
							}
							else if (string.IsNullOrEmpty(SecondCommandText))
							{
								SecondCommandText = choice.ButtonText;
								SecondCommandDisplayText = choice.ButtonText;
								SecondTaskTypeStepNavigationChoiceViewModel = choice;
								CanExecuteSecond = true;
							}
							else if (string.IsNullOrEmpty(ThirdCommandText))
							{
								ThirdCommandText = choice.ButtonText;
								ThirdCommandDisplayText = choice.ButtonText;
								ThirdTaskTypeStepNavigationChoiceViewModel = choice;
								CanExecuteThird = true;
							}
							customButtonsDetected = true;
						}
					}
				}
			}

			ShowCustomButtons = customButtonsDetected;
			ShowNonCustomButtons = !customButtonsDetected;
		}

		/// <summary>
		/// Calls PopulateTaskTypeSteps on every read, but that method only fills an empty
		/// collection. After the setter stores null, the next read creates and fills a new
		/// collection.
		/// </summary>
		public ObservableCollection<TaskTypeStepViewModel> TaskTypeSteps
		{
			get
			{
				if (_taskTypeSteps == null)
				{
					_taskTypeSteps = new ObservableCollection<TaskTypeStepViewModel>();
				}
				PopulateTaskTypeSteps();
				return _taskTypeSteps;
			}
			set
			{
				if (_taskTypeSteps != value)
				{
					_taskTypeSteps = value;
					RaisePropertyChanged("TaskTypeSteps");
				}
			}
		}

		/// <summary>
		/// Builds one view model per entry of TaskType.Steps, using the index as sequence (0, 1, 2
		/// and so on). Does nothing when the collection already has items. When TaskType has no
		/// steps the collection stays empty and the check repeats on each read.
		/// </summary>
		protected virtual void PopulateTaskTypeSteps()
		{
			if (_taskTypeSteps.Count == 0)
			{
				if (TaskType != null && TaskType.Steps != null && TaskType.Steps.Count > 0)
				{
					for (var i = 0; i < TaskType.Steps.Count; i++)
					{
						var taskTypeStep = TaskType.Steps[i];
						_taskTypeSteps.Add(CreateTaskTypeStepViewModel(taskTypeStep, i));
					}
				}
			}
		}

		/// <summary>
		/// Overridable factory, also used by FindNextStep to build a fresh copy of a step when
		/// looping; passes this as the owning task view model.
		/// </summary>
		protected virtual TaskTypeStepViewModel CreateTaskTypeStepViewModel(
			Mango.Domain.Xml.TaskTypeStep taskTypeStep,
			int sequence)
		{
			return taskTypeStep.CreateViewModel(sequence, AggregateService, this);
		}

		#endregion

		#region ItemTapped

		/// <summary>
		/// CanExecuteItemTapped works as a guard against a second tap. It goes false on entry and
		/// back to true in each alert branch and at the end of NavigateToTaskType. The busy
		/// indicator is shown for the whole call.
		/// </summary>
		public void ExecuteItemTapped(object item)
		{
			if (CanExecuteItemTapped)
			{
				CanExecuteItemTapped = false;
				using (new IsBusyWrapper(_busyHandler))
				{
					if (SmartFormsViewModel != null)
					{
						// While the uploader threshold is reached, the task cannot be opened and
						// only an alert is shown.
						if (SmartFormsViewModel.UploaderThresholdReached)
						{
							CanExecuteItemTapped = true;
							SendAlertMessage(
								NavigationMessageType.TaskType,
								TermValue.UploaderThresholdReachedTitle,
								TermValue.UploaderThresholdReachedMessage);
						}
						else
						{
							ProcessItemTapped();
						}
					}
					else
					{
						ProcessItemTapped();
					}
				}
			}
		}

		private void ProcessItemTapped()
		{
			// A task type that needs a checkpoint opens only after ModelService has a
			// LastCheckpointTag.
			if (CheckpointRequired)
			{
				if (ModelService.LastCheckpointTag != null)
				{
					NavigateToTaskType();
				}
				else
				{
					CanExecuteItemTapped = true;
					SendAlertMessage(
						NavigationMessageType.TaskType,
						TermValue.CheckpointRequiredTitle,
						TermValue.CheckpointRequiredMessage);
				}
			}
			else
			{
				NavigateToTaskType();
			}
		}

		/// <summary>
		/// Back target used by ExecuteBack. NavigateToTaskType may override it per event mode, and
		/// ExecuteBack restores this default after using it.
		/// </summary>
		public NavigationMessageType ExecuteBackNavigationMessageType { get; set; } = NavigationMessageType.TaskListByPassToSmartForms;

		public void NavigateToTaskType()
		{
			if (SmartFormsViewModel != null)
			{
				// Pre and PostSave return to SmartForms and PreTaskList returns home; any other
				// mode keeps the current target.
				switch (SmartFormsViewModel.EventMode)
				{
					case EventMode.Pre:
					case EventMode.PostSave:
						ExecuteBackNavigationMessageType = NavigationMessageType.SmartForms;
						break;
					case EventMode.PreTaskList:
						ExecuteBackNavigationMessageType = NavigationMessageType.HomeByPassToSmartForms;
						break;
				}
			}

			// Clears Seen flags and NavigationMode before the view opens, so looping detection
			// starts fresh for this run.
			ResetToInitialState();
			SendNavigationMessage(NavigationMessageType.TaskType, this);
			CanExecuteItemTapped = true;
		}

		/// <summary>
		/// Entered values, NavigationStack and CurrentTaskTypeStep are left as they are; only the
		/// mode and the Seen flags change.
		/// </summary>
		public void ResetToInitialState()
		{
			NavigationMode = NavigationMode.NotSet;
			foreach (TaskTypeStepViewModel taskTypeStep in TaskTypeSteps)
			{
				taskTypeStep.Seen = false;
			}
		}

		public ICommand PerformItemTapped
		{
			get
			{
				return CreateCommand<object>(ExecuteItemTapped, item => CanExecuteItemTapped);
			}
		}

		#endregion //ItemTapped

		#region INextCommander

		public ICommand PerformNext { get { return CreateCommand(ExecuteNext, () => CanExecuteNext); } }

		public bool CanExecuteNext { get { return true; } }

		/// <summary>
		/// The first call shows the start step without any validation. Later calls require every
		/// visible element to pass IsValid and do nothing otherwise. GetNavigation picks the choice
		/// to follow, and a null choice finishes the task. Being async void, exceptions are caught
		/// here and passed to Tag.
		/// </summary>
		public async void ExecuteNext()
		{
			if (CurrentTaskTypeStep == null)
			{
				CurrentTaskTypeStep = FirstTaskTypeStep;
			}
			else
			{
				try
				{
					// Hidden elements are left out of validation, so a required but hidden field
					// does not block moving on.
					if (CurrentTaskTypeStep.VisualElements
						.Where(visualElement => visualElement.Visible)
						.All(visualElement => visualElement.IsValid()))
					{
						TaskTypeStepNavigationChoiceViewModel navigation = GetNavigation();

						if (navigation != null)
						{
							TaskTypeStepViewModel nextStep = FindNextStep(navigation);
							TaskType nextTaskType = FindNextTaskType(navigation);

							await ProcessNext(nextStep, nextTaskType, navigation);
						}
						else
						{
							await ExecuteFinish();
						}
					}
				}
				catch (Exception ex)
				{
					ex.Tag();
				}
			}
		}

		/// <summary>
		/// A step target takes priority over a chained TaskType. When neither is found the user
		/// stays on the current step. Subclasses may override this.
		/// </summary>
		protected virtual async Task ProcessNext(
			TaskTypeStepViewModel nextStep,
			TaskType nextTaskType,
			TaskTypeStepNavigationChoiceViewModel navigation)
		{
			if (nextStep != null)
			{
				ExecuteNext(nextStep);
			}
			else if (nextTaskType != null)
			{
				await ExecuteNext(nextTaskType, navigation);
			}
		}

		private TaskTypeStepViewModel FindNextStep(TaskTypeStepNavigationChoiceViewModel navigation)
		{
			if (navigation != null)
			{
				// need ordering here or may get the top sequence only. (OrderBy(s => s.Sequence).
				TaskTypeStepViewModel nextStep = TaskTypeSteps.OrderBy(vm => vm.Sequence).LastOrDefault(step => step.XmlId == navigation.StepXmlId);

				// A step marked Seen is already on NavigationStack, so a fresh view model is built
				// for it rather than revisiting that instance. This happens only in Looping mode,
				// which GetNavigation sets after a value match.
				if (NavigationMode == NavigationMode.Looping && nextStep != null && nextStep.Seen)
				{
					// Later steps are shifted up to make room. Example: current sequence 2 with
					// steps at 3 and 4 gives 4 and 5, and the new copy gets 3.
					var currentSequence = CurrentTaskTypeStep.Sequence;
					foreach (var taskTypeStepViewModel in TaskTypeSteps)
					{
						if (taskTypeStepViewModel.Sequence > currentSequence)
						{
							taskTypeStepViewModel.Sequence += 1;
						}
					}
					var nextSequence = currentSequence + 1;
					
					nextStep = CreateTaskTypeStepViewModel(nextStep.TaskTypeStep, nextSequence);
					// The collection is not empty, so reading TaskTypeSteps here does not refill
					// it.
					TaskTypeSteps.Add(nextStep);
				}

				return nextStep;
			}
			return null;
		}

		/// <summary>
		/// Looked up even when a step target exists; ProcessNext and ExecuteCustomNext use it only
		/// when no step was found.
		/// </summary>
		private TaskType FindNextTaskType(TaskTypeStepNavigationChoiceViewModel navigation)
		{
			return ModelService.GetTaskType(navigation.ChainTaskTypeXmlId);
		}

		/// <summary>
		/// Pass false when the current step was already pushed and cleared, as ExecuteNext does
		/// after switching to another TaskType.
		/// </summary>
		public void ExecuteNext(TaskTypeStepViewModel nextStep, bool addToNavigationStack = true)
		{
			if (addToNavigationStack)
			{
				AddToNavigationStack();
			}
			CurrentTaskTypeStep = nextStep;
		}

		/// <summary>
		/// Continues into another TaskType. The order matters: the current step is pushed so
		/// responses include it, and responses are raised for the old TaskType. The steps are then
		/// cleared so they rebuild from the new TaskType, and Reset empties the stack and current
		/// step. The new TaskType keeps the same task id. The same navigation choice then picks the
		/// target step in the new TaskType, and without one the task starts at its first step.
		/// </summary>
		private async Task ExecuteNext(TaskType nextTaskType, TaskTypeStepNavigationChoiceViewModel navigation)
		{
			AddToNavigationStack();
			await CreateResponses();
			TaskTypeSteps = null;
			Reset();

			SendActionMessage(ActionMessageType.Upload);

			// Set on the TaskType object directly rather than through TaskXmlId, so
			// ModelService.Update is not called at this point.
			nextTaskType.TaskXmlId = TaskType.TaskXmlId;
			TaskType = nextTaskType;
			RaisePropertyChanged(() => Title);
			RaisePropertyChanged(() => Description);
			RaisePropertyChanged(() => StartStepXmlId);
			TaskTypeStepViewModel nextStep = FindNextStep(navigation);
			if (nextStep != null)
			{
				ExecuteNext(nextStep, false);
			}
			else
			{
				// After Reset the current step is null, so this parameterless overload moves to
				// the new TaskType's start step.
				ExecuteNext();
			}
		}

		/// <summary>
		/// Needs a non-null CurrentTaskTypeStep. Marking it Seen is what FindNextStep checks to
		/// decide whether a later revisit needs a loop copy.
		/// </summary>
		private void AddToNavigationStack()
		{
			CurrentTaskTypeStep.Seen = true;
			NavigationStack.Push(CurrentTaskTypeStep);
			foreach (var visualElement in CurrentTaskTypeStep.VisualElements)
			{
				if (visualElement.ChainForwardXmlId != Guid.Empty)
				{
					AddToChainVisualElementLookup(visualElement);
				}
			}
		}

		/// <summary>
		/// Keeps both maps one-to-one: one element per forward id and one id per element. A new
		/// element first evicts any earlier holder of its id. An element already registered is
		/// moved from its old key to its current ChainForwardXmlId. Example: A is registered under
		/// K, and then B on a later step also forwards K, so A is removed and B becomes the source
		/// for K.
		/// </summary>
		private void AddToChainVisualElementLookup(VisualElementViewModel visualElement)
		{
			VisualElementViewModel visualElementViewModel;
			if (!ChainVisualElementReverseLookup.ContainsKey(visualElement))
			{
				if (ChainVisualElementLookup.ContainsKey(visualElement.ChainForwardXmlId))
				{
					visualElementViewModel = ChainVisualElementLookup[visualElement.ChainForwardXmlId];
					ChainVisualElementLookup.Remove(visualElement.ChainForwardXmlId);
					ChainVisualElementReverseLookup.Remove(visualElementViewModel);
				}
				ChainVisualElementLookup.Add(visualElement.ChainForwardXmlId, visualElement);
				ChainVisualElementReverseLookup.Add(visualElement, visualElement.ChainForwardXmlId);
			}
			else
			{
				Guid keyGuid = ChainVisualElementReverseLookup[visualElement];
				ChainVisualElementLookup.Remove(keyGuid);
				ChainVisualElementReverseLookup.Remove(visualElement);
				ChainVisualElementLookup.Add(visualElement.ChainForwardXmlId, visualElement);
				ChainVisualElementReverseLookup.Add(visualElement, visualElement.ChainForwardXmlId);
			}
		}

		/// <summary>
		/// Ends the task. It pushes the final step, raises responses, runs FinishAction and deletes
		/// the stored signature values for this task id. It then detaches responses from the id and
		/// leaves through ExecuteBack. Subclasses may override this.
		/// </summary>
		protected virtual async Task ExecuteFinish()
		{
			AddToNavigationStack();

			await CreateResponses();
			FinishAction?.Invoke();

			// Must run before ResetTaskXmlId, because the lookup uses the task id that it clears.
			var signatureValues = ModelService.GetSignatureValues(TaskXmlId);
			foreach (var signatureValue in signatureValues)
			{
				ModelService.Remove(signatureValue);
			}
			ResetTaskXmlId();
			ExecuteBack();
		}

		/// <summary>
		/// Stored responses of this task get an empty TaskXmlId and are updated. The task's own ids
		/// are then cleared, each setter persisting TaskType when its value changes. Afterwards
		/// CanExecuteReviewTaskType is false and ExecuteBack sends the upload message.
		/// </summary>
		private void ResetTaskXmlId()
		{
			var taskingResponses = TaskingResponseService.GetTaskingResponses();
			foreach (var taskingResponse in taskingResponses)
			{
				if (taskingResponse.TaskXmlId == TaskXmlId)
				{
					taskingResponse.TaskXmlId = Guid.Empty;
					ModelService.Update(taskingResponse);
				}
			}

			TaskXmlId = Guid.Empty;
			LastStepXmlId = Guid.Empty;
		}

		/// <summary>
		/// Clears values, the scanned item and all chain registrations, then navigates away. The
		/// upload message is sent only when LastStepXmlId is empty, so a paused task skips it. The
		/// back target is used once and then set back to its default.
		/// </summary>
		public override void ExecuteBack()
		{
			Reset();
			ScannedShiftItem = null;

			ChainVisualElementLookup = new Dictionary<Guid, VisualElementViewModel>();
			ChainVisualElementReverseLookup = new Dictionary<VisualElementViewModel, Guid>();

			if (LastStepXmlId == Guid.Empty)
			{
				SendActionMessage(ActionMessageType.Upload);
			}
			// Re-announced because the task id or its stored responses may have just changed.
			RaisePropertyChanged(() => CanExecuteReviewTaskType);

			SendNavigationMessage(ExecuteBackNavigationMessageType);
			ExecuteBackNavigationMessageType = NavigationMessageType.TaskListByPassToSmartForms;
			SendActionMessage<SmartFormsEditViewModel>(ActionMessageType.Refresh);
			SendActionMessage<SmartFormsViewModel>(ActionMessageType.Refresh);
			SendActionMessage<TaskListViewModel>(ActionMessageType.Refresh);
		}

		/// <summary>
		/// Becomes Looping once GetNavigation finds a value match; NavigateToTaskType sets it back
		/// to NotSet.
		/// </summary>
		public NavigationMode NavigationMode { get; set; }

		/// <summary>
		/// Picks a choice in three passes. First, a choice whose source element is visible and
		/// whose Match equals that element's value, compared per element kind. Since break leaves
		/// only the inner loop, a later matching choice overwrites an earlier one. Second, a choice
		/// tied to a visible element with an empty Match. Third, the first choice with a step
		/// target and an empty Match. Null means finish.
		/// </summary>
		private TaskTypeStepNavigationChoiceViewModel GetNavigation()
		{
			TaskTypeStepNavigationChoiceViewModel navigationChoice = null;

			foreach (TaskTypeStepNavigationChoiceViewModel navigation in CurrentTaskTypeStep.Navigation)
			{
				foreach (VisualElementViewModel visualElement in CurrentTaskTypeStep.VisualElements)
				{
					if (visualElement.Visible)
					{
						if (navigation.SourceVisualElementXmlId == visualElement.XmlId.ToString())
						{
							if (visualElement.IsTextBox)
							{
								// Text box values are compared exactly, including case.
								if (navigation.Match == visualElement.StringValue)
								{
									navigationChoice = navigation;
									break;
								}
							}
							else if (visualElement.IsPicker)
							{
								// A picker matches a choice either by the selected pair's Value or
								// by its Key.
								if (navigation.Match != null && 
									visualElement.ValuePair.Value != null && 
									navigation.Match == visualElement.ValuePair.Value)
								{
									navigationChoice = navigation;
									break;
								}
								else if (navigation.Match != null && 
									visualElement.ValuePair.Key != null && 
									navigation.Match == visualElement.ValuePair.Key)
								{
									navigationChoice = navigation;
									break;
								}
							}
							else if (visualElement.IsListBox)
							{
								// A list box matches when any selected pair's Value equals Match.
								foreach (ValuePairViewModel valuePair in visualElement.SelectedValuePairs)
								{
									if (navigation.Match == valuePair.Value)
									{
										navigationChoice = navigation;
										break;
									}
								}
							}
							else if (visualElement.IsCheckBox)
							{
								// bool.ToString gives "True" or "False", so Match has to use that
								// exact capitalisation here, unlike the pass/fail kinds below.
								if (navigation.Match == visualElement.BooleanValue.ToString())
								{
									navigationChoice = navigation;
									break;
								}
							}
							else if (visualElement.IsPassFailCheckBox)
							{
								// Pass/fail values are compared ignoring case. A null Match is
								// skipped here.
								if (navigation.Match != null &&
									navigation.Match.ToUpper() == visualElement.BooleanValue.ToString().ToUpper())
								{
									navigationChoice = navigation;
									break;
								}
							}
							else if (visualElement.IsPassFailNotApplicableCheckBox)
							{
								// Compares the three-state CheckBoxValue in text form, ignoring
								// case.
								if (navigation.Match.ToUpper() == visualElement.CheckBoxValue.ToString().ToUpper())
								{
									navigationChoice = navigation;
									break;
								}
							}
							else if (visualElement.IsAutoComplete)
							{
								if (navigation.Match == visualElement.ValuePair.Value)
								{
									navigationChoice = navigation;
									break;
								}

							}
						}
					}
				}
			}

			if (navigationChoice != null)
			{
				// Only a value match turns on Looping, which makes FindNextStep copy already seen
				// targets.
				NavigationMode = NavigationMode.Looping;
			}

			if (navigationChoice == null)
			{
				// Second pass: the last choice bound to a visible element with no Match wins.
				foreach (TaskTypeStepNavigationChoiceViewModel navigation in CurrentTaskTypeStep.Navigation)
				{
					foreach (VisualElementViewModel visualElement in CurrentTaskTypeStep.VisualElements)
					{
						if (visualElement.Visible)
						{
							if (navigation.SourceVisualElementXmlId == visualElement.XmlId.ToString())
							{
								if (string.IsNullOrEmpty(navigation.Match))
								{
									navigationChoice = navigation;
								}
							}
						}
					}
				}
			}

			if (navigationChoice == null)
			{
				// Last resort: a choice with a step target and no Match, whether or not it names a
				// source element.
				navigationChoice = CurrentTaskTypeStep.Navigation.FirstOrDefault(nav => nav.StepXmlId != Guid.Empty && string.IsNullOrEmpty(nav.Match));
			}

			return navigationChoice;
		}

		/// <summary>
		/// Empty hook for subclasses.
		/// </summary>
		public virtual void Update()
		{
		}

		/// <summary>
		/// Flags choose which responses to raise, and All is the default. Nothing is raised,
		/// including the DOL entries, when TaskType.SendResponses is false. Exceptions are tagged
		/// and swallowed, so the caller continues navigating even when raising fails.
		/// </summary>
		private async Task CreateResponses(GenericResponseType genricResponseType = GenericResponseType.All)
		{
			try
			{
				using (new IsBusyWrapper(this))
				{
					if (TaskType.SendResponses)
					{
						if (genricResponseType.HasFlag(GenericResponseType.Unplanned))
						{
							if (ScannedShiftItem != null)
							{
								// When a shift item was scanned, its id is attached to the
								// unplanned response.
								TaskingResponseService.RaiseUnplannedTaskResponse(TaskType.XmlId, TaskXmlId, TaskType.Title, ScannedShiftItem.ShiftItem.XmlId);
							}
							else
							{
								TaskingResponseService.RaiseUnplannedTaskResponse(TaskType.XmlId, TaskXmlId, TaskType.Title);
							}
						}
						if (genricResponseType.HasFlag(GenericResponseType.Completion))
						{
							TaskingResponseService.RaiseTaskCompletionResponse(TaskXmlId);
						}
						if (genricResponseType.HasFlag(GenericResponseType.Step))
						{
							// The whole NavigationStack and the cancel step id are handed to the
							// service to build step responses.
							TaskingResponseService.RaiseStepResponse(TaskXmlId, TaskType.CancelStepXmlId, NavigationStack);
						}
						if (genricResponseType.HasFlag(GenericResponseType.FinalCompletion))
						{
							TaskingResponseService.RaiseTaskFinalCompletionResponse(TaskXmlId);
						}

						// The two special task types exclude each other. An entry task creates
						// both an entry and a first comment; a comment task uses
						// CurrentDOLEntryViewModel, which must be set by then.
						if (IsDOLEntryTaskType)
						{
							var dolEntry = DOLService.CreateEntry(TaskXmlId, TaskType.CancelStepXmlId, NavigationStack);
							var dolEntryComment = DOLService.CreateEntryComment(Guid.NewGuid(), TaskXmlId, TaskType.CancelStepXmlId, NavigationStack);
							ModelService.Process(dolEntry);
							ModelService.Process(dolEntryComment);
							SendActionMessage<DOLEntryListViewModel>(ActionMessageType.Reset);
							SendActionMessage<DOLEntryListViewModel>(ActionMessageType.Refresh);
						}
						else if (IsDOLEntryCommentTaskType)
						{
							var dolEntryComment = DOLService.CreateComment(TaskXmlId, CurrentDOLEntryViewModel.XmlId, TaskType.CancelStepXmlId, NavigationStack);
							ModelService.Process(dolEntryComment);
							CurrentDOLEntryViewModel.Reset();
							CurrentDOLEntryViewModel.Refresh();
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
		/// Compares the task type id with a fixed identifier, parsed on every read.
		/// </summary>
		public bool IsDOLEntryTaskType
		{
			get { return TaskType.XmlId == Guid.Parse("7cf848f1-85b3-45f2-a729-1d55ae78088d"); }
		}

		public bool IsDOLEntryCommentTaskType
		{
			get { return TaskType.XmlId == Guid.Parse("51804e7f-6b6e-4ff3-9d28-e67593cebe74"); }
		}

		/// <summary>
		/// Raises the full cancellation set whether or not TaskType.SendResponses is set, unlike
		/// CreateResponses. Exceptions are tagged and swallowed.
		/// </summary>
		private async Task CreateCancelResponses()
		{
			try
			{
				using (new IsBusyWrapper(this))
				{
					if (ScannedShiftItem != null)
					{
						TaskingResponseService.RaiseUnplannedTaskResponse(TaskType.XmlId, TaskXmlId, TaskType.Title, ScannedShiftItem.ShiftItem.XmlId);
					}
					else
					{
						TaskingResponseService.RaiseUnplannedTaskResponse(TaskType.XmlId, TaskXmlId, TaskType.Title);
					}
					TaskingResponseService.RaiseTaskCancellationResponse(TaskXmlId);
					TaskingResponseService.RaiseStepResponse(TaskXmlId, TaskType.CancelStepXmlId, NavigationStack);
					TaskingResponseService.RaiseTaskFinalCancellationResponse(TaskXmlId);
				}
			}
			catch (Exception ex)
			{
				ex.Tag();
			}
		}
		#endregion // INextCommander

		#region INextCommand

		public string NextCommandText { get { return TermValue.NextCommandText; } }

		public string NextCommandImage
		{
			get
			{
				return CommandImage.Next;
			}
		}
		#endregion

		#region IPreviousCommander

		public ICommand PerformPrevious
		{
			get
			{
				return CreateCommand(ExecutePrevious, () => CanExecutePrevious);
			}
		}

		public bool CanExecutePrevious
		{
			// The Previous button is enabled exactly when at least one step has been left.
			get { return NavigationStack.Count > 0; }
		}

		/// <summary>
		/// Clears Seen on the current step so a later forward move can reuse it without a loop
		/// copy. It then pops the last step, removes that step's chain registrations so its values
		/// stop feeding later steps, and shows it, which repopulates buttons and chain values. The
		/// notifications are raised even when nothing was popped.
		/// </summary>
		public virtual void ExecutePrevious()
		{
			if (CanExecutePrevious)
			{
				CurrentTaskTypeStep.Seen = false;
				TaskTypeStepViewModel taskTypeStepViewModel = NavigationStack.Pop();
				foreach (VisualElementViewModel visualElement in taskTypeStepViewModel.VisualElements)
				{
					if (ChainVisualElementReverseLookup.ContainsKey(visualElement))
					{
						Guid keyGuid = ChainVisualElementReverseLookup[visualElement];
						ChainVisualElementLookup.Remove(keyGuid);
						ChainVisualElementReverseLookup.Remove(visualElement);
					}
				}
				CurrentTaskTypeStep = taskTypeStepViewModel;
			}

			RaisePropertyChanged(() => PreviousOpacity);
			RaisePropertyChanged(() => PerformPrevious);
		}

		public string PreviousCommandText { get { return TermValue.PreviousCommandText; } }

		public string PreviousCommandImage
		{
			get
			{
				// Shows the disabled image when there is nowhere to go back to.
				return CanExecutePrevious ? CommandImage.Previous : CommandImage.PreviousDisabled;
			}
		}

		#endregion IPreviousCommander

		#region IQuitCommander

		public ICommand PerformQuit
		{
			get
			{
				return CreateCommand(ExecuteQuit, () => CanExecuteQuit);
			}
		}

		public virtual bool CanExecuteQuit
		{
			get { return true; }
		}

		/// <summary>
		/// Asks for confirmation first. On OK it raises cancellation responses, detaches the task
		/// id and leaves. Since ResetTaskXmlId clears LastStepXmlId, ExecuteBack also sends the
		/// upload message. Cancel leaves the task as it is.
		/// </summary>
		public void ExecuteQuit()
		{
			SendAlertMessage(
				TermValue.QuitTaskTypeTitle,
				TermValue.QuitTaskTypeMessage,
				async () =>
				{
					await CreateCancelResponses();

					ResetTaskXmlId();
					ExecuteBack();
				},
				() =>
				{
					//we want to continue with task
				},
				TermValue.ConfirmOkText,
				TermValue.CancelText);
		}

		public string QuitCommandText { get { return TermValue.QuitCommandText; } }

		public string QuitCommandImage { get { return CommandImage.Quit; } }

		#endregion // IQuitCommander

		public double PreviousOpacity
		{
			// Half-transparent (0.5) while the stack is empty, fully opaque otherwise.
			get { return CanExecutePrevious ? 1.0 : .5; }
		}

		#region IBackHandler

		/// <summary>
		/// Clears state like ExecuteBack but always sends the upload message, sends no navigation
		/// message, refreshes no task list and leaves the back target unchanged.
		/// </summary>
		public void HandleBack()
		{
			Reset();
			ScannedShiftItem = null;

			ChainVisualElementLookup = new Dictionary<Guid, VisualElementViewModel>();
			ChainVisualElementReverseLookup = new Dictionary<VisualElementViewModel, Guid>();

			SendActionMessage(ActionMessageType.Upload);
			SendActionMessage<SmartFormsEditViewModel>(ActionMessageType.Refresh);
			SendActionMessage<SmartFormsViewModel>(ActionMessageType.Refresh);
		}

		#endregion //IBackHandler

		#region IResettable

		/// <summary>
		/// Clears values on every stacked step and on the current step, then replaces the stack and
		/// sets the current step to null. Steps that are neither stacked nor current keep their
		/// values.
		/// </summary>
		public void Reset()
		{
			foreach (TaskTypeStepViewModel taskTypeStepViewModel in NavigationStack)
			{
				ResetTaskTypeStep(taskTypeStepViewModel);
			}
			NavigationStack = new Stack<TaskTypeStepViewModel>();

			ResetTaskTypeStep(CurrentTaskTypeStep);
			if (CurrentTaskTypeStep != null)
			{
				CurrentTaskTypeStep.CurrentVisualElement = null;
			}
			// Going through the setter runs the Populate methods with a null step, which disables
			// the custom buttons and hides them.
			CurrentTaskTypeStep = null;
		}

		private static void ResetTaskTypeStep(TaskTypeStepViewModel taskTypeStepViewModel)
		{
			if (taskTypeStepViewModel != null)
			{
				foreach (VisualElementViewModel visualElementViewModel in taskTypeStepViewModel.VisualElements)
				{
					ResetVisualElement(visualElementViewModel);
				}
			}
		}

		/// <summary>
		/// Elements that forward their value to later steps are not cleared. Pickers and
		/// autocompletes return to index 0 when they have pairs. Check boxes, dates and labels are
		/// left as they are.
		/// </summary>
		private static void ResetVisualElement(VisualElementViewModel visualElementViewModel)
		{
			if (visualElementViewModel.ChainForwardXmlId == Guid.Empty)
			{
				if (visualElementViewModel.IsTextBox)
				{
					visualElementViewModel.StringValue = string.Empty;
				}
				else if (visualElementViewModel.IsSignature)
				{
					visualElementViewModel.SignatureName = string.Empty;
				}
				else if (visualElementViewModel.IsImageCapture)
				{
					visualElementViewModel.PhotoAsBase64String = null;
				}
				else if (visualElementViewModel.IsPicker)
				{
					if (visualElementViewModel.ValuePairs.Count > 0)
					{
						visualElementViewModel.ValuePairIndex = 0;
					}
				}
				else if (visualElementViewModel.IsListBox)
				{
					foreach (ValuePairViewModel valuePairViewModel in visualElementViewModel.ValuePairs)
					{
						valuePairViewModel.IsSelected = false;
					}
					// A list box loses both every IsSelected flag and its recorded selection.
					visualElementViewModel.ValuePair = null;
					visualElementViewModel.SelectedValuePairs = null;
				}
				else if (visualElementViewModel.IsAutoComplete)
				{
					if (visualElementViewModel.ValuePairs.Count > 0)
					{
						visualElementViewModel.ValuePairIndex = 0;
					}
				}
			}
		}
		#endregion //IResettable

		#region Bindable Properties

		bool _showNonCustomButtons;
		public bool ShowNonCustomButtons
		{
			get { return _showNonCustomButtons; }
			set
			{
				if (_showNonCustomButtons != value)
				{
					_showNonCustomButtons = value;
					RaisePropertyChanged("ShowNonCustomButtons");
				}
			}
		}

		bool _showCustomButtons;
		public bool ShowCustomButtons
		{
			get { return _showCustomButtons; }
			set
			{
				if (_showCustomButtons != value)
				{
					_showCustomButtons = value;
					RaisePropertyChanged("ShowCustomButtons");
				}
			}
		}

		#endregion // Bindable Properties

		#region IFirstCommander

		public ICommand PerformFirst
		{
			get
			{
				return CreateCommand(ExecuteFirst, () => CanExecuteFirst);
			}
		}

		bool _canExecuteFirst;
		public bool CanExecuteFirst
		{
			get { return _canExecuteFirst; }
			set
			{
				if (_canExecuteFirst != value)
				{
					_canExecuteFirst = value;
					RaisePropertyChanged("CanExecuteFirst");
				}
			}
		}

		/// <summary>
		/// Raised from CurrentTaskTypeStep when a different step is shown; what handlers do is
		/// outside this class.
		/// </summary>
		public event Action ResetRequired;

		public void RaiseResetRequired()
		{
			ResetRequired?.Invoke();
		}

		/// <summary>
		/// A button whose text names a built-in command runs that command; otherwise the navigation
		/// choice stored for this slot is followed. Being async void, exceptions are not caught
		/// here.
		/// </summary>
		public async void ExecuteFirst()
		{
			if (!ExecuteNavigationBasedOnCommandText(FirstCommandText))
			{
				await ExecuteCustomNext(FirstTaskTypeStepNavigationChoiceViewModel);
			}
		}

		/// <summary>
		/// The setter raises a change notice on every assignment, even for an equal value.
		/// </summary>
		string _firstCommandText;
		public string FirstCommandText
		{
			get { return _firstCommandText; }
			set
			{
				_firstCommandText = value;
				RaisePropertyChanged("FirstCommandText");
			}
		}
		string _firstCommandDisplayText;
		public string FirstCommandDisplayText
		{
			get
			{
				return _firstCommandDisplayText;
			}
			set
			{
				_firstCommandDisplayText = value;
				RaisePropertyChanged("FirstCommandDisplayText");
			}
		}

		/// <summary>
		/// Filled by PopulateCustomButtons together with the slot's text.
		/// </summary>
		public TaskTypeStepNavigationChoiceViewModel FirstTaskTypeStepNavigationChoiceViewModel { get; set; }

		public string FirstCommandImage
		{
			get
			{
				return CommandImage.First;
			}
		}
		#endregion // IFirstCommander

		#region ISecondCommander

		public ICommand PerformSecond
		{
			get
			{
				return CreateCommand(ExecuteSecond, () => CanExecuteSecond);
			}
		}

		bool _canExecuteSecond;
		public bool CanExecuteSecond
		{
			get { return _canExecuteSecond; }
			set
			{
				if (_canExecuteSecond != value)
				{
					_canExecuteSecond = value;
					RaisePropertyChanged("CanExecuteSecond");
				}
			}
		}

		/// <summary>
		/// Same flow as ExecuteFirst, using the second slot.
		/// </summary>
		public async void ExecuteSecond()
		{
			if (!ExecuteNavigationBasedOnCommandText(SecondCommandText))
			{
				await ExecuteCustomNext(SecondTaskTypeStepNavigationChoiceViewModel);
			}
		}
		string _secondCommandText;
		public string SecondCommandText
		{
			get { return _secondCommandText; }
			set
			{
				_secondCommandText = value;
				RaisePropertyChanged("SecondCommandText");
			}
		}
		string _secondCommandDisplayText;
		public string SecondCommandDisplayText
		{
			get
			{
				return _secondCommandDisplayText;
			}
			set
			{
				_secondCommandDisplayText = value;
				RaisePropertyChanged("SecondCommandDisplayText");
			}
		}

		public TaskTypeStepNavigationChoiceViewModel SecondTaskTypeStepNavigationChoiceViewModel { get; set; }

		public string SecondCommandImage
		{
			get
			{
				return CommandImage.Second;
			}
		}

		#endregion // ISecondCommander

		#region IThirdCommander

		public ICommand PerformThird
		{
			get
			{
				return CreateCommand(ExecuteThird, () => CanExecuteThird);
			}
		}

		bool _canExecuteThird;
		public bool CanExecuteThird
		{
			get { return _canExecuteThird; }
			set
			{
				if (_canExecuteThird != value)
				{
					_canExecuteThird = value;
					RaisePropertyChanged("CanExecuteThird");
				}
			}
		}

		/// <summary>
		/// Same flow as ExecuteFirst, using the third slot.
		/// </summary>
		public async void ExecuteThird()
		{
			if (!ExecuteNavigationBasedOnCommandText(ThirdCommandText))
			{
				await ExecuteCustomNext(ThirdTaskTypeStepNavigationChoiceViewModel);
			}
		}

		/// <summary>
		/// Validates like ExecuteNext, then stores a recent list entry and empties all three button
		/// texts so the next step's buttons can fill the slots. It tries a step target, then a
		/// chained TaskType, and otherwise finishes. GetNavigation is not used, so NavigationMode
		/// is not changed here.
		/// </summary>
		private async Task ExecuteCustomNext(TaskTypeStepNavigationChoiceViewModel navigation)
		{
			if (CurrentTaskTypeStep.VisualElements
				.Where(visualElement => visualElement.Visible)
				.All(visualElement => visualElement.IsValid()))
			{
				AddToRecentList();

				FirstCommandText = string.Empty;
				SecondCommandText = string.Empty;
				ThirdCommandText = string.Empty;

				TaskTypeStepViewModel nextStep = FindNextStep(navigation);
				TaskType nextTaskType = FindNextTaskType(navigation);

				if (nextStep != null)
				{
					ExecuteNext(nextStep);
				}
				else if (nextTaskType != null)
				{
					await ExecuteNext(nextTaskType, navigation);
				}
				else
				{
					await ExecuteFinish();
				}
			}
		}

		/// <summary>
		/// Pairs a tracked plain value with a tracked parenthesised value, in element order. Once
		/// both are non-empty it stores "plain (other)" and starts a new pair. Example: "Gate 4"
		/// and then "B" give "Gate 4 (B)". An empty parenthesised value still yields "()", which
		/// counts as present, and a second value of the same kind overwrites an unpaired one.
		/// </summary>
		private void AddToRecentList()
		{
			var tempValue1 = string.Empty;
			var tempValue2 = string.Empty;

			foreach (var visualElement in CurrentTaskTypeStep.VisualElements)
			{
				if (visualElement.Track && !visualElement.Parenthesise)
				{
					tempValue1 = visualElement.StringValue;
				}

				if (visualElement.Track && visualElement.Parenthesise)
				{
					tempValue2 = $"({visualElement.StringValue})";
				}

				if (!string.IsNullOrEmpty(tempValue1) && !string.IsNullOrEmpty(tempValue2))
				{
					ModelService.Process(new RecentListEntry
						{
							CreatedDateTime = DateTime.Now,
							Text = $"{tempValue1} {tempValue2}"
						});

					tempValue1 = string.Empty;
					tempValue2 = string.Empty;
				}
			}
		}

		string _thirdCommandText;
		public string ThirdCommandText
		{
			get { return _thirdCommandText; }
			set
			{
				_thirdCommandText = value;
				RaisePropertyChanged("ThirdCommandText");
			}
		}
		string _thirdCommandDisplayText;
		public string ThirdCommandDisplayText
		{
			get
			{
				return _thirdCommandDisplayText;
			}
			set
			{
				_thirdCommandDisplayText = value;
				RaisePropertyChanged("ThirdCommandDisplayText");
			}
		}

		public TaskTypeStepNavigationChoiceViewModel ThirdTaskTypeStepNavigationChoiceViewModel { get; set; }

		public string ThirdCommandImage
		{
			get
			{
				return CommandImage.Third;
			}
		}

		#endregion // IThirdCommander

		#region IViewTitleProvider

		public string ViewTitle
		{
			get { return TermValue.TaskTypeViewTitle; }
		}
		#endregion // IViewTitleProvider

		#region INfcResultHandler

		/// <summary>
		/// Passes the scan to each element of the current step that accepts scanned input; a
		/// current step must exist.
		/// </summary>
		public void HandleNfcResult(NfcResult nfcResult)
		{
			foreach (var visualElement in CurrentTaskTypeStep.VisualElements)
			{
				if (visualElement.AllowScannedInput)
				{
					visualElement.HandleNfcResult(nfcResult);
				}
			}
		}

		/// <summary>
		/// The parent entry used by CreateResponses when this is the comment task type.
		/// </summary>
		public DOLEntryViewModel CurrentDOLEntryViewModel { get; set; }
		#endregion // INfcResultHandler

		#region IDeviceInfoCommander

		public ICommand PerformDeviceInfo
		{
			get
			{
				return CreateCommand(ExecuteDeviceInfo, () => CanExecuteDeviceInfo);
			}
		}

		public bool CanExecuteDeviceInfo { get { return true; } }

		public void ExecuteDeviceInfo()
		{
			SendNavigationMessage(NavigationMessageType.DeviceInfo);
		}

		public string DeviceInfoCommandText { get { return TermValue.DeviceInfoCommandText; } }

		public string DeviceInfoCommandImage { get { return Images.CommandImage.DeviceInfo; } }
		#endregion // IDeviceInfoCommander

		#region BusyHandler
		/// <summary>
		/// Always reports the form-creation text; assignments are ignored.
		/// </summary>
		public override string BusyText
		{
			get { return TermValue.CreatingFormText; }
			set { /* NoOp */ }
		}
		#endregion //BusyHandler

		#region OS Detection
		public OS ClientDeviceOS { get { return ClientDevice.OS; } }
		#endregion //OS

		#region IScannedShiftItemProvider

		/// <summary>
		/// When set, its shift item id is attached to unplanned responses; ExecuteBack and
		/// HandleBack clear it.
		/// </summary>
		public ShiftItemBaseViewModel ScannedShiftItem { get; set; }
		#endregion // IScannedShiftItemProvider

		#region IScannedRosterProvider

		public RosterViewModel ScannedRoster { get; set; }
		#endregion // IScannedRosterProvider

		#region IRecentListCommander

		/// <summary>
		/// Builds a new list from ModelService on every read, so ExecuteDisplayRecentList builds it
		/// up to three times.
		/// </summary>
		public List<RecentListEntryViewModel> RecentListEntries => ModelService.RecentListEntries.Select(rle => rle.CreateViewModel(AggregateService)).ToList();

		public ICommand PerformDisplayRecentList
		{
			get
			{
				return CreateCommand(ExecuteDisplayRecentList, () => CanExecuteDisplayRecentList);
			}
		}

		/// <summary>
		/// Offered only on steps that have at least one tracked element.
		/// </summary>
		public bool CanExecuteDisplayRecentList
		{
			get
			{
				return CurrentTaskTypeStep != null && CurrentTaskTypeStep.VisualElements != null && CurrentTaskTypeStep.VisualElements.Any(vm => vm.Track);
			}
		}

		/// <summary>
		/// Shows the newest 20 entries, one per line. The title carries the total count, so with 25
		/// entries the title ends in 25 and 20 lines are listed. With no entries the empty-list
		/// message is shown.
		/// </summary>
		public void ExecuteDisplayRecentList()
		{
			using (var stopwatch = new StopwatchWrapper("ExecuteDisplayRecentList"))
			{
				var message = TermValue.RecentListEmptyMessage;
				if (RecentListEntries.Count > 0)
				{
					message = string.Join("\r\n", RecentListEntries.OrderByDescending(entry => entry.CreatedDateTime).Take(20).Select(entry => entry.Text));
				}

				SendAlertMessage(
					TermValue.RecentListTitle + " " + RecentListEntries.Count.ToString(),
					message,
					NotificationType.NotSet,
					null,
					null);
			}
		}

		public string DisplayRecentListCommandText { get { return TermValue.DisplayRecentListCommandText; } }

		public string DisplayRecentListCommandImage
		{
			get
			{
				return CommandImage.DisplayRecentList;
			}
		}
		#endregion // IRecentListCommander

		/// <summary>
		/// A custom button whose text equals Previous, Quit or Next, ignoring case, runs that
		/// built-in command instead of following its navigation choice. Texts are cleared before
		/// that command runs unless CanResetCommandText is false.
		/// </summary>
		public bool ExecuteNavigationBasedOnCommandText(string commandText)
		{
			// Checks Previous, Quit and Next in that order; the result tells the caller whether a
			// built-in command ran.
			Action command = null;
			if (commandText.ToUpper() == PreviousCommandText.ToUpper())
			{
				command = ExecutePrevious;
			}
			else if (commandText.ToUpper() == QuitCommandText.ToUpper())
			{
				command = ExecuteQuit;
			}
			else if (commandText.ToUpper() == NextCommandText.ToUpper())
			{
				// Binds the parameterless ExecuteNext overload, which validates and follows the
				// step's navigation.
				command = ExecuteNext;
			}

			// Texts are emptied before the command runs so that the next step's
			// PopulateCustomButtons finds free slots.
			if (command != null && CanResetCommandText)
			{
				FirstCommandText = string.Empty;
				SecondCommandText = string.Empty;
				ThirdCommandText = string.Empty;
			}

			command?.Invoke();
			return command != null;
		}

		/// <summary>
		/// When false, the button texts stay in place after a built-in command runs.
		/// </summary>
		public bool CanResetCommandText { get; set; } = true;

		#region TaskTypeAdminViewModel
		public virtual bool CanEdit { get; set; }

		public virtual bool CanEditTaskType { get; set; }

		public virtual bool CanEditNavigation { get; set; }

		public virtual bool CanRemove { get; set; }

		public virtual bool CanExecuteEditTaskType { get { return false; } }

		public virtual bool CanExecuteExport { get { return false; } }

		public Guid XmlId { get { return TaskType.XmlId; } }

		/// <summary>
		/// These properties read through to TaskType and their setters throw, so only subclasses
		/// that override them can accept writes.
		/// </summary>
		public virtual string ReportCategory
		{
			get { return TaskType.ReportCategory; }
			set { throw new NotImplementedException(); }
		}

		public virtual string EmailImmediate
		{
			get { return TaskType.EmailImmediate; }
			set { throw new NotImplementedException(); }
		}

		public virtual string WebSiteAlert
		{
			get { return TaskType.WebSiteAlert; }
			set { throw new NotImplementedException(); }
		}

		public virtual string EmailAlertTypeName
		{
			get { return TaskType.EmailAlertTypeName; }
			set { throw new NotImplementedException(); }
		}

		public virtual string EmailImmediateAddresses
		{
			get { return TaskType.EmailImmediateAddresses; }
			set { throw new NotImplementedException(); }
		}

		public virtual bool SendResponses
		{
			get { return TaskType.SendResponses; }
			set { throw new NotImplementedException(); }
		}

		public virtual bool AdminVisible
		{
			get { return TaskType.AdminVisible; }
			set { throw new NotImplementedException(); }
		}

		public virtual string AdminGroup
		{
			get { return TaskType.AdminGroup; }
			set { throw new NotImplementedException(); }
		}

		public virtual bool CheckpointRequired
		{
			get { return TaskType.CheckpointRequired; }
			set { throw new NotImplementedException(); }
		}

		public virtual bool Visible
		{
			get { return TaskType.Visible; }
			set { throw new NotImplementedException(); }
		}

		public virtual string TextOn { get { return TermValue.DefaultTextOn; } }

		public virtual string TextOff { get { return TermValue.DefaultTextOff; } }
		#endregion // TaskTypeAdminViewModel

		#region ICloneCommander
		public ICommand PerformClone
		{
			get
			{
				return CreateCommand(ExecuteClone, () => CanExecuteClone);
			}
		}

		/// <summary>
		/// Cloning is off in this class; subclasses may override it.
		/// </summary>
		public virtual bool CanExecuteClone
		{
			get
			{
				return false;
			}
		}

		public virtual void ExecuteClone()
		{
			throw new NotImplementedException();
		}

		public string CloneCommandText { get { return TermValue.CloneCommandText; } }

		public string CloneCommandImage
		{
			get
			{
				return CommandImage.Clone;
			}
		}

		#endregion // ICloneCommander

		#region IReviewTaskTypeCommander

		public ICommand PerformReviewTaskType
		{
			get
			{
				return CreateCommand(ExecuteReviewTaskType, () => CanExecuteReviewTaskType);
			}
		}

		/// <summary>
		/// True only when the task has an id and at least one stored response with that id. All
		/// responses are fetched on each evaluation.
		/// </summary>
		public bool CanExecuteReviewTaskType
		{
			get
			{
				if (TaskXmlId != Guid.Empty && TaskingResponseService.GetTaskingResponses().Count(tr => tr.TaskXmlId == TaskXmlId) > 0)
				{
					return true;
				}

				return false;
			}
		}

		public void ExecuteReviewTaskType()
		{
			// The review view model is built for the current task id.
			SendNavigationMessage(NavigationMessageType.TaskTypeReview, new TaskTypeReviewViewModel(TaskXmlId, AggregateService));
		}

		public string ReviewTaskTypeCommandText { get { return TermValue.ReviewTaskTypeCommandText; } }

		public string ReviewTaskTypeCommandImage
		{
			get
			{
				return CommandImage.ReviewTaskType;
			}
		}
		#endregion // IReviewTaskTypeCommander

		#region IPauseCommander

		public ICommand PerformPause
		{
			get
			{
				return CreateCommand(ExecutePause, () => CanExecutePause);
			}
		}

		/// <summary>
		/// Pausing is offered only once the user has moved past the start step.
		/// </summary>
		public bool CanExecutePause
		{
			get
			{
				if (CurrentTaskTypeStep != null && CurrentTaskTypeStep.XmlId != StartStepXmlId)
				{
					return true;
				}

				return false;
			}
		}

		/// <summary>
		/// The first pause (no LastStepXmlId yet) raises every response except final completion;
		/// later pauses raise only step responses. The current step id is then recorded so that
		/// ExecuteBack skips the upload message. The current step is not pushed before the
		/// responses are raised.
		/// </summary>
		public async void ExecutePause()
		{
			if (LastStepXmlId == Guid.Empty)
			{
				await CreateResponses(GenericResponseType.AllExceptFinalCompletion);
			}
			else
			{
				await CreateResponses(GenericResponseType.Step);
			}

			LastStepXmlId = CurrentTaskTypeStep.XmlId;

			ExecuteBack();
		}

		public string PauseCommandText { get { return TermValue.PauseCommandText; } }

		public string PauseCommandImage
		{
			get
			{
				return CommandImage.Pause;
			}
		}
		#endregion // IPauseCommander

		#region ITaskTypeReviewProvider
		/// <summary>
		/// The setter persists TaskType through ModelService only when the id actually changes.
		/// </summary>
		public Guid TaskXmlId
		{
			get { return TaskType.TaskXmlId; }
			set
			{
				if (TaskType.TaskXmlId != value)
				{
					TaskType.TaskXmlId = value;
					ModelService.Update(TaskType);
				}
			}
		}

		/// <summary>
		/// Empty means the task was never paused; ExecuteBack and ExecutePause branch on this.
		/// </summary>
		public Guid LastStepXmlId
		{
			get { return TaskType.LastStepXmlId; }
			set
			{
				if (TaskType.LastStepXmlId != value)
				{
					TaskType.LastStepXmlId = value;
					ModelService.Update(TaskType);
				}
			}
		}

		public virtual TaskTypePrivacyLevel PrivacyLevel
		{
			get { return TaskType.PrivacyLevel; }
			set { throw new NotImplementedException(); }
		}

		public virtual bool Exported
		{
			get { return TaskType.Exported; }
			set { throw new NotImplementedException(); }
		}

		public virtual DateTime LastExportDateTime
		{
			get { return TaskType.LastExportDateTime; }
			set { throw new NotImplementedException(); }
		}

		public virtual bool VisualElementGroup
		{
			get { return TaskType.VisualElementGroup; }
			set { throw new NotImplementedException(); }
		}

		#endregion // ITaskTypeReviewProvider

		/// <summary>
		/// Shows the position as "n of m", where n is the stack count plus one and m counts every
		/// step except the cancel step. Example: 2 steps left behind and 6 steps, one of them the
		/// cancel step, give "3 of 5". Loop copies raise m as they are added.
		/// </summary>
		public string NavigationOverview
		{
			get
			{
				if (NavigationStack != null)
				{
					return $"{NavigationStack.Count + 1} of {TaskTypeSteps.Count(step => step.XmlId != CancelStepXmlId)}";
				}
				return string.Empty;
			}
		}

		public virtual bool CloneableSteps
		{
			get { return TaskType.CloneableSteps; }
			set { throw new NotImplementedException(); }
		}
	}
	#endregion

}
