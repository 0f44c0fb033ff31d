using System;
using System.Linq;
using System.Windows.Input;
using Mango.Domain.Xml;
using Quavilix.Sorbet.Model;
using Quavilix.Sorbet.Service;
using Quavilix.Sorbet.Service.Interfaces;
using Quavilix.Sorbet.ViewModel.Interfaces;
using Quavilix.Sorbet.ViewModel.Interfaces.Commanders;

namespace Quavilix.Sorbet.ViewModel
{
    /// <summary>
    /// Represents the view-model of an individual RunSheetJobActivity.
    /// </summary>
    public class RunSheetJobActivityViewModel : ExtendedViewModelBase, IOpenTaskTypeCommander, IOpenSmartDocCommander
    {
        #region Constructors

        /// <summary>
        /// Instantiates an instance of RunSheetJobActivityViewModel with the
        /// specified parameters.
        /// </summary>
        /// <param name="runSheetJobActivity">The activity.</param>
        /// <param name="runSheetJobViewModel">The job view-model.</param>
        /// <param name="aggregateService">The aggregate service.</param>
        public RunSheetJobActivityViewModel(
            RunSheetJobActivity runSheetJobActivity,
            RunSheetJobViewModel runSheetJobViewModel,
            IAggregateService aggregateService)
            : base(aggregateService)
        {
            _runSheetJobActivity = runSheetJobActivity;
            _runSheetJobViewModel = runSheetJobViewModel;
        }

        #endregion

        #region Instance data

        private readonly RunSheetJobActivity _runSheetJobActivity;
        private readonly RunSheetJobViewModel _runSheetJobViewModel;

        /// <summary>
        /// Set by callers on a placeholder instance that stands in when a job has no activities.
        /// </summary>
        private bool _isFake;

        private SmartDocViewModel _smartDocViewModel;

        private TaskType _taskType;

        private ShiftItemBaseViewModel _shiftItemViewModel;

        private ShiftItemBase _shiftItem;

        #endregion

        #region Public interface

        /// <summary>
        /// Gets or sets whether this instance of RunSheetJobActivityViewModel
        /// is just a "fake", to be used when no activities are present.
        /// </summary>
        public bool IsFake
        {
            get
            {
                return _isFake;
            }

            set
            {
                _isFake = value;
                RaisePropertyChanged(nameof(IsFake));
            }
        }

        /// <summary>
        /// Gets the name label text.
        /// </summary>
        public string NameLabelText => TermValue.NameLabelText;

        /// <summary>
        /// Gets the name text.
        /// </summary>
        public string NameText => _runSheetJobActivity.Name;

        /// <summary>
        /// Gets the comments label text.
        /// </summary>
        public string CommentsLabelText => TermValue.CommentsLabelText;

        /// <summary>
        /// Gets the comments text.
        /// </summary>
        public string CommentsText => _runSheetJobActivity.Comments;

        /// <summary>
        /// Gets the start date time label text.
        /// </summary>
        public string StartDateTimeLabelText => TermValue.StartDateTimeLabelText;

        /// <summary>
        /// Gets the start date time text.
        /// </summary>
        public string StartDateTimeText => _runSheetJobActivity.StartDateTime.ToString("g");

        /// <summary>
        /// Gets the end date time label text.
        /// </summary>
        public string EndDateTimeLabelText => TermValue.EndDateTimeLabelText;

        /// <summary>
        /// Gets the end date time text.
        /// </summary>
        public string EndDateTimeText => _runSheetJobActivity.EndDateTime.ToString("g");

        /// <summary>
        /// Gets the task type Xml identifier.
        /// </summary>
        public Guid TaskTypeXmlId => _runSheetJobActivity.TaskTypeXmlId;

        /// <summary>
        /// Gets the Xml identifier.
        /// </summary>
        public Guid XmlId => _runSheetJobActivity.XmlId;

        /// <summary>
        /// Gets the smart doc view model.
        /// </summary>
        public SmartDocViewModel SmartDocViewModel
        {
            get
            {
                // Built only once, and only if the activity has a smart doc. Otherwise this
                // returns null, which disables the open-smart-doc command.
                if (_smartDocViewModel == null
                    && _runSheetJobActivity.SmartDoc != null)
                {
                    _smartDocViewModel = new SmartDocViewModel(
                        _runSheetJobActivity.SmartDoc,
                        _runSheetJobViewModel,
                        AggregateService);
                }

                return _smartDocViewModel;
            }
        }

        /// <summary>
        /// Gets the task type.
        /// </summary>
        public TaskType TaskType
        {
            get
            {
                // An empty TaskTypeXmlId means the activity has no task form, so no lookup is
                // made. If no task type matches, the null result is not cached, and the lookup is
                // retried on the next read.
                if (_taskType == null
                    && TaskTypeXmlId != Guid.Empty)
                {
                    _taskType = 
                        ModelService.TaskTypes.FirstOrDefault(x => 
                            x.XmlId == TaskTypeXmlId);
                }

                return _taskType;
            }
        }

        /// <summary>
        /// Gets the open task type command.
        /// </summary>
        public ICommand PerformOpenTaskType
        {
            get
            {
                return CreateCommand(
                    ExecuteOpenTaskType,
                    () => CanExecuteOpenTaskType);
            }
        }

        /// <summary>
        /// Gets whether the open task type command can be executed.
        /// </summary>
        public bool CanExecuteOpenTaskType => TaskTypeXmlId != Guid.Empty;

        /// <summary>
        /// Executes the open task type command.
        /// </summary>
        public void ExecuteOpenTaskType()
        {
            _runSheetJobViewModel.IsBusy = true;

            // The 1 ms delay lets the busy indicator set above take effect before the task form is
            // built and navigated to, which may take a while.
            DelayedActionService.ProcessDelayedAction(TimeSpan.FromMilliseconds(1), () =>
            {
                if (TaskType != null)
                {
                    var viewModel =
                        Extensions.CreateViewModel(
                            TaskType,
                            AggregateService,
                            this);

                    if (viewModel != null)
                    {
                        // Hands the form the child shift-item view model, so that when a
                        // checkpoint is present the form sees it through that child.
                        viewModel.ScannedShiftItem = ShiftItemViewModel;

                        // Runs when the task form finishes. The order matters: the response is
                        // raised first, then the item is marked complete, and only then is an
                        // upload requested, so the upload carries both.
                        viewModel.FinishAction = () =>
                        {
                            TaskingResponseService.RaiseSmartFormResponse(ShiftItem);
                            ModelService.MarkShiftItemAsComplete(ShiftItem);
                            SendActionMessage(ActionMessageType.Upload);
                        };

                        viewModel?.NavigateToTaskType();

                        // Set after navigation has been started, so the form's back command
                        // returns to the previous page.
                        viewModel.ExecuteBackNavigationMessageType = NavigationMessageType.GoBack;
                    }
                }

                // Runs whether or not a task type or view model was found, so the job view stays
                // usable when the lookup fails.
                _runSheetJobViewModel.IsBusy = false;
            });
        }

        /// <summary>
        /// Gets the open task type command text.
        /// </summary>
        public string OpenTaskTypeCommandText
        {
            get
            {
                if (TaskType == null)
                {
                    return string.Empty;
                }

                return TaskType.Name;
            }
        }

        /// <summary>
        /// Gets the open task type command image.
        /// </summary>
        public string OpenTaskTypeCommandImage => Images.CommandImage.OpenTaskType;

        /// <summary>
        /// Gets the perform open smart doc.
        /// </summary>
        public ICommand PerformOpenSmartDoc
        {
            get
            {
                return CreateCommand(
                    ExecuteOpenSmartDoc,
                    () => CanExecuteOpenSmartDoc);
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance can execute open smart doc.
        /// </summary>
        public bool CanExecuteOpenSmartDoc => SmartDocViewModel != null;

        /// <summary>
        /// Executes the open smart doc.
        /// </summary>
        public void ExecuteOpenSmartDoc()
        {
            _runSheetJobViewModel.IsBusy = true;

            // Same 1 ms deferral as the task-type command, so the busy indicator appears before
            // the document opens.
            DelayedActionService.ProcessDelayedAction(TimeSpan.FromMilliseconds(1), () =>
            {
                if (SmartDocViewModel != null)
                {
                    // Replaced on every open, so only the most recent handler runs when the
                    // document is done. Like the task form, it raises the response, marks the item
                    // complete and then requests an upload.
                    SmartDocViewModel.DoneAction = () =>
                    {
                        TaskingResponseService.RaiseSmartDocResponse(ShiftItem);
                        ModelService.MarkShiftItemAsComplete(ShiftItem);
                        SendActionMessage(ActionMessageType.Upload);
                    };
                    SmartDocViewModel.PerformOpen.Execute(null);
                }
            });
        }

        /// <summary>
        /// Gets the open smart doc command text.
        /// </summary>
        public string OpenSmartDocCommandText => SmartDocViewModel == null ? string.Empty : SmartDocViewModel.Name;

        /// <summary>
        /// Gets the open smart doc command image.
        /// </summary>
        public string OpenSmartDocCommandImage => Images.CommandImage.OpenSmartDoc;

        /// <summary>
        /// Gets the check point.
        /// </summary>
        public CheckPoint Checkpoint => _runSheetJobActivity.CheckPoint;

        /// <summary>
        /// Created lazily on first read. Reading it may insert a shift item and a shift item state
        /// into the store.
        /// </summary>
        public ShiftItemBaseViewModel ShiftItemViewModel
        {
            get
            {
                if (_shiftItemViewModel == null)
                {
                    _shiftItemViewModel = CreateShiftItemBaseViewModel(_runSheetJobActivity);
                }

                return _shiftItemViewModel;
            }
        }

        /// <summary>
        /// Builds a two-level tree: a checked parent with a single child. The child is returned,
        /// and the parent is reachable through its Parent property.
        /// </summary>
        private ShiftItemBaseViewModel CreateShiftItemBaseViewModel(RunSheetJobActivity activity)
        {
            var shiftItemBase = CreateShiftItemBase(activity);

            var childShiftItemBaseViewModel = new ShiftItemBaseViewModel(shiftItemBase, AggregateService, _runSheetJobViewModel)
            {
                IsChild = true
            };

            // With a checkpoint, the child built just above is discarded and rebuilt with the
            // checkpoint. Both versions wrap the same shift item.
            if (activity.CheckPoint != null)
            {
                childShiftItemBaseViewModel = new ShiftItemBaseViewModel(shiftItemBase, activity.CheckPoint, AggregateService, _runSheetJobViewModel)
                {
                    IsChild = true
                };
            }

            var parentShiftItemBaseViewModel = new ShiftItemBaseViewModel(shiftItemBase, AggregateService, _runSheetJobViewModel)
            {
                IsChild = false
            };

            parentShiftItemBaseViewModel.Children.Add(childShiftItemBaseViewModel);
            childShiftItemBaseViewModel.Parent = parentShiftItemBaseViewModel;

            // Checking the parent marks the activity as selected within the tree.
            parentShiftItemBaseViewModel.IsChecked = true;

            return childShiftItemBaseViewModel;
        }

        /// <summary>
        /// Created lazily on first read and cached afterwards. This builds its object through its
        /// own lookup, separately from ShiftItemViewModel.
        /// </summary>
        public ShiftItemBase ShiftItem
        {
            get
            {
                if (_shiftItem == null)
                {
                    _shiftItem = CreateShiftItemBase(_runSheetJobActivity);
                }

                return _shiftItem;
            }
        }

        /// <summary>
        /// Finds or creates the stored shift item whose XmlId matches the activity, then finds or
        /// creates its state, so the result always has a non-null State. New rows are inserted into
        /// the store right away, so calling this again returns the stored rows rather than adding
        /// duplicates.
        /// </summary>
        private ShiftItemBase CreateShiftItemBase(RunSheetJobActivity activity)
        {
            var shiftItemBase = ModelService.GetShiftItems().FirstOrDefault(x => x.XmlId == activity.XmlId);

            if (shiftItemBase == null)
            {
                shiftItemBase = new ShiftItemBase
                {
                    XmlId = activity.XmlId,
                    CallType = activity.CallType
                };

                ModelService.Insert(shiftItemBase);
            }

            var shiftItemState = 
                ModelService.GetShiftItemStates().FirstOrDefault(x => x.ShiftItemXmlId == shiftItemBase.XmlId);

            if (shiftItemState == null)
            {
                shiftItemState = new ShiftItemState
                {
                    ShiftItemXmlId = shiftItemBase.XmlId
                };

                ModelService.Insert(shiftItemState);
            }

            // State is attached in memory here on every call, including for items that were
            // already stored.
            shiftItemBase.State = shiftItemState;

            return shiftItemBase;
        }

        /// <summary>
        /// Gets the checkpoint label text.
        /// </summary>
        public string CheckpointLabelText => TermValue.CheckpointLabelText;

        /// <summary>
        /// Gets the smart form label text.
        /// </summary>
        public string SmartFormLabelText => TermValue.SmartFormLabelText;

        /// <summary>
        /// Gets the smart doc label text.
        /// </summary>
        public string SmartDocLabelText => TermValue.SmartDocLabelText;

        /// <summary>
        /// Gets whether the activity has been completed.
        /// </summary>
        public bool IsCompleted =>
            ShiftItemViewModel?.ShiftItem?.State != null
            && ShiftItemViewModel.ShiftItem.State.IsCompleted;

        #endregion
    }
}
