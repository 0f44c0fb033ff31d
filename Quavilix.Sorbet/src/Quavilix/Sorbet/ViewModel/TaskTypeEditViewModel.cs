/*
 * Edits a task type whose steps hold visual elements and navigation choices: it handles mode
 * toggles, element creation, step cloning and removal, export, and adding a copy. Each mode toggle
 * (edit, chain, bind, reorder, switch, clone) is pushed by a SetCan* helper into three places at
 * once: the current step view model, each of its element view models, and this object's own flag.
 * Each Execute* toggle flips one mode and forces the others off. Structural edits change the
 * TaskType model, save it through ModelService.SetTaskType, then call Update, which reloads the
 * task type, drops the step view models and re-applies the flags. Export and add share
 * PrepareForExport, PopulateLookups and AssignFromLookups, which give a task type and its chained
 * task types fresh ids through four old-to-new lookups before a final pass rewrites
 * cross-references.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Task = System.Threading.Tasks.Task;
using System.Windows.Input;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Mango.Domain.Xml;
using Quavilix.Sorbet.Model;
using Quavilix.Sorbet.MangoModel;
using Quavilix.Sorbet.Service;
using Quavilix.Sorbet.Service.Interfaces;
using Quavilix.Sorbet.ViewModel.Interfaces.Commanders;
using Quavilix.Sorbet.ViewModel.Helpers;
using Quavilix.Sorbet.ViewModel.Interfaces.Handlers;

namespace Quavilix.Sorbet.ViewModel
{
    public class TaskTypeEditViewModel : TaskTypeViewModel, 
        IEditCommander, 
        IExportCommander, 
        IDoneCommander,
        IEditTaskTypeCommander, 
        IConfirmCommander, 
        IToggleCanChainCommander, 
        IToggleCanBindCommander, 
        IToggleCanReorderCommander,
        IEditNavigationCommander, 
        IToggleCanSwitchCommander,
        IRemoveTaskTypeCommander,
        IRemoveVisualElementsCommander,
        IAddCommander,
        IToggleCanCloneCommander,
        IRemoveTaskTypeStepCommander,
        IToggleCanShowInReportsCommander
    {
        #region private fields

        /// <summary>
        /// Mode flags for this view model. The matching SetCan* helper mirrors each one onto the
        /// current step view model and all of its element view models. Each property setter raises
        /// change notices for the commands, texts and images that read the flag.
        /// </summary>
        private bool _canEdit;
        private bool _canEditTaskType;
        private bool _canEditNavigation;
        private bool _canChain;
        private bool _canBind;
        private bool _canSwitch;
        private bool _canClone;
        private bool _canReorder;

        /// <summary>
        /// Option lists and selected indexes for the two pickers. The lists are filled lazily from
        /// enum values. The index setters write the chosen value back into TaskType, which saves
        /// it.
        /// </summary>
        private ObservableCollection<EmailImmediateOption> _emailImmediateOptions;
        private int _emailImmediateOptionIndex;
        private ObservableCollection<TaskTypePrivacyLevel> _privacyLevels;
        private int _privacyLevelIndex;
        /// <summary>
        /// Backing field for AdvancedNavigation; changing that property discards the current step
        /// view models.
        /// </summary>
        private bool _advancedNavigation;

        #endregion

        #region events

        /// <summary>
        /// Raised with this instance after CanEdit, CanEditTaskType or CanEditNavigation actually
        /// changes, never on a repeated assignment of the same value.
        /// </summary>
        public event Action<TaskTypeEditViewModel> CanEditChanged;
        public event Action<TaskTypeEditViewModel> CanEditTaskTypeChanged;
        public event Action<TaskTypeEditViewModel> CanEditNavigationChanged;

        #endregion

        public TaskTypeEditViewModel(TaskType taskType, IAggregateService aggregateService, IBusyHandler busyHandler) : base(taskType, aggregateService, busyHandler)
        {
            
        }

        #region display and behaviour control properties

        /// <summary>
        /// The command pairs ExecuteEdit with CanExecuteEdit, which is always true, so edit mode
        /// can always be entered.
        /// </summary>
        public ICommand PerformEdit
        {
            get
            {
                return CreateCommand(ExecuteEdit, () => CanExecuteEdit);
            }
        }
        
        /// <summary>
        /// The setter acts only on a real change. Besides its own notice it raises
        /// CanExecuteToggleCanChain, whose getter returns CanEdit. Only then does it fire
        /// CanEditChanged, so listeners read the new value.
        /// </summary>
        public override bool CanEdit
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
                    RaisePropertyChanged(PropertyNameHelper.GetPropertyName(() => CanEdit));
                    RaisePropertyChanged(() => CanExecuteToggleCanChain);
                    CanEditChanged?.Invoke(this);
                }
            }
        }

        /// <summary>
        /// The command text, the command image, CanEditTaskTypePlus, TextOn and TextOff all read
        /// this flag. Each gets a change notice before CanEditTaskTypeChanged fires.
        /// </summary>
        public override bool CanEditTaskType
        {
            get
            {
                return _canEditTaskType;
            }
            set
            {
                if (value != _canEditTaskType)
                {
                    _canEditTaskType = value;
                    RaisePropertyChanged(PropertyNameHelper.GetPropertyName(() => CanEditTaskType));
                    RaisePropertyChanged(() => EditTaskTypeCommandImage);
                    RaisePropertyChanged(() => EditTaskTypeCommandText);
                    RaisePropertyChanged(() => CanEditTaskTypePlus);
                    RaisePropertyChanged(() => TextOn);
                    RaisePropertyChanged(() => TextOff);
                    CanEditTaskTypeChanged?.Invoke(this);
                }
            }
        }

        /// <summary>
        /// Follows the same pattern as CanEditTaskType. The navigation command's text and image,
        /// CanEditTaskTypePlus and TextOn/TextOff depend on this flag, so all are refreshed on a
        /// real change.
        /// </summary>
        public override bool CanEditNavigation
        {
            get
            {
                return _canEditNavigation;
            }
            set
            {
                if (value != _canEditNavigation)
                {
                    _canEditNavigation = value;
                    RaisePropertyChanged(PropertyNameHelper.GetPropertyName(() => CanEditNavigation));
                    RaisePropertyChanged(() => EditNavigationCommandImage);
                    RaisePropertyChanged(() => EditNavigationCommandText);
                    RaisePropertyChanged(() => CanEditTaskTypePlus);
                    RaisePropertyChanged(() => TextOn);
                    RaisePropertyChanged(() => TextOff);
                    CanEditNavigationChanged?.Invoke(this);
                }
            }
        }

        /// <summary>
        /// Starts true. The setter raises a notice only when the value really changes.
        /// </summary>
        private bool _canShow = true;
        public bool CanShow 
        {
            get
            {
                return _canShow;
            }
            set
            {
                if (_canShow != value) {
                    _canShow = value;
                    RaisePropertyChanged(PropertyNameHelper.GetPropertyName(() => CanShow));
                }
            }
        }
        #region conviniences

        /// <summary>
        /// True while either the task type details or the navigation are being edited. Both of
        /// those setters raise a notice for this property, so it never goes stale.
        /// </summary>
        public virtual bool CanEditTaskTypePlus
        {
            get
            {
                return (CanEditTaskType || CanEditNavigation);
            }
        }

        #endregion
        #endregion

        #region IEditCommander

        public bool CanExecuteEdit
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Turns edit mode on for the current step, each of its element view models and this object
        /// together, then requests a reset. A step flagged UpdateRequired, such as after bulk
        /// element removal, is rebuilt and the flag cleared; otherwise a CurrentTaskTypeStep notice
        /// alone redraws it.
        /// </summary>
        public void ExecuteEdit()
        {
            SetCanEdit(true);
            RaiseResetRequired();
            if (CurrentTaskTypeEditStep.UpdateRequired)
            {
                CurrentTaskTypeEditStep.Update();
                CurrentTaskTypeEditStep.UpdateRequired = false;
            }
            else
            {
                RaisePropertyChanged(() => CurrentTaskTypeStep);
            }
        }

        public string EditCommandText
        {
            get
            {
                return TermValue.EditCommandText;
            }
        }
        #region visuals

        public string EditCommandImage
        {
            get
            {
                return Images.CommandImage.Edit;
            }
        }

        #endregion

        #endregion

        #region helpers

        /// <summary>
        /// A value forces every target to that value; null flips each target's own flag, so targets
        /// that differed before still differ afterwards. The step argument defaults to
        /// CurrentTaskTypeEditStep, which is also where Update's calls land when no rebuilt step
        /// matches.
        /// </summary>
        private void SetCanEdit(bool? canEdit = null, TaskTypeStepEditViewModel taskTypeStepEditViewModel=null)
        {
            if (taskTypeStepEditViewModel == null)
            {
                taskTypeStepEditViewModel = CurrentTaskTypeEditStep;
            }
            if (canEdit.HasValue)
            {
                taskTypeStepEditViewModel.CanEdit = canEdit.Value;
            }
            else
            {
                taskTypeStepEditViewModel.CanEdit = !taskTypeStepEditViewModel.CanEdit;
            }
            // ReSharper disable once InconsistentNaming
            foreach (var VEVM in taskTypeStepEditViewModel.VisualElementsForEdit)
            {
                if (canEdit.HasValue)
                {
                    VEVM.CanEdit = canEdit.Value;
                }
                else
                {
                    VEVM.CanEdit = !VEVM.CanEdit;
                }
            }
            if (canEdit.HasValue)
            {
                CanEdit = canEdit.Value;
            }
            else
            {
                CanEdit = !CanEdit;
            }
        }
        #endregion

        #region IExportCommander

        public ICommand PerformExport
        {
            get
            {
                return CreateCommand(ExecuteExport, () => CanExecuteExport);
            }
        }

        public override bool CanExecuteExport
        {
            get
            {
                // Export requires one of two things: the designer is allowed, or the task type
                // came from the designer. In addition, no navigation choice anywhere in the model
                // may chain into this task type; ChainedTaskTypesCount counts such choices on
                // every read.
                return (AllowSmartFormDesigner || TaskType.Origin == OriginType.Designer) && ChainedTaskTypesCount == 0;
            }
        }

        /// <summary>
        /// Old-to-new id maps for task types, steps, visual elements and chain links. ExecuteExport
        /// and ExecuteAdd replace all four with empty maps at the start of each run.
        /// PopulateLookups fills them and AssignFromLookups reads them, so they must exist before
        /// either is called.
        /// </summary>
        public Dictionary<Guid,Guid> TaskTypeXmlIdLookup { get; set; }
        public Dictionary<Guid, Guid> TaskTypeStepXmlIdLookup { get; set; }
        public Dictionary<Guid, Guid> VisualElementXmlIdLookup { get; set; }
        public Dictionary<Guid, Guid> ChainXmlIdLookup { get; set; }

        /// <summary>
        /// Prepares the task type and every task type reachable through chained navigation, gives
        /// them fresh ids, hands them to the tasking response service and sends an upload message.
        /// The callback passed with the success alert refreshes both form lists and stamps the
        /// stored task type as exported.
        /// </summary>
        public async void ExecuteExport()
        {
            using (new IsBusyWrapper(this))
            {
                // Captured before PrepareForExport rewrites TaskType.XmlId, so the alert callback
                // looks the task type up by the id it held before export.
                Guid taskTypeXmlId = TaskType.XmlId;
                TaskTypeXmlIdLookup = new Dictionary<Guid, Guid>();
                TaskTypeStepXmlIdLookup = new Dictionary<Guid, Guid>();
                VisualElementXmlIdLookup = new Dictionary<Guid, Guid>();
                ChainXmlIdLookup = new Dictionary<Guid, Guid>();
                var taskTypes = new List<TaskType>();
                // ReSharper disable once RedundantAssignment
                List<Guid> chainTaskTypeXmlIds;

                // One fresh admin group string is shared by the base task type and every chained
                // one, giving the whole exported set the same AdminGroup.
                string adminGroup = Guid.NewGuid().ToString();

                // ReSharper disable once InconsistentNaming
                var baseTT = TaskType;
                if (baseTT != null)
                {
                    // The base task type gets new ids here. Its navigation choices still name
                    // chained task types by their old ids, because those ids are not yet keys in
                    // TaskTypeXmlIdLookup. That lets GetChainTaskTypeXmlIds find the chained task
                    // types in ModelService.TaskTypes.
                    PrepareForExport(baseTT, adminGroup);
                    taskTypes.Add(baseTT);
                    chainTaskTypeXmlIds = new List<Guid>();
                    // GetChainTaskTypeXmlIds fills and returns the very list it is given, so the
                    // reassignment keeps the same list object.
                    chainTaskTypeXmlIds = GetChainTaskTypeXmlIds(baseTT, chainTaskTypeXmlIds);
                    foreach (var chainTaskTypeXmlId in chainTaskTypeXmlIds)
                    {
                        // Chained ids with no matching task type in the model are skipped and take
                        // no part in the export.
                        var chainTT = ModelService.TaskTypes.FirstOrDefault(tt => tt.XmlId == chainTaskTypeXmlId);
                        if (chainTT != null)
                        {
                            // Chained task types get AdminVisible false, while the base task type
                            // keeps the default of true.
                            PrepareForExport(chainTT, adminGroup, false);
                            taskTypes.Add(chainTT);
                        }
                    }
                    // This second pass runs after every task type has been prepared, so references
                    // to a chained task type, step or element now find that target's new id.
                    // Example: the base holds chain id C, and preparing the chained type adds
                    // C→C2, so this pass sets the reference to C2. Ids already rewritten are fresh
                    // guids, not lookup keys, and stay unchanged.
                    foreach (var taskType in taskTypes)
                    {
                        AssignFromLookups(taskType);
                    }
                    TaskingResponseService.RaiseTaskTypesResponse(taskTypes);
                    SendActionMessage(ActionMessageType.Upload);
                    // The callback passed with the alert refreshes the edit and plain form lists.
                    // It then sets Exported and LastExportDateTime (local time) on the task type
                    // found by the pre-export id and saves it with ModelService.Update.
                    SendAlertMessage("Export Successful", String.Format("{0} Exported Successfully", baseTT.Title), async () =>
                    {
                        this.SendActionMessage<SmartFormsEditViewModel>(ActionMessageType.Refresh);
                        this.SendActionMessage<SmartFormsViewModel>(ActionMessageType.Refresh);
                        var taskTypeToExport = ModelService.TaskTypes.FirstOrDefault(tt => tt.XmlId == taskTypeXmlId);
                        if (taskTypeToExport != null)
                        {
                            taskTypeToExport.Exported = true;
                            taskTypeToExport.LastExportDateTime = DateTime.Now;
                            ModelService.Update(taskTypeToExport);
                        }
                    });
                }
            }
        }

        /// <summary>
        /// A depth-first walk over every step's navigation choices. It collects each chained task
        /// type id once into the shared list and recurses into that task type's steps. The Contains
        /// check both removes duplicates and stops cycles: if B chains to C and C back to B, B is
        /// listed, then C is listed, and the walk into C finds B already present and stops.
        /// </summary>
        private List<Guid> GetChainTaskTypeXmlIds(TaskType baseTaskType, List<Guid> chainTaskTypeXmlIds)
        {
            foreach (TaskTypeStep step in baseTaskType.Steps)
            {
                if (step.Navigation != null)
                {
                    foreach (TaskTypeStepNavigationChoice navigationChoice in step.Navigation)
                    {
                        if (!chainTaskTypeXmlIds.Contains(navigationChoice.ChainTaskTypeXmlId))
                        {
                            chainTaskTypeXmlIds.Add(navigationChoice.ChainTaskTypeXmlId);
                            var chainedBaseTt =
                                ModelService.TaskTypes.FirstOrDefault(tt => tt.XmlId == navigationChoice.ChainTaskTypeXmlId);
                            if (chainedBaseTt != null)
                            {
                                GetChainTaskTypeXmlIds(chainedBaseTt, chainTaskTypeXmlIds);
                            }
                        }
                    }
                }
            }
            return chainTaskTypeXmlIds;
        }

        /// <summary>
        /// Gives the task type fresh ids, a random Name, the shared admin group and the visibility
        /// flag, then prunes empty steps. New ids must be allocated by PopulateLookups before
        /// AssignFromLookups rewrites them. CleanUp runs last, so it compares navigation targets
        /// against step ids that were both already rewritten.
        /// </summary>
        private void PrepareForExport(TaskType taskType, string adminGroup = "", bool adminVisible = true)
        {
            PopulateLookups(taskType);
            AssignFromLookups(taskType);
            taskType.Name = Guid.NewGuid().ToString();
            taskType.AdminGroup = adminGroup;
            taskType.AdminVisible = adminVisible;

            CleanUp(taskType);
        }

        /// <summary>
        /// Removes steps whose VisualElements list exists but is empty; a step with a null list is
        /// kept. It also removes every navigation choice, in any step, that targets one of those
        /// steps. Example: S1 has three elements, S2 has none, and S1 links to S2, so S2 and the
        /// S1→S2 choice are removed.
        /// </summary>
        private void CleanUp(TaskType taskType)
        {
            // ReSharper disable once RedundantAssignment
            List<TaskTypeStep> taskTypeStepsToRemove = new List<TaskTypeStep>();
            List<TaskTypeStepNavigationChoice> navigationChoicesToRemove = new List<TaskTypeStepNavigationChoice>();

            foreach (TaskTypeStep taskTypeStep in taskType.Steps)
            {
                if (taskTypeStep.VisualElements != null)
                {
                    if (taskTypeStep.VisualElements.Count == 0)
                    {
                        taskTypeStepsToRemove.Add(taskTypeStep);
                    }
                }
            }

            foreach (TaskTypeStep currentStep in taskType.Steps)
            {
                if (currentStep.Navigation != null)
                {
                    foreach (TaskTypeStepNavigationChoice navigationChoice in currentStep.Navigation)
                    {
                        if (taskTypeStepsToRemove.FirstOrDefault(s => s.XmlId == navigationChoice.StepXmlId)!=null)
                        {
                            navigationChoicesToRemove.Add(navigationChoice);
                        }
                    }
                }
            }
            // Each collected choice is removed from every step's list; List.Remove on a list that
            // lacks the item just returns false.
            foreach (TaskTypeStepNavigationChoice navigationChoice in navigationChoicesToRemove)
            {
                foreach (TaskTypeStep step in taskType.Steps)
                {
                    step.Navigation?.Remove(navigationChoice);
                }
            }

            foreach (TaskTypeStep taskTypeStepToRemove in taskTypeStepsToRemove)
            {
                taskType.Steps.Remove(taskTypeStepToRemove);
            }
        }

        /// <summary>
        /// Rewrites every id in the task type that has an entry in the lookups and leaves ids
        /// without an entry unchanged. It also renumbers each step's elements. Because keys are old
        /// ids and values are fresh guids, a second call leaves already-rewritten ids alone.
        /// </summary>
        private void AssignFromLookups(TaskType taskType)
        {
            if (TaskTypeXmlIdLookup.ContainsKey(taskType.XmlId))
            {
                taskType.XmlId = TaskTypeXmlIdLookup[taskType.XmlId];
            }
            foreach (TaskTypeStep step in taskType.Steps)
            {
                if (TaskTypeStepXmlIdLookup.ContainsKey(step.XmlId))
                {
                    step.XmlId = TaskTypeStepXmlIdLookup[step.XmlId];
                }
                if (TaskTypeXmlIdLookup.ContainsKey(step.TaskTypeXmlId))
                {
                    step.TaskTypeXmlId = TaskTypeXmlIdLookup[step.TaskTypeXmlId];
                }
                if (step.Navigation != null)
                {
                    foreach (TaskTypeStepNavigationChoice navigationChoice in step.Navigation)
                    {
                        Guid xmlId;
                        // SourceVisualElementXmlId is stored as a string, so it is parsed first. A
                        // value that does not parse as a guid is left untouched.
                        if (Guid.TryParse(navigationChoice.SourceVisualElementXmlId, out xmlId))
                        {
                            if (VisualElementXmlIdLookup.ContainsKey(xmlId))
                            {
                                navigationChoice.SourceVisualElementXmlId = VisualElementXmlIdLookup[xmlId].ToString();
                            }
                        }
                        if (TaskTypeStepXmlIdLookup.ContainsKey(navigationChoice.StepXmlId))
                        {
                            navigationChoice.StepXmlId = TaskTypeStepXmlIdLookup[navigationChoice.StepXmlId];
                        }
                        if (TaskTypeXmlIdLookup.ContainsKey(navigationChoice.ChainTaskTypeXmlId))
                        {
                            navigationChoice.ChainTaskTypeXmlId = TaskTypeXmlIdLookup[navigationChoice.ChainTaskTypeXmlId];
                        }
                    }
                }
                if (step.VisualElements != null)
                {
                    // Elements are renumbered 10, 20, 30 and so on in their current Sequence
                    // order, leaving gaps of ten. Example: sequences 5, 40, 12 become 10, 30, 20
                    // respectively. OrderBy sorts the whole set before yielding, so changing
                    // Sequence inside the loop does not disturb the walk.
                    int sequenceCounter = 10;
                    foreach (VisualElement visualElement in step.VisualElements.OrderBy(ve => ve.Sequence))
                    {
                        visualElement.Sequence = sequenceCounter;
                        sequenceCounter += 10;

                        // Each bind's target element id follows that element to its new id, which
                        // keeps binds pointing at the right element after the rewrite.
                        if (visualElement.VisualElementBinds != null)
                        {
                            foreach (VisualElementBind visualElementBind in visualElement.VisualElementBinds)
                            {
                                if (VisualElementXmlIdLookup.ContainsKey(visualElementBind.VisualElementXmlId))
                                {
                                    visualElementBind.VisualElementXmlId = VisualElementXmlIdLookup[visualElementBind.VisualElementXmlId];
                                }
                            }
                        }
                        // Chain and chain-forward ids share one lookup, so both ends of a link
                        // between two elements receive the same new id.
                        if (ChainXmlIdLookup.ContainsKey(visualElement.ChainXmlId))
                        {
                            visualElement.ChainXmlId = ChainXmlIdLookup[visualElement.ChainXmlId];
                        }
                        if (ChainXmlIdLookup.ContainsKey(visualElement.ChainForwardXmlId))
                        {
                            visualElement.ChainForwardXmlId = ChainXmlIdLookup[visualElement.ChainForwardXmlId];
                        }
                        if (VisualElementXmlIdLookup.ContainsKey(visualElement.XmlId))
                        {
                            visualElement.XmlId = VisualElementXmlIdLookup[visualElement.XmlId];
                        }
                    }
                }

            }
            // The start and cancel step pointers are rewritten through the step lookup so they
            // still name the same steps.
            if (TaskTypeStepXmlIdLookup.ContainsKey(taskType.StartStepXmlId))
            {
                taskType.StartStepXmlId = TaskTypeStepXmlIdLookup[taskType.StartStepXmlId];
            }
            if (TaskTypeStepXmlIdLookup.ContainsKey(taskType.CancelStepXmlId))
            {
                taskType.CancelStepXmlId = TaskTypeStepXmlIdLookup[taskType.CancelStepXmlId];
            }

        }

        /// <summary>
        /// Allocates a new guid for the task type, each step, each element, and each chain or
        /// chain-forward id that is not Guid.Empty. It never replaces an existing entry, which lets
        /// one set of lookups span every task type in a single export. A chain id seen as one
        /// element's forward id and another's chain id gets a single shared replacement.
        /// </summary>
        private void PopulateLookups(TaskType taskType)
        {
            if (!TaskTypeXmlIdLookup.ContainsKey(taskType.XmlId))
            {
                TaskTypeXmlIdLookup.Add(taskType.XmlId, Guid.NewGuid());
            } 
            foreach (TaskTypeStep step in taskType.Steps)
            {
                if (!TaskTypeStepXmlIdLookup.ContainsKey(step.XmlId))
                {
                    TaskTypeStepXmlIdLookup.Add(step.XmlId, Guid.NewGuid());
                }
                if (step.VisualElements != null)
                {
                    foreach (VisualElement visualElement in step.VisualElements)
                    {
                        if (!VisualElementXmlIdLookup.ContainsKey(visualElement.XmlId))
                        {
                            VisualElementXmlIdLookup.Add(visualElement.XmlId, Guid.NewGuid());
                        }
                        if (visualElement.ChainXmlId != Guid.Empty)
                        {
                            if (!ChainXmlIdLookup.ContainsKey(visualElement.ChainXmlId))
                            {
                                ChainXmlIdLookup.Add(visualElement.ChainXmlId, Guid.NewGuid());
                            }
                        }
                        if (visualElement.ChainForwardXmlId != Guid.Empty)
                        {
                            if (!ChainXmlIdLookup.ContainsKey(visualElement.ChainForwardXmlId))
                            {
                                ChainXmlIdLookup.Add(visualElement.ChainForwardXmlId, Guid.NewGuid());
                            }
                        }
                    }
                }
            }
        }


        public string ExportCommandText
        {
            get
            {
                return TermValue.ExportCommandText;
            }
        }
        #region visuals

        public string ExportCommandImage
        {
            get
            {
                return Images.CommandImage.Export;
            }
        }

        #endregion

        #endregion

        #region IDoneCommander

        public ICommand PerformDone
        {
            get
            {
                return CreateCommand(ExecuteDone, () => CanExecuteDone);
            }
        }

        public bool CanExecuteDone
        {
            get { return true; }
        }

        /// <summary>
        /// Leaves every mode. A pending step rebuild runs first. Then chain, bind, reorder, edit,
        /// expansion, switch and clone are forced off on the step, its elements and this object,
        /// and a reset is requested. Finally, sequences are renumbered and element default values
        /// and binds are applied.
        /// </summary>
        public void ExecuteDone()
        {
            if (CurrentTaskTypeEditStep.UpdateRequired)
            {
                RaiseResetRequired();
                CurrentTaskTypeEditStep.Update();
                CurrentTaskTypeEditStep.UpdateRequired = false;
            }
            SetCanChain(false);
            SetCanBind(false);
            SetCanReorder(false);
            SetCanEdit(false);
            SetIsExpanded(false);
            SetCanSwitch(false);
            SetCanClone(false);
            RaiseResetRequired();

            // Sequences are renumbered 10, 20, 30 and so on in the order VisualElementsForEdit
            // lists them, giving even gaps of ten whatever the earlier numbers were.
            int sequenceCounter = 10;

            // ReSharper disable once InconsistentNaming
            foreach (var visualElementEditViewModel in CurrentTaskTypeStep.VisualElementsForEdit)
            {
                visualElementEditViewModel.Sequence = sequenceCounter;
                sequenceCounter += 10;
            }

            RaisePropertyChanged(() => CurrentTaskTypeStep);

            PopulateFromDefaultValue();

            if (CurrentTaskTypeEditStep != null)
            {
                // ReSharper disable once InconsistentNaming
                foreach (var VEVM in CurrentTaskTypeEditStep.VisualElementsForEdit)
                {
                    CurrentTaskTypeEditStep.ProcessVisualElementBindForBooleanValue(VEVM);
                    CurrentTaskTypeEditStep.ProcessVisualElementBindForValuePair(VEVM);
                    CurrentTaskTypeEditStep.ProcessVisualElementBindForSelectedValuePair(VEVM);
                    CurrentTaskTypeEditStep.ProcessVisualElementBindForSelectedValuePairs(VEVM);
                    CurrentTaskTypeEditStep.ProcessVisualElementBindForStringValue(VEVM);
                    CurrentTaskTypeEditStep.ProcessVisualElementBindForCheckBoxValue(VEVM);
                }
            }
        }


        public string DoneCommandText
        {
            get
            {
                return TermValue.DoneCommandText;
            }
        }
        #region visuals

        public string DoneCommandImage
        {
            get
            {
                return Images.CommandImage.Done;
            }
        }

        #endregion

        #endregion

        #region IEditTaskTypeCommander

        public ICommand PerformEditTaskType
        {
            get
            {
                return CreateCommand(ExecuteEditTaskType, () => CanExecuteEditTaskType);
            }
        }

        /// <summary>
        /// Uses the same designer gate as export but without the chain check, so a task type that
        /// others chain into can still have its details edited.
        /// </summary>
        public override bool CanExecuteEditTaskType
        {
            get 
            { 
                return (AllowSmartFormDesigner || TaskType.Origin == OriginType.Designer);
            }
        }

        /// <summary>
        /// The CanEditTaskType setter swaps the command text and image to the Done variants while
        /// editing, so the same command both enters and leaves this mode.
        /// </summary>
        public void ExecuteEditTaskType()
        {
            CanEditTaskType = !CanEditTaskType;
        }

        #region visuals
        public string EditTaskTypeCommandText
        {
            get
            {
                return CanEditTaskType ? TermValue.DoneCommandText : TermValue.EditTaskTypeCommandText;
            }
        }
        public string EditTaskTypeCommandImage
        {
            get
            {
                return CanEditTaskType ? Images.CommandImage.Done : Images.CommandImage.EditTaskType;
            }
        }
        #endregion
        #endregion

        #region IToggleCanChainCommander

        public ICommand PerformToggleCanChain
        {
            get
            {
                return CreateCommand(ExecuteToggleCanChain, () => CanExecuteToggleCanChain);
            }
        }

        public bool CanExecuteToggleCanChain
        {
            get
            {
                return CanEdit;
            }
        }

        /// <summary>
        /// Flips chain mode and forces bind, reorder, expansion, switch and clone off, so after the
        /// call no other of these modes is on alongside chaining. Then, as in ExecuteEdit, the step
        /// is rebuilt if flagged or a CurrentTaskTypeStep notice is raised.
        /// </summary>
        public void ExecuteToggleCanChain()
        {
            SetCanChain();
            SetCanBind(false);
            SetCanReorder(false);
            SetIsExpanded(false);
            SetCanSwitch(false);
            SetCanClone(false);
            RaiseResetRequired();
            if (CurrentTaskTypeEditStep.UpdateRequired)
            {
                CurrentTaskTypeEditStep.Update();
                CurrentTaskTypeEditStep.UpdateRequired = false;
            }
            else
            {
                RaisePropertyChanged(() => CurrentTaskTypeStep);
            }
        }

        /// <summary>
        /// Uses the same three-level pattern as SetCanEdit: a value forces, null flips, and the
        /// step defaults to the current one. Afterwards it refreshes the command image, which reads
        /// CanChain.
        /// </summary>
        private void SetCanChain(bool? canChain = null, TaskTypeStepEditViewModel taskTypeStepEditViewModel = null)
        {
            if (taskTypeStepEditViewModel == null)
            {
                taskTypeStepEditViewModel = CurrentTaskTypeEditStep;
            }
            if (canChain.HasValue)
            {
                taskTypeStepEditViewModel.CanChain = canChain.Value;
            }
            else
            {
                taskTypeStepEditViewModel.CanChain = !taskTypeStepEditViewModel.CanChain;
            }
            // ReSharper disable once InconsistentNaming
            foreach (var VEVM in taskTypeStepEditViewModel.VisualElementsForEdit)
            {
                if (canChain.HasValue)
                {
                    VEVM.CanChain = canChain.Value;
                }
                else
                {
                    VEVM.CanChain = !VEVM.CanChain;
                }
            }
            if (canChain.HasValue)
            {
                CanChain = canChain.Value;
            }
            else
            {
                CanChain = !CanChain;
            }
            RaisePropertyChanged(() => ToggleCanChainCommandImage);
        }

        public string ToggleCanChainCommandText
        {
            get
            {
                return TermValue.ToggleCanChainCommandText;
            }
        }
        #region visuals

        /// <summary>
        /// Shows the Cancel image while chaining is on and the Chain image otherwise.
        /// </summary>
        public string ToggleCanChainCommandImage
        {
            get
            {
                return CanChain ? Images.CommandImage.Cancel : Images.CommandImage.Chain;
            }
        }
       
        #region conveniences

        /// <summary>
        /// A real change also refreshes CanExecuteToggleCanChain and CanEditPlus, since CanEditPlus
        /// ORs this flag with the other sub-modes.
        /// </summary>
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
                    RaisePropertyChanged(PropertyNameHelper.GetPropertyName(() => CanChain));
                    RaisePropertyChanged(() => CanExecuteToggleCanChain);
                    RaisePropertyChanged(() => CanEditPlus);
                }
            }
        }
        #endregion
        #endregion

        #endregion

        #region IToggleCanBindCommander

        public ICommand PerformToggleCanBind
        {
            get
            {
                return CreateCommand(ExecuteToggleCanBind, () => CanExecuteToggleCanBind);
            }
        }

        public bool CanExecuteToggleCanBind
        {
            get
            {
                return CanEdit;
            }
        }

        /// <summary>
        /// Flips bind mode and forces chain, reorder, expansion, switch and clone off, then either
        /// rebuilds a flagged step or just raises a CurrentTaskTypeStep notice.
        /// </summary>
        public void ExecuteToggleCanBind()
        {
            SetCanBind();
            SetCanChain(false);
            SetCanReorder(false);
            SetIsExpanded(false);
            SetCanSwitch(false);
            SetCanClone(false);
            RaiseResetRequired();
            if (CurrentTaskTypeEditStep.UpdateRequired)
            {
                CurrentTaskTypeEditStep.Update();
                CurrentTaskTypeEditStep.UpdateRequired = false;
            }
            else
            {
                RaisePropertyChanged(() => CurrentTaskTypeStep);
            }
        }

        /// <summary>
        /// Uses the same three-level pattern as SetCanEdit for bind mode, then refreshes the bind
        /// command image that reads CanBind.
        /// </summary>
        private void SetCanBind(bool? canBind = null, TaskTypeStepEditViewModel taskTypeStepEditViewModel = null)
        {
            if (taskTypeStepEditViewModel == null)
            {
                taskTypeStepEditViewModel = CurrentTaskTypeEditStep;
            }
            if (canBind.HasValue)
            {
                taskTypeStepEditViewModel.CanBind = canBind.Value;
            }
            else
            {
                taskTypeStepEditViewModel.CanBind = !taskTypeStepEditViewModel.CanBind;
            }
            // ReSharper disable once InconsistentNaming
            foreach (var VEVM in taskTypeStepEditViewModel.VisualElementsForEdit)
            {
                if (canBind.HasValue)
                {
                    VEVM.CanBind = canBind.Value;
                }
                else
                {
                    VEVM.CanBind = !VEVM.CanBind;
                }
            }
            if (canBind.HasValue)
            {
                CanBind = canBind.Value;
            }
            else
            {
                CanBind = !CanBind;
            }
            RaisePropertyChanged(() => ToggleCanBindCommandImage);
        }

        /// <summary>
        /// Uses the same three-level pattern for switch mode, then refreshes the switch command
        /// image that reads CanSwitch.
        /// </summary>
        private void SetCanSwitch(bool? canSwitch = null, TaskTypeStepEditViewModel taskTypeStepEditViewModel = null)
        {
            if (taskTypeStepEditViewModel == null)
            {
                taskTypeStepEditViewModel = CurrentTaskTypeEditStep;
            }
            if (canSwitch.HasValue)
            {
                taskTypeStepEditViewModel.CanSwitch = canSwitch.Value;
            }
            else
            {
                taskTypeStepEditViewModel.CanSwitch = !taskTypeStepEditViewModel.CanSwitch;
            }
            // ReSharper disable once InconsistentNaming
            foreach (var VEVM in taskTypeStepEditViewModel.VisualElementsForEdit)
            {
                if (canSwitch.HasValue)
                {
                    VEVM.CanSwitch = canSwitch.Value;
                }
                else
                {
                    VEVM.CanSwitch = !VEVM.CanSwitch;
                }
            }
            if (canSwitch.HasValue)
            {
                CanSwitch = canSwitch.Value;
            }
            else
            {
                CanSwitch = !CanSwitch;
            }
            RaisePropertyChanged(() => ToggleCanSwitchCommandImage);
        }

        public string ToggleCanBindCommandText
        {
            get
            {
                return TermValue.ToggleCanBindCommandText;
            }
        }
        #region visuals

        public string ToggleCanBindCommandImage
        {
            get
            {
                return CanBind ? Images.CommandImage.Cancel : Images.CommandImage.Bind;
            }
        }
        #region conveniences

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
                    RaisePropertyChanged(PropertyNameHelper.GetPropertyName(() => CanBind));
                    RaisePropertyChanged(() => CanExecuteToggleCanBind);
                    RaisePropertyChanged(() => CanEditPlus);
                }
            }
        }

        /// <summary>
        /// Like the other sub-mode flags, a real change refreshes its command gate and CanEditPlus.
        /// </summary>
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
                    RaisePropertyChanged(PropertyNameHelper.GetPropertyName(() => CanSwitch));
                    RaisePropertyChanged(() => CanExecuteToggleCanSwitch);
                    RaisePropertyChanged(() => CanEditPlus);
                }
            }
        }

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
                    RaisePropertyChanged(PropertyNameHelper.GetPropertyName(() => CanClone));
                    RaisePropertyChanged(() => CanExecuteToggleCanClone);
                    RaisePropertyChanged(() => CanEditPlus);
                }
            }
        }
        #endregion
        #endregion

        #region conveniences

        /// <summary>
        /// True while any of the five sub-modes is on. Each of their setters raises a notice for
        /// this property.
        /// </summary>
        public bool CanEditPlus
        {
            get
            {
                return (CanChain || CanBind || CanReorder || CanSwitch || CanClone);
            }
        }
        #endregion

        #endregion

        #region abstract class structure restoration

        /// <summary>
        /// Reloads the task type from ModelService by its id, resets model state after a structure
        /// change, drops the step view models and raises notices for the step list and summed
        /// height. It then re-matches the current step and re-applies the flags. Every call also
        /// marks the task type as not exported.
        /// </summary>
        public override void Update()
        {
            TaskType = ModelService.GetTaskType(TaskType.XmlId);
            ModelService.ResetAfterStructureChange();
            TaskTypeSteps = null;
            RaisePropertyChanged(() => TaskTypeStepsHeightRequest);
            RaisePropertyChanged(() => TaskTypeStepsForEdit);
            if (CurrentTaskTypeStep != null)
            {
                // The current step is held in a local so the lookup among the rebuilt edit view
                // models compares against the step shown before the reload.
                var key = CurrentTaskTypeStep;
                var fromViewModel = TaskTypeStepsForEdit.FirstOrDefault(step => step.XmlId == key.XmlId);

                // Passing this object's own flags forces the matched step and its elements to the
                // same modes while leaving these flags unchanged. When nothing matches,
                // fromViewModel is null, the helpers fall back to CurrentTaskTypeEditStep, and
                // CurrentTaskTypeStep then becomes null.
                SetCanEdit(CanEdit, fromViewModel);
                SetCanBind(CanBind, fromViewModel);
                SetCanChain(CanChain, fromViewModel);
                SetCanReorder(CanReorder, fromViewModel);
                SetIsExpanded(false, fromViewModel);
                SetCanSwitch(CanSwitch, fromViewModel);
                SetCanClone(CanClone, fromViewModel);

                CurrentTaskTypeStep = fromViewModel;
            }
            // Any structural reload counts as a change since the last export. MinValue makes
            // LastExportedText show the pending-export text.
            Exported = false;
            LastExportDateTime = DateTime.MinValue;
        }

        #region over-ride


        #region visual element creation methods

        /// <summary>
        /// Each list factory starts with an empty Values list, adds one placeholder pair with an
        /// empty key and the default designer text as its value, and then appends the element
        /// through AddVisualElement. The list variants below differ only in style, multi-select or
        /// value source.
        /// </summary>
        private void CreateListDefaultVisualElement(TaskType baseTaskType)
        {
            ListVisualElement listVisualElement = new ListVisualElement
            {
                XmlId = Guid.NewGuid(),
                Title = TermValue.DefaultSmartFormDesignerText,
                ReportText = ReportTextType.Both.ToString(),
                Style = ListStyle.ListBox,
                Values = new List<ValuePair>()
            };
            AddValuePair(listVisualElement, String.Empty, TermValue.DefaultSmartFormDesignerText);
            AddVisualElement(baseTaskType, listVisualElement);
        }

        private void CreateListWithMultiSelectVisualElement(TaskType baseTaskType)
        {
            ListVisualElement listVisualElement = new ListVisualElement
            {
                XmlId = Guid.NewGuid(),
                Title = TermValue.DefaultSmartFormDesignerText,
                ReportText = ReportTextType.Both.ToString(),
                Style = ListStyle.ListBox,
                MultiSelect = true,
                Values = new List<ValuePair>()
            };
            AddValuePair(listVisualElement, String.Empty, TermValue.DefaultSmartFormDesignerText);
            AddVisualElement(baseTaskType, listVisualElement);
        }

        private void CreateListWithComboBoxListStyleVisualElement(TaskType baseTaskType)
        {
            ListVisualElement listVisualElement = new ListVisualElement
            {
                XmlId = Guid.NewGuid(),
                Title = TermValue.DefaultSmartFormDesignerText,
                ReportText = ReportTextType.Both.ToString(),
                Style = ListStyle.ComboBox,
                Values = new List<ValuePair>()
            };
            AddValuePair(listVisualElement, String.Empty, TermValue.DefaultSmartFormDesignerText);
            AddVisualElement(baseTaskType, listVisualElement);
        }
        /// <summary>
        /// An auto-complete list drawing its values from the "Locations" source with a fixed lookup
        /// key. It still carries the placeholder pair.
        /// </summary>
        private void CreateListWithAutoCompleteListStyleAndLocationPopulationVisualElement(TaskType baseTaskType)
        {
            ListVisualElement listVisualElement = new ListVisualElement
            {
                XmlId = Guid.NewGuid(),
                Title = TermValue.DefaultSmartFormDesignerText,
                ReportText = ReportTextType.Both.ToString(),
                Style = ListStyle.AutoComplete,
                ValuesSource = "Locations",
                LookupKey = "GENERIC.LOCATION.FROM.VISUAL.ELEMENT",
                Values = new List<ValuePair>()
            };
            AddValuePair(listVisualElement, String.Empty, TermValue.DefaultSmartFormDesignerText);
            AddVisualElement(baseTaskType, listVisualElement);
        }

        /// <summary>
        /// A color toggle list with three pairs. The middle pair uses the orange text as its key
        /// and the amber text as its value.
        /// </summary>
        private void CreateListWithColorToggleListStyleVisualElement(TaskType baseTaskType)
        {
            ListVisualElement listVisualElement = new ListVisualElement
            {
                XmlId = Guid.NewGuid(),
                Title = TermValue.DefaultSmartFormDesignerText,
                ReportText = ReportTextType.Both.ToString(),
                Style = ListStyle.ColorToggle,
                Values = new List<ValuePair>()
            };
            AddValuePair(listVisualElement, TermValue.RedSmartFormDesignerText, TermValue.RedSmartFormDesignerText);
            AddValuePair(listVisualElement, TermValue.OrangeSmartFormDesignerText, TermValue.AmberSmartFormDesignerText);
            AddValuePair(listVisualElement, TermValue.GreenSmartFormDesignerText, TermValue.GreenSmartFormDesignerText);
            AddVisualElement(baseTaskType, listVisualElement);
        }

        /// <summary>
        /// Pairs with a null or empty value are skipped. An empty key is allowed, as the
        /// placeholder pairs above rely on.
        /// </summary>
        private void AddValuePair(ListVisualElement visualElement, string key, string value)
        {
            if (!String.IsNullOrEmpty(value))
            {
                visualElement.Values.Add(new ValuePair { Value = value, Key = key });
            }
        }

        /// <summary>
        /// Maps a picker title to its default factory; each factory adds the element to the step
        /// matching ViewModelLocator.Current.StepXmlId. The audit element is built with quantity 1.
        /// A title matching no branch still leads to a save and an Update. The save must come first
        /// because Update reloads TaskType from ModelService.
        /// </summary>
        public async void CreateVisualElement(string visualElementTitle)
        {
            if (visualElementTitle == TermValue.TextBoxVisualElementTitle)
            {
                CreateTextBoxDefaultVisualElement(TaskType);
            }
            else if (visualElementTitle == TermValue.ListVisualElementTitle)
            {
                CreateListDefaultVisualElement(TaskType);
            }
            else if (visualElementTitle == TermValue.CheckBoxVisualElementTitle)
            {
                CreateCheckBoxDefaultVisualElement(TaskType);
            }
            else if (visualElementTitle == TermValue.SignatureVisualElementTitle)
            {
                CreateSignatureDefaultVisualElement(TaskType);
            }
            else if (visualElementTitle == TermValue.ImageCaptureVisualElementTitle)
            {
                CreateImageCaptureDefaultVisualElement(TaskType);
            }
            else if (visualElementTitle == TermValue.DateTimeVisualElementTitle)
            {
                CreateDateTimeDefaultVisualElement(TaskType);
            }
            else if (visualElementTitle == TermValue.LabelVisualElementTitle)
            {
                CreateLabelDefaultVisualElement(TaskType);
            }
            else if (visualElementTitle == TermValue.AuditElementVisualElementTitle)
            {
                CreateAuditElementVisualElement(TaskType, 1);
            }
            else if (visualElementTitle == TermValue.MapVisualElementTitle)
            {
                CreateMapDefaultVisualElement(TaskType);
            }
            await ModelService.SetTaskType(TaskType, true);
            Update();
        }

        private void CreateTextBoxDefaultVisualElement(TaskType baseTaskType)
        {
            TextBoxVisualElement textBoxVisualElement = new TextBoxVisualElement
            {
                XmlId = Guid.NewGuid(),
                Title = TermValue.DefaultSmartFormDesignerText,
                ReportText = ReportTextType.Both.ToString()
            };
            AddVisualElement(baseTaskType, textBoxVisualElement);
        }

        /// <summary>
        /// A single-line text box carrying the ".+" validation rule and the please-enter-a-value
        /// error text. The variants below add multi-line input, alone or together with this rule.
        /// </summary>
        private void CreateTextBoxWithValidationRuleVisualElement(TaskType baseTaskType)
        {
            TextBoxVisualElement textBoxVisualElement = new TextBoxVisualElement
            {
                XmlId = Guid.NewGuid(),
                Title = TermValue.DefaultSmartFormDesignerText,
                ReportText = ReportTextType.Both.ToString(),
                ValidationRule = ".+",
                ValidationError = TermValue.PleaseEnterAValue
            };
            AddVisualElement(baseTaskType, textBoxVisualElement);
        }

        private void CreateTextBoxWithMultiLineVisualElement(TaskType baseTaskType)
        {
            TextBoxVisualElement textBoxVisualElement = new TextBoxVisualElement
            {
                XmlId = Guid.NewGuid(),
                Title = TermValue.DefaultSmartFormDesignerText,
                ReportText = ReportTextType.Both.ToString(),
                MultiLine = true
            };
            AddVisualElement(baseTaskType, textBoxVisualElement);
        }

        private void CreateTextBoxWithValidationRuleAndMultiLineVisualElement(TaskType baseTaskType)
        {
            TextBoxVisualElement textBoxVisualElement = new TextBoxVisualElement
            {
                XmlId = Guid.NewGuid(),
                Title = TermValue.DefaultSmartFormDesignerText,
                ReportText = ReportTextType.Both.ToString(),
                ValidationRule = ".+",
                ValidationError = TermValue.PleaseEnterAValue,
                MultiLine = true
            };
            AddVisualElement(baseTaskType, textBoxVisualElement);
        }

        /// <summary>
        /// Check boxes default to the pass/fail style. The next factory differs only by adding a
        /// not-applicable choice.
        /// </summary>
        private void CreateCheckBoxDefaultVisualElement(TaskType baseTaskType)
        {
            CheckBoxVisualElement checkBoxVisualElement = new CheckBoxVisualElement
            {
                XmlId = Guid.NewGuid(),
                Title = TermValue.DefaultSmartFormDesignerText,
                Style = CheckBoxStyle.PassFail,
                ReportText = ReportTextType.Both.ToString()
            };
            AddVisualElement(baseTaskType, checkBoxVisualElement);
        }

        private void CreateCheckBoxWithPassFailNotApplicableStyleVisualElement(TaskType baseTaskType)
        {
            CheckBoxVisualElement checkBoxVisualElement = new CheckBoxVisualElement
            {
                XmlId = Guid.NewGuid(),
                Title = TermValue.DefaultSmartFormDesignerText,
                Style = CheckBoxStyle.PassFailNotApplicable,
                ReportText = ReportTextType.Both.ToString()
            };
            AddVisualElement(baseTaskType, checkBoxVisualElement);
        }

        private void CreateSignatureDefaultVisualElement(TaskType baseTaskType)
        {
            SignatureVisualElement signatureVisualElement = new SignatureVisualElement
            {
                XmlId = Guid.NewGuid(),
                Title = TermValue.DefaultSmartFormDesignerText,
                ReportText = ReportTextType.Both.ToString()
            };
            AddVisualElement(baseTaskType, signatureVisualElement);
        }

        private void CreateImageCaptureDefaultVisualElement(TaskType baseTaskType)
        {
            ImageCaptureVisualElement @imageCaptureVisualElement = new ImageCaptureVisualElement
            {
                XmlId = Guid.NewGuid(),
                Title = TermValue.DefaultSmartFormDesignerText,
                ReportText = ReportTextType.Both.ToString()
            };
            AddVisualElement(baseTaskType, imageCaptureVisualElement);
        }

        private void CreateVideoCaptureDefaultVisualElement(TaskType baseTaskType)
        {
            VideoCaptureVisualElement videoCaptureVisualElement = new VideoCaptureVisualElement
            {
                XmlId = Guid.NewGuid(),
                Title = TermValue.DefaultSmartFormDesignerText
            };
            AddVisualElement(baseTaskType, videoCaptureVisualElement);
        }

        

        /// <summary>
        /// Date-time elements use the picker style. The three factories differ only in whether they
        /// pick a date and time, a date only or a time only.
        /// </summary>
        private void CreateDateTimeDefaultVisualElement(TaskType baseTaskType)
        {
            DateTimeVisualElement dateTimeVisualElement = new DateTimeVisualElement
            {
                XmlId = Guid.NewGuid(),
                Title = TermValue.DefaultSmartFormDesignerText,
                Type = DateTimePickerType.DateTime,
                Style = DateTimeStyleType.Picker,
                ReportText = ReportTextType.Both.ToString()
            };
            AddVisualElement(baseTaskType, dateTimeVisualElement);
        }

        private void CreateDateTimeWithDateDateTimePickerTypeVisualElement(TaskType baseTaskType)
        {
            DateTimeVisualElement dateTimeVisualElement = new DateTimeVisualElement
            {
                XmlId = Guid.NewGuid(),
                Title = TermValue.DefaultSmartFormDesignerText,
                Type = DateTimePickerType.Date,
                Style = DateTimeStyleType.Picker,
                ReportText = ReportTextType.Both.ToString()
            };
            AddVisualElement(baseTaskType, dateTimeVisualElement);
        }

        private void CreateDateTimeWithTimeDateTimePickerTypeVisualElement(TaskType baseTaskType)
        {
            DateTimeVisualElement dateTimeVisualElement = new DateTimeVisualElement
            {
                XmlId = Guid.NewGuid(),
                Title = TermValue.DefaultSmartFormDesignerText,
                Type = DateTimePickerType.Time,
                Style = DateTimeStyleType.Picker,
                ReportText = ReportTextType.Both.ToString()
            };
            AddVisualElement(baseTaskType, dateTimeVisualElement);
        }

        private void CreateLabelDefaultVisualElement(TaskType baseTaskType)
        {
            LabelVisualElement labelVisualElement = new LabelVisualElement
            {
                XmlId = Guid.NewGuid(),
                Title = TermValue.DefaultSmartFormDesignerText,
                ReportText = ReportTextType.Both.ToString()
            };
            AddVisualElement(baseTaskType, labelVisualElement);
        }

        private void CreateMapDefaultVisualElement(TaskType baseTaskType)
        {
            MapVisualElement mapVisualElement = new MapVisualElement
            {
                XmlId = Guid.NewGuid(),
                Title = TermValue.DefaultSmartFormDesignerText,
                ReportText = ReportTextType.Both.ToString()
            };
            AddVisualElement(baseTaskType, mapVisualElement);
        }

        private void CreateMapWithDynamicMapModeVisualElement(TaskType baseTaskType)
        {
            MapVisualElement mapVisualElement = new MapVisualElement
            {
                XmlId = Guid.NewGuid(),
                Title = TermValue.DefaultSmartFormDesignerText,
                ReportText = ReportTextType.Both.ToString(),
                MapMode = MapMode.Dynamic
            };
            AddVisualElement(baseTaskType, mapVisualElement);
        }

        /// <summary>
        /// Builds quantity color toggles, each feeding a hidden text box, all linked into one chain
        /// ending in a visible calculation box. For quantity 3 with fresh ids A to D: toggle→A, box
        /// A→B "(" "+"; toggle→B, box B→C "" "+"; toggle→C, box C→D "" ")/3"; the calculation box
        /// reads D. For quantity 1: toggle→A, box A→B "(" ")/1", and the calculation reads B.
        /// </summary>
        private void CreateAuditElementVisualElement(TaskType baseTaskType, int quantity = 1)
        {
            Guid chainFromXmlId = Guid.NewGuid();
            Guid chainForwardXmlId = Guid.NewGuid();
            for (int i = 0; i < quantity; i++)
            {
                AddVisualElement(baseTaskType, CreateColorToggleForAuditElement(chainFromXmlId));

                if (quantity == 1)
                {
                    AddVisualElement(baseTaskType, CreateTextBoxForAuditElement(chainFromXmlId, chainForwardXmlId, "(", ")/" + quantity));
                }
                else if (i == 0)
                {
                    AddVisualElement(baseTaskType, CreateTextBoxForAuditElement(chainFromXmlId, chainForwardXmlId, "(", "+"));
                    // The next link starts at the id this box forwards to, and a fresh forward id
                    // is drawn for it.
                    chainFromXmlId = chainForwardXmlId;
                    chainForwardXmlId = Guid.NewGuid();
                }
                else if (i == quantity - 1)
                {
                    AddVisualElement(baseTaskType, CreateTextBoxForAuditElement(chainFromXmlId, chainForwardXmlId, "", ")/" + quantity));
                }
                else
                {
                    AddVisualElement(baseTaskType, CreateTextBoxForAuditElement(chainFromXmlId, chainForwardXmlId, "", "+"));
                    chainFromXmlId = chainForwardXmlId;
                    chainForwardXmlId = Guid.NewGuid();
                }
            }

            // The calculation box carries only ChainXmlId, set to the last forward id, so it sits
            // at the end of the chain. Its "P0" format is the .NET percent format with no
            // decimals.
            TextBoxVisualElement calculationTextBox = new TextBoxVisualElement
            {
                XmlId = Guid.NewGuid(),
                Title = TermValue.DefaultSmartFormDesignerText,
                ChainXmlId = chainForwardXmlId,
                ChainOperation = ChainOperation.Calculate,
                Format = "P0",
                ReportText = ReportTextType.Both.ToString()
            };
            AddVisualElement(baseTaskType, calculationTextBox);
        }

        /// <summary>
        /// Boxes in the chain are hidden (Visible false) and carry the prefix and suffix strings
        /// that join their values into the calculation.
        /// </summary>
        private static TextBoxVisualElement CreateTextBoxForAuditElement(Guid chainXmlId, Guid chainForwardXmlId, string chainPrefix, string chainSuffix)
        {
            return new TextBoxVisualElement
            {
                XmlId = Guid.NewGuid(),
                Title = TermValue.DefaultSmartFormDesignerText,
                ChainXmlId = chainXmlId,
                ChainForwardXmlId = chainForwardXmlId,
                ChainPrefix = chainPrefix,
                ChainSuffix = chainSuffix,
                Visible = false,
                ReportText = ReportTextType.Both.ToString()
            };
        }

        /// <summary>
        /// The toggle's keys are Green, Orange and Red, with values Green, Amber and Red. The
        /// ChainPrefix is a JSON object keyed by those value strings, each mapped to a number
        /// string, and is paired with ChainOperation.Convert.
        /// </summary>
        private static ListVisualElement CreateColorToggleForAuditElement(Guid chainForwardXmlId)
        {
            return new ListVisualElement
            {
                XmlId = Guid.NewGuid(),
                Title = TermValue.DefaultSmartFormDesignerText,
                Style = ListStyle.ColorToggle,
                Values = new List<ValuePair>
                {
                    new ValuePair {Key = "Green", Value = "Green"},
                    new ValuePair {Key = "Orange", Value = "Amber"},
                    new ValuePair {Key = "Red", Value = "Red"}
                },
                ChainForwardXmlId = chainForwardXmlId,
                ChainOperation = ChainOperation.Convert,
                ChainPrefix =
                    "{\"Red\":\"0\",\"Amber\":\"0.5\",\"Green\":\"1\"}",
                ReportText = ReportTextType.Both.ToString()
            };
        }

        /// <summary>
        /// The target is the step matching ViewModelLocator.Current.StepXmlId; when no step
        /// matches, the element is discarded. The new Sequence is the highest existing one plus
        /// ten, or 10 for a missing or empty list, so elements always land after existing ones.
        /// Example: existing 10, 20, 35 gives 45.
        /// </summary>
        private static void AddVisualElement(TaskType baseTaskType, VisualElement visualElement)
        {
            var nextTaskTypeStep = baseTaskType.Steps.FirstOrDefault(
                step => step.XmlId == ViewModelLocator.Current.StepXmlId);
            if (nextTaskTypeStep != null)
            {
                if (nextTaskTypeStep.VisualElements != null && nextTaskTypeStep.VisualElements.Count > 0)
                {
                    visualElement.Sequence = nextTaskTypeStep.VisualElements.Max(ve => ve.Sequence) + 10;
                }
                else
                {
                    visualElement.Sequence = 10;
                }
                if (nextTaskTypeStep.VisualElements == null)
                {
                    nextTaskTypeStep.VisualElements = new List<VisualElement>();
                }
                nextTaskTypeStep.VisualElements.Add(visualElement);
            }
        }

        #endregion


        /// <summary>
        /// Works on the step matching ViewModelLocator.Current.StepXmlId. A missing list is
        /// created, and a list whose first choice has an empty StepXmlId is replaced by an empty
        /// list. Only an empty list produces a new step. A step that already links to another step
        /// gets nothing.
        /// </summary>
        private void CreateNavigation(TaskType baseTaskType)
        {
            var nextTaskTypeStep = baseTaskType.Steps.FirstOrDefault(
                step => step.XmlId == ViewModelLocator.Current.StepXmlId);
            if (nextTaskTypeStep != null)
            {
                if (nextTaskTypeStep.Navigation == null)
                {
                    nextTaskTypeStep.Navigation = new List<TaskTypeStepNavigationChoice>();
                }
                else
                {
                    var firstNavigationChoice = nextTaskTypeStep.Navigation.FirstOrDefault();
                    if (firstNavigationChoice != null && firstNavigationChoice.StepXmlId == Guid.Empty)
                    {
                        nextTaskTypeStep.Navigation = new List<TaskTypeStepNavigationChoice>();
                    }
                }
                if (nextTaskTypeStep.Navigation.Count == 0)
                {
                    // The new removable step is named "Step " followed by the current hour, minute
                    // and second digits. It is linked from the current step, added to the model,
                    // and given a view model whose Sequence is one above the current highest.
                    var @new = new TaskTypeStep
                    {
                        // ReSharper disable once SpecifyACultureInStringConversionExplicitly
                        XmlId = Guid.NewGuid(),
                        Name = string.Format("Step {0}", DateTime.Now.ToString("HHmmss")),
                        Title = TermValue.DefaultSmartFormDesignerText,
                        Removable = true
                    };
                    nextTaskTypeStep.Navigation?.Add(new TaskTypeStepNavigationChoice { StepXmlId = @new.XmlId });
                    baseTaskType.Steps.Add(@new);
                    TaskTypeSteps.Add(
                        @new.CreateViewModelForEdit(TaskTypeSteps.Max(vm => vm.Sequence) + 1, AggregateService, this));
                }
            }
        }
        /// <summary>
        /// Reads how many elements to add from the current step's element with the quantity id;
        /// text that does not parse leaves the count at 1. Values below 20 go ahead, so "5" adds
        /// five of the chosen kind, while "20" or more shows an error alert and adds nothing. The
        /// elements go into AssociatedTaskTypeViewModel's task type, which is then saved and
        /// updated.
        /// </summary>
        private async Task ProcessAddTaskType(TaskTypeStepViewModel nextStep)
        {
            int quantity = 1;
            var visualElementViewModel = CurrentTaskTypeEditStep.VisualElements.FirstOrDefault(ve => ve.XmlId == Constants.QuantityVisualElementXmlId);
            if (visualElementViewModel != null)
            {
                int result;
                if (int.TryParse(visualElementViewModel.StringValue, out result))
                {
                    quantity = result;
                }
            }
            if (quantity < 20)
            {
                // Counted before adding. When the associated step held exactly one element in its
                // edit list, that view model is asked for a reset after saving.
                var raiseResetRequired = this.AssociatedTaskTypeViewModel.CurrentTaskTypeEditStep.VisualElementsForEdit.Count() ==
                    1;
                TaskType baseTaskType = this.AssociatedTaskTypeViewModel.TaskType;
                // The picked step's XmlId selects the element kind. Each branch repeats its
                // factory quantity times, except the audit element, which takes quantity as its
                // chain length.
                if (nextStep.XmlId == Constants.TextBoxDefaultVisualElementStepXmlId)
                {
                    for (int i = 0; i < quantity; i++)
                    {
                        CreateTextBoxDefaultVisualElement(baseTaskType);
                    }
                }
                else if (nextStep.XmlId == Constants.TextBoxWithValidationRuleVisualElementStepXmlId)
                {
                    for (int i = 0; i < quantity; i++)
                    {
                        CreateTextBoxWithValidationRuleVisualElement(baseTaskType);
                    }
                }
                else if (nextStep.XmlId == Constants.TextBoxWithMultiLineVisualElementStepXmlId)
                {
                    for (int i = 0; i < quantity; i++)
                    {
                        CreateTextBoxWithMultiLineVisualElement(baseTaskType);
                    }
                }
                else if (nextStep.XmlId == Constants.TextBoxWithValidationRuleAndMultiLineVisualElementStepXmlId)
                {
                    for (int i = 0; i < quantity; i++)
                    {
                        CreateTextBoxWithValidationRuleAndMultiLineVisualElement(baseTaskType);
                    }
                }
                else if (nextStep.XmlId == Constants.ListDefaultVisualElementStepXmlId)
                {
                    for (int i = 0; i < quantity; i++)
                    {
                        CreateListDefaultVisualElement(baseTaskType);
                    }
                }
                else if (nextStep.XmlId == Constants.ListWithMultiSelectVisualElementStepXmlId)
                {
                    for (int i = 0; i < quantity; i++)
                    {
                        CreateListWithMultiSelectVisualElement(baseTaskType);
                    }
                }
                else if (nextStep.XmlId == Constants.ListWithComboBoxListStyleVisualElementStepXmlId)
                {
                    for (int i = 0; i < quantity; i++)
                    {
                        CreateListWithComboBoxListStyleVisualElement(baseTaskType);
                    }
                }
                else if (nextStep.XmlId == Constants.ListWithAutoCompleteListStyleAndLocationPopulationVisualElementStepXmlId)
                {
                    for (int i = 0; i < quantity; i++)
                    {
                        CreateListWithAutoCompleteListStyleAndLocationPopulationVisualElement(baseTaskType);
                    }
                }
                else if (nextStep.XmlId == Constants.ListWithColorToggleListStyleVisualElementStepXmlId)
                {
                    for (int i = 0; i < quantity; i++)
                    {
                        CreateListWithColorToggleListStyleVisualElement(baseTaskType);
                    }
                }
                else if (nextStep.XmlId == Constants.CheckBoxDefaultVisualElementStepXmlId)
                {
                    for (int i = 0; i < quantity; i++)
                    {
                        CreateCheckBoxDefaultVisualElement(baseTaskType);
                    }
                }
                else if (nextStep.XmlId == Constants.CheckBoxWithPassFailNotApplicableStyleVisualElementStepXmlId)
                {
                    for (int i = 0; i < quantity; i++)
                    {
                        CreateCheckBoxWithPassFailNotApplicableStyleVisualElement(baseTaskType);
                    }
                }
                else if (nextStep.XmlId == Constants.SignatureDefaultVisualElementStepXmlId)
                {
                    for (int i = 0; i < quantity; i++)
                    {
                        CreateSignatureDefaultVisualElement(baseTaskType);
                    }
                }
                else if (nextStep.XmlId == Constants.ImageCaptureDefaultVisualElementStepXmlId)
                {
                    for (int i = 0; i < quantity; i++)
                    {
                        CreateImageCaptureDefaultVisualElement(baseTaskType);
                    }
                }
                else if (nextStep.XmlId == Constants.DateTimeDefaultVisualElementStepXmlId)
                {
                    for (int i = 0; i < quantity; i++)
                    {
                        CreateDateTimeDefaultVisualElement(baseTaskType);
                    }
                }
                else if (nextStep.XmlId == Constants.DateTimeWithDateDateTimePickerTypeVisualElementStepXmlId)
                {
                    for (int i = 0; i < quantity; i++)
                    {
                        CreateDateTimeWithDateDateTimePickerTypeVisualElement(baseTaskType);
                    }
                }
                else if (nextStep.XmlId == Constants.DateTimeWithTimeDateTimePickerTypeVisualElementStepXmlId)
                {
                    for (int i = 0; i < quantity; i++)
                    {
                        CreateDateTimeWithTimeDateTimePickerTypeVisualElement(baseTaskType);
                    }
                }
                else if (nextStep.XmlId == Constants.LabelDefaultVisualElementStepXmlId)
                {
                    for (int i = 0; i < quantity; i++)
                    {
                        CreateLabelDefaultVisualElement(baseTaskType);
                    }
                }
                else if (nextStep.XmlId == Constants.AuditElementDefaultVisualElementStepXmlId)
                {
                    CreateAuditElementVisualElement(baseTaskType, quantity);
                }
                else if (IsVisualElementGroup(nextStep.XmlId))
                {
                    for (int i = 0; i < quantity; i++)
                    {
                        CreateVisualElementGroupClone(nextStep.XmlId, baseTaskType);
                    }
                }
                else if (nextStep.XmlId == Constants.MapDefaultVisualElementStepXmlId)
                {
                    for (int i = 0; i < quantity; i++)
                    {
                        CreateMapDefaultVisualElement(baseTaskType);
                    }
                }
                else if (nextStep.XmlId == Constants.MapWithDynamicMapModeVisualElementStepXmlId)
                {
                    for (int i = 0; i < quantity; i++)
                    {
                        CreateMapWithDynamicMapModeVisualElement(baseTaskType);
                    }
                }

                await ModelService.SetTaskType(baseTaskType, true);
                if (raiseResetRequired)
                {
                    this.AssociatedTaskTypeViewModel.RaiseResetRequired();
                }
                this.AssociatedTaskTypeViewModel.Update();
            }
            else
            {
                SendAlertMessage(TermValue.QuantityErrorTitle, TermValue.QuantityErrorMessage, () =>
                {
                    return;
                });
            }
        }

        /// <summary>
        /// Copies the group step's elements into the step matching
        /// ViewModelLocator.Current.StepXmlId. Because a destination is passed, CreateClone adds no
        /// new step and returns false.
        /// </summary>
        private void CreateVisualElementGroupClone(Guid xmlId, TaskType baseTaskType)
        {
            var taskTypeStep = ModelService.GetTaskTypeStep(xmlId);
            if (taskTypeStep != null)
            {
                var nextTaskTypeStep =
                    baseTaskType.Steps.FirstOrDefault(step => step.XmlId == ViewModelLocator.Current.StepXmlId);
                CreateClone(baseTaskType, taskTypeStep, nextTaskTypeStep);
            }
        }

        /// <summary>
        /// True only when the model knows a step with this id and that step is flagged
        /// VisualElementGroup.
        /// </summary>
        private bool IsVisualElementGroup(Guid xmlId)
        {
            var taskTypeStep = ModelService.GetTaskTypeStep(xmlId);
            return taskTypeStep != null && taskTypeStep.VisualElementGroup;
        }
        /// <summary>
        /// Adds the follow-on step if needed, saves the task type, requests a reset and reloads
        /// through Update, in that order, so Update sees the saved structure.
        /// </summary>
        private async Task CreateNavigation()
        {
            CreateNavigation(TaskType);
            await ModelService.SetTaskType(TaskType, true);
            RaiseResetRequired();
            Update();
        }

        #endregion


        /// <summary>
        /// On UWP with an associated editor set, the chosen next step is treated as an element kind
        /// to add to that editor rather than a step to navigate to. In every other case base
        /// navigation applies.
        /// </summary>
        protected override async Task ProcessNext(TaskTypeStepViewModel nextStep, TaskType nextTaskType, TaskTypeStepNavigationChoiceViewModel navigation)
        {
            if (ClientDevice.OS == OS.UWP && this.AssociatedTaskTypeViewModel!=null)
            {
                await ProcessAddTaskType(nextStep);
            }
            else
            {
                await base.ProcessNext(nextStep, nextTaskType, navigation);
            }

        }

        #region hides

        /// <summary>
        /// With the designer allowed, finishing asks whether to add another step. Accepting builds
        /// and links a new step through CreateNavigation and then calls ExecuteNext; declining does
        /// nothing. Otherwise base finishing applies.
        /// </summary>
        protected override async Task ExecuteFinish()
        {
            if (AllowSmartFormDesigner)
            {
                SendAlertMessage(TermValue.AnotherStepTitle, TermValue.AnotherStepMessage, async () =>
                {
                    await CreateNavigation();
                    ExecuteNext();
                }, () =>
                {
                    return;
                });
            }
            else
            {
                await base.ExecuteFinish();
            }
        }
        #region conveniences

        /// <summary>
        /// All three conditions must hold: the device OS is UWP, the task type came from the
        /// designer, and the configuration enables the designer.
        /// </summary>
        public bool AllowSmartFormDesigner
        {
            get
            {
                return ClientDevice.OS == OS.UWP && TaskType.Origin == OriginType.Designer &&
                       ConfigurationService.SmartFormDesigner;
            }
        }
        #endregion

        #endregion

        #endregion

        #region IConfirmCommander

        public ICommand PerformConfirm
        {
            get
            {
                return CreateCommand(ExecuteConfirm, () => CanExecuteConfirm);
            }
        }

        public bool CanExecuteConfirm
        {
            get { return true; }
        }

        /// <summary>
        /// Goes back only when every visible element reports its edit as complete; hidden elements
        /// are ignored. A step with no visible elements goes back at once, because All is true on
        /// an empty sequence.
        /// </summary>
        public void ExecuteConfirm()
        {
            if (
                CurrentTaskTypeStep.VisualElementsForEdit.Where(visualElement => visualElement.Visible)
                    .All(visualElement => visualElement.IsEditComplete()))
            {
                ExecuteBack();
            }
        }

        public string ConfirmCommandText
        {
            get
            {
                return TermValue.ConfirmCommandText;
            }
        }
        #region visuals

        public string ConfirmCommandImage
        {
            get
            {
                return Images.CommandImage.Confirm;
            }
        }
        #endregion
        #endregion

        #region IConfirmPreviousQuitCommander

        public override bool CanExecuteQuit
        {
            get
            {
                // Quitting is offered only when the designer is not allowed and the task type was
                // created manually.
                return !AllowSmartFormDesigner && TaskType.Origin == OriginType.Manual;
            }
        }
        #endregion

        /// <summary>
        /// When set, and on UWP, ProcessNext adds elements to this other editor instead of
        /// navigating. When null, navigation behaves normally.
        /// </summary>
        public TaskTypeEditViewModel AssociatedTaskTypeViewModel { get; set; }

        /// <summary>
        /// Refreshes the flattened choice list and the summed navigation height after a navigation
        /// choice has been removed.
        /// </summary>
        public void ProcessRemoveStepNavigationChoice()
        {
            RaisePropertyChanged(() => TaskTypeStepNavigationChoices);
            RaisePropertyChanged(() => TaskTypeStepsHeightRequest);
        }

        /// <summary>
        /// These overrides write straight through to TaskType and save with ModelService.Update,
        /// but only when the value differs, so repeated assignments cause no extra saves.
        /// </summary>
        public override string Name
        {
            get
            {
                return TaskType.Name;
            }
            set
            {
                if (TaskType.Name != value)
                {
                    TaskType.Name = value;
                    RaisePropertyChanged(PropertyNameHelper.GetPropertyName(() => Name));
                    ModelService.Update(TaskType);
                }
            }
        }

        public override string Title
        {
            get
            {
                return TaskType.Title;
            }
            set
            {
                if (TaskType.Title != value)
                {
                    TaskType.Title = value;
                    RaisePropertyChanged(PropertyNameHelper.GetPropertyName(() => Title));
                    ModelService.Update(TaskType);
                }
            }
        }

        /// <summary>
        /// Step view models viewed as edit view models, leaving out the cancel step. Cast throws
        /// InvalidCastException for any item of another type. The sequence is lazy, so it reflects
        /// TaskTypeSteps at the moment it is enumerated.
        /// </summary>
        public IEnumerable<TaskTypeStepEditViewModel> TaskTypeStepsForEdit
        {
            get { return TaskTypeSteps.Cast<TaskTypeStepEditViewModel>().Where(x => x.XmlId != CancelStepXmlId); }
        }

        /// <summary>
        /// Null whenever the current step is missing or is not an edit view model.
        /// </summary>
        public TaskTypeStepEditViewModel CurrentTaskTypeEditStep
        {
            get { return CurrentTaskTypeStep as TaskTypeStepEditViewModel; }
        }

        protected override TaskTypeStepViewModel CreateTaskTypeStepViewModel(TaskTypeStep taskTypeStep, int i)
        {
            return taskTypeStep.CreateViewModelForEdit(i, AggregateService, this);
        }

        /// <summary>
        /// Flattens the editable navigation choices of every step except the cancel step. Each read
        /// resets VisualElementIndex to 0 on every choice it returns.
        /// </summary>
        public List<TaskTypeStepNavigationChoiceEditViewModel> TaskTypeStepNavigationChoices
        {
            get
            {
                var choices = new List<TaskTypeStepNavigationChoiceEditViewModel>();
                foreach (var taskTypeStepEditViewModel in TaskTypeStepsForEdit)
                {
                    choices.AddRange(taskTypeStepEditViewModel.NavigationForEdit);
                }
                foreach (TaskTypeStepNavigationChoiceEditViewModel choice in choices)
                {
                    choice.VisualElementIndex = 0;
                }

                return choices;
            }
        }

        /// <summary>
        /// The sum of each step's navigation height. Example: steps with 40 and 80 give 120,
        /// leaving out the cancel step.
        /// </summary>
        public int TaskTypeStepsHeightRequest
        {
            get
            {
                return TaskTypeStepsForEdit.Sum(tts => tts.NavigationHeightRequest);
            }
        }

        #region IToggleReorderCommander

        public ICommand PerformToggleCanReorder
        {
            get
            {
                return CreateCommand(ExecuteToggleCanReorder, () => CanExecuteToggleCanReorder);
            }
        }

        public bool CanExecuteToggleCanReorder
        {
            get
            {
                return GetCanExecuteToggleCanReorder();
            }
        }

        /// <summary>
        /// Basic designer users may reorder even outside edit mode. Other users need CanEdit.
        /// </summary>
        private bool GetCanExecuteToggleCanReorder()
        {
            return CanEdit || (SmartFormDesignerUserType == SmartFormDesignerUserType.Basic);
        }

        /// <summary>
        /// Flips reorder mode and forces bind, chain, expansion, switch and clone off. It then
        /// renumbers the current step's elements 10, 20, 30 and so on in their listed order, on
        /// entering and on leaving, before the usual rebuild or notice.
        /// </summary>
        public void ExecuteToggleCanReorder()
        {
            SetCanReorder();
            SetCanBind(false);
            SetCanChain(false);
            SetIsExpanded(false);
            SetCanSwitch(false);
            SetCanClone(false);
            RaiseResetRequired();

            int sequenceCounter = 10;
            foreach (var visualElement in CurrentTaskTypeStep.VisualElementsForEdit)
            {
                visualElement.Sequence = sequenceCounter;
                sequenceCounter += 10;
            }

            if (CurrentTaskTypeEditStep.UpdateRequired)
            {
                CurrentTaskTypeEditStep.Update();
                CurrentTaskTypeEditStep.UpdateRequired = false;
            }
            else
            {
                RaisePropertyChanged(() => CurrentTaskTypeStep);
            }
        }

        /// <summary>
        /// Uses the same three-level pattern as SetCanEdit. Both the command image and the text
        /// change with reorder mode, so both are refreshed.
        /// </summary>
        private void SetCanReorder(bool? canReorder = null, TaskTypeStepEditViewModel taskTypeStepEditViewModel=null)
        {
            if (taskTypeStepEditViewModel == null)
            {
                taskTypeStepEditViewModel = CurrentTaskTypeEditStep;
            }
            if (canReorder.HasValue)
            {
                taskTypeStepEditViewModel.CanReorder = canReorder.Value;
            }
            else
            {
                taskTypeStepEditViewModel.CanReorder = !taskTypeStepEditViewModel.CanReorder;
            }
            // ReSharper disable once InconsistentNaming
            foreach (var VEVM in taskTypeStepEditViewModel.VisualElementsForEdit)
            {
                if (canReorder.HasValue)
                {
                    VEVM.CanReorder = canReorder.Value;
                }
                else
                {
                    VEVM.CanReorder = !VEVM.CanReorder;
                }
            }
            if (canReorder.HasValue)
            {
                CanReorder = canReorder.Value;
            }
            else
            {
                CanReorder = !CanReorder;
            }
            RaisePropertyChanged(() => ToggleCanReorderCommandImage);
            RaisePropertyChanged(() => ToggleCanReorderCommandText);
        }

        public string ToggleCanReorderCommandText
        {
            get
            {
                return CanReorder ? TermValue.CancelCommandText : TermValue.ToggleCanReorderCommandText;
            }
        }
        #region visuals

        public string ToggleCanReorderCommandImage
        {
            get
            {
                return CanReorder ? Images.CommandImage.Cancel : Images.CommandImage.Reorder;
            }
        }
        #region conveniences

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
                    RaisePropertyChanged(PropertyNameHelper.GetPropertyName(() => CanReorder));
                    RaisePropertyChanged(() => CanExecuteToggleCanReorder);
                    RaisePropertyChanged(() => CanEditPlus);
                }
            }
        }
        #endregion
        #endregion

        #endregion

        #region previous navigation

        /// <summary>
        /// Pops the most recent step and, for each of its elements found in
        /// ChainVisualElementReverseLookup, removes the matching entries from both chain lookups so
        /// they stay in step. The notices at the end are raised even when going back is not
        /// allowed.
        /// </summary>
        public override void ExecutePrevious()
        {
            if (CanExecutePrevious)
            {
                if (CurrentTaskTypeStep != null)
                {
                    // The step being left is marked unseen before navigation moves back.
                    CurrentTaskTypeStep.Seen = false;
                }
                var step = NavigationStack.Pop();
                // ReSharper disable once InconsistentNaming
                foreach (var VEVM in step.VisualElements)
                {
                    if (ChainVisualElementReverseLookup.ContainsKey(VEVM))
                    {
                        var chainXmlId = ChainVisualElementReverseLookup[VEVM];
                        ChainVisualElementLookup.Remove(chainXmlId);
                        ChainVisualElementReverseLookup.Remove(VEVM);
                    }
                }
                // The popped step is assigned first so the lambda can read its XmlId. It is then
                // replaced by the matching edit view model from TaskTypeStepsForEdit, which is
                // null if none matches.
                CurrentTaskTypeStep = step;
                CurrentTaskTypeStep = TaskTypeStepsForEdit.FirstOrDefault(x => x.XmlId == CurrentTaskTypeStep.XmlId); 
            }
            RaisePropertyChanged(() => PreviousOpacity);
            RaisePropertyChanged(() => PerformPrevious);
        }

        #endregion

        #region IToggleCanExpandCommander

        /// <summary>
        /// Touches only the element view models; neither the step nor this object holds an
        /// expansion flag.
        /// </summary>
        private void SetIsExpanded(bool? isExpanded = null, TaskTypeStepEditViewModel taskTypeStepEditViewModel = null)
        {
            if (taskTypeStepEditViewModel == null)
            {
                taskTypeStepEditViewModel = CurrentTaskTypeEditStep;
            }
            // ReSharper disable once InconsistentNaming
            foreach (var VEVM in taskTypeStepEditViewModel.VisualElementsForEdit)
            {
                if (isExpanded.HasValue)
                {
                    VEVM.IsExpanded = isExpanded.Value;
                }
                else
                {
                    VEVM.IsExpanded = !VEVM.IsExpanded;
                }
            }
        }
        #endregion

        #region IRemoveTaskTypeCommander

        /// <summary>
        /// Counts navigation choices anywhere in the model whose ChainTaskTypeXmlId equals this
        /// task type's id. It is recomputed on every read.
        /// </summary>
        public int ChainedTaskTypesCount
        {
            get { return ModelService.GetNavigationChoices().Count(nc => nc.ChainTaskTypeXmlId == XmlId); }
        }


        /// <summary>
        /// Reset to a new empty list whenever navigation editing or AdvancedNavigation changes.
        /// </summary>
        public List<string> TaskTypeStepTitles { get; set; }

        #endregion

        #region IEditNavigationCommander

        public ICommand PerformEditNavigation
        {
            get
            {
                return CreateCommand(ExecuteEditNavigation, () => CanExecuteEditNavigation);
            }
        }

        public bool CanExecuteEditNavigation
        {
            get { return true; }
        }

        /// <summary>
        /// Toggles navigation editing, refreshes the step list and its summed height, and sets
        /// StepValuePairs to null on every step's editable choices.
        /// </summary>
        public void ExecuteEditNavigation()
        {
            TaskTypeStepTitles = new List<string>();
            CanEditNavigation = !CanEditNavigation;
            RaisePropertyChanged(() => TaskTypeStepsHeightRequest);
            RaisePropertyChanged(() => TaskTypeSteps);
            foreach (var taskTypeStepEditViewModel in TaskTypeStepsForEdit)
            {
                // ReSharper disable once InconsistentNaming
                foreach (var TTSNCEVM in taskTypeStepEditViewModel.NavigationForEdit)
                {
                    TTSNCEVM.StepValuePairs = null;
                }
            }
        }

        #region visuals
        public string EditNavigationCommandText
        {
            get
            {
                return CanEditNavigation ? TermValue.DoneCommandText : TermValue.EditNavigationCommandText;
            }
        }
        public string EditNavigationCommandImage
        {
            get
            {
                return CanEditNavigation ? Images.CommandImage.Done : Images.CommandImage.EditNavigation;
            }
        }
        #endregion

        #endregion

        #region abstract member

        public override string ReportCategory
        {
            get
            {
                return TaskType.ReportCategory;
            }
            set
            {
                if (TaskType.ReportCategory != value)
                {
                    TaskType.ReportCategory = value;
                    RaisePropertyChanged(PropertyNameHelper.GetPropertyName(() => ReportCategory));
                    ModelService.Update(TaskType);
                }
            }
        }

        public override string EmailImmediate
        {
            get
            {
                return TaskType.EmailImmediate;
            }
            set
            {
                if (TaskType.EmailImmediate != value)
                {
                    TaskType.EmailImmediate = value;
                    RaisePropertyChanged(PropertyNameHelper.GetPropertyName(() => EmailImmediate));
                    ModelService.Update(TaskType);
                }
            }
        }

        public override string WebSiteAlert
        {
            get
            {
                return TaskType.WebSiteAlert;
            }
            set
            {
                if (TaskType.WebSiteAlert != value)
                {
                    TaskType.WebSiteAlert = value;
                    RaisePropertyChanged(PropertyNameHelper.GetPropertyName(() => WebSiteAlert));
                    ModelService.Update(TaskType);
                }
            }
        }

        public override string EmailAlertTypeName
        {
            get
            {
                return TaskType.EmailAlertTypeName;
            }
            set
            {
                if (TaskType.EmailAlertTypeName != value)
                {
                    TaskType.EmailAlertTypeName = value;
                    RaisePropertyChanged(PropertyNameHelper.GetPropertyName(() => EmailAlertTypeName));
                    ModelService.Update(TaskType);
                }
            }
        }

        public override string EmailImmediateAddresses
        {
            get
            {
                return TaskType.EmailImmediateAddresses;
            }
            set
            {
                if (TaskType.EmailImmediateAddresses != value)
                {
                    TaskType.EmailImmediateAddresses = value;
                    RaisePropertyChanged(PropertyNameHelper.GetPropertyName(() => EmailImmediateAddresses));
                    ModelService.Update(TaskType);
                }
            }
        }

        public override bool SendResponses
        {
            get
            {
                return TaskType.SendResponses;
            }
            set
            {
                if (TaskType.SendResponses != value)
                {
                    TaskType.SendResponses = value;
                    RaisePropertyChanged(PropertyNameHelper.GetPropertyName(() => SendResponses));
                    ModelService.Update(TaskType);
                }
            }
        }

        public override bool AdminVisible
        {
            get
            {
                return TaskType.AdminVisible;
            }
            set
            {
                if (TaskType.AdminVisible != value)
                {
                    TaskType.AdminVisible = value;
                    RaisePropertyChanged(PropertyNameHelper.GetPropertyName(() => AdminVisible));
                    ModelService.Update(TaskType);
                }
            }
        }

        public override string AdminGroup
        {
            get
            {
                return TaskType.AdminGroup;
            }
            set
            {
                if (TaskType.AdminGroup != value)
                {
                    TaskType.AdminGroup = value;
                    RaisePropertyChanged(PropertyNameHelper.GetPropertyName(() => AdminGroup));
                    ModelService.Update(TaskType);
                }
            }
        }

        public override bool CheckpointRequired
        {
            get
            {
                return TaskType.CheckpointRequired;
            }
            set
            {
                if (TaskType.CheckpointRequired != value)
                {
                    TaskType.CheckpointRequired = value;
                    RaisePropertyChanged(PropertyNameHelper.GetPropertyName(() => CheckpointRequired));
                    ModelService.Update(TaskType);
                }
            }
        }

        public override bool Visible
        {
            get
            {
                return TaskType.Visible;
            }
            set
            {
                if (TaskType.Visible != value)
                {
                    TaskType.Visible = value;
                    RaisePropertyChanged(PropertyNameHelper.GetPropertyName(() => Visible));
                    ModelService.Update(TaskType);
                }
            }
        }


        /// <summary>
        /// Empty while task type or navigation editing is on. In all other cases the base text is
        /// returned.
        /// </summary>
        public override string TextOn
        {
            get
            {
                return CanEditTaskType || CanEditNavigation ? string.Empty : base.TextOn;
            }
        }

        public override string TextOff
        {
            get
            {
                return CanEditTaskType || CanEditNavigation ? string.Empty : base.TextOff;
            }
        }

        #region cloneable

        public override bool CanExecuteClone
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Clones the current step into a new step placed after it. Only a successful clone saves
        /// the task type, requests a reset, reloads through Update, shows the completion alert and
        /// refreshes the navigation overview. A non-cloneable step gets its error alert inside
        /// CreateClone.
        /// </summary>
        public override async void ExecuteClone()
        {
            if (CreateClone(TaskType))
            {
                await ModelService.SetTaskType(TaskType, true);
                RaiseResetRequired();
                Update();
                SendAlertMessage(TermValue.CloningCompletedTitle, TermValue.CloningCompletedMessage);
                RaiseNavigationOverviewPropertyChanged();
            }
        }

        /// <summary>
        /// Clone-time id maps. BindingXmlIdLookup maps each source element's own id, and
        /// ChainingXmlIdLookup maps chain and chain-forward ids. Both are rebuilt on each
        /// CreateClone call.
        /// </summary>
        public Dictionary<Guid, Guid> ChainingXmlIdLookup { get; set; }
        public Dictionary<Guid, Guid> BindingXmlIdLookup { get; set; }

        /// <summary>
        /// Copies a step's elements either into a new step spliced after the source, when no
        /// destination is given, or into an existing destination step. It returns true only for the
        /// new-step path, once that step has been added to the model and the view models.
        /// </summary>
        private bool CreateClone(TaskType baseTaskType, TaskTypeStep sourceTaskTypeStep = null, TaskTypeStep destinationTaskTypeStep = null)
        {
            bool raiseResetRequired = false;
            Guid ttstXmlId = Guid.Empty;
            // With no source given, the step matching ViewModelLocator.Current.StepXmlId is
            // cloned.
            if (sourceTaskTypeStep == null)
            {
                sourceTaskTypeStep = baseTaskType.Steps.FirstOrDefault(
                    step => step.XmlId == ViewModelLocator.Current.StepXmlId);
            }
            if (sourceTaskTypeStep != null)
            {
                if (sourceTaskTypeStep.Cloneable || sourceTaskTypeStep.VisualElementGroup)
                {
                    // Normalizes the source navigation. A missing list is created, a first choice
                    // with an empty StepXmlId clears the list, and otherwise that first target is
                    // remembered as the successor.
                    if (sourceTaskTypeStep.Navigation == null)
                    {
                        sourceTaskTypeStep.Navigation = new List<TaskTypeStepNavigationChoice>();
                    }
                    else
                    {
                        var firstNavigation = sourceTaskTypeStep.Navigation.FirstOrDefault();
                        if (firstNavigation != null)
                        {
                            if (firstNavigation.StepXmlId == Guid.Empty)
                            {
                                sourceTaskTypeStep.Navigation = new List<TaskTypeStepNavigationChoice>();
                            }
                            else
                            {
                                ttstXmlId = firstNavigation.StepXmlId;
                            }
                        }
                    }
                    if (destinationTaskTypeStep == null)
                    {
                        raiseResetRequired = true;
                        string title = sourceTaskTypeStep.Title;
                        // The ClonedFromText prefix is added only once. Cloning "Inspection" gives
                        // the prefixed title, and cloning that copy keeps the same title.
                        if (!title.Contains(TermValue.ClonedFromText))
                        {
                            title = String.Format("{0} {1}", TermValue.ClonedFromText, sourceTaskTypeStep.Title);
                        }
                        destinationTaskTypeStep = new TaskTypeStep
                        {
                            XmlId = Guid.NewGuid(),
                            // ReSharper disable once SpecifyACultureInStringConversionExplicitly
                            Name = string.Format("Step {0}", DateTime.Now.ToString("HHmmss")),
                            Title = title,
                            VisualElements = new List<VisualElement>()
                        };
                        // Splicing turns A→B into A→A2→B. The copy takes over the link to B, every
                        // choice on A is removed from ModelService and A's list is emptied, and
                        // the A→A2 link is added further down. Only the first choice's target
                        // carries over.
                        if (ttstXmlId != Guid.Empty)
                        {
                            if (destinationTaskTypeStep.Navigation == null)
                            {
                                destinationTaskTypeStep.Navigation = new List<TaskTypeStepNavigationChoice>();
                            }
                            destinationTaskTypeStep.Navigation.Add(new TaskTypeStepNavigationChoice
                            {
                                StepXmlId = ttstXmlId
                            });
                            foreach (TaskTypeStepNavigationChoice navigationChoice in sourceTaskTypeStep.Navigation)
                            {
                                ModelService.Remove(navigationChoice);
                            }
                            sourceTaskTypeStep.Navigation = new List<TaskTypeStepNavigationChoice>();
                        }
                    }

                    // The lookups are built over all source elements before any copy is made, so
                    // binds and chains between two elements of the step point at the two copies.
                    // Example: X binds to Y, so the copy of X binds to the copy of Y. Ids pointing
                    // outside the step have no entry and stay unchanged.
                    ChainingXmlIdLookup = new Dictionary<Guid, Guid>();
                    BindingXmlIdLookup = new Dictionary<Guid, Guid>();
                    foreach (var visualElement in sourceTaskTypeStep.VisualElements)
                    {
                        if (visualElement.XmlId != Guid.Empty)
                        {
                            if (!BindingXmlIdLookup.ContainsKey(visualElement.XmlId))
                            {
                                BindingXmlIdLookup.Add(visualElement.XmlId, Guid.NewGuid());
                            }
                        }
                        if (visualElement.ChainForwardXmlId != Guid.Empty)
                        {
                            if (!ChainingXmlIdLookup.ContainsKey(visualElement.ChainForwardXmlId))
                            {
                                ChainingXmlIdLookup.Add(visualElement.ChainForwardXmlId, Guid.NewGuid());
                            }
                        }
                        if (visualElement.ChainXmlId != Guid.Empty)
                        {
                            if (!ChainingXmlIdLookup.ContainsKey(visualElement.ChainXmlId))
                            {
                                ChainingXmlIdLookup.Add(visualElement.ChainXmlId, Guid.NewGuid());
                            }
                        }
                    }

                    // Elements are copied in Sequence order, so CloneVisualElement's
                    // highest-plus-ten numbering keeps their relative order. Example: source 10,
                    // 30, 20 copied into an empty step gives 10, 20, 30. Only the nine type checks
                    // below produce a copy; an element of any other type is passed over.
                    foreach (var visualElement in sourceTaskTypeStep.VisualElements.OrderBy(ve=>ve.Sequence))
                    {
                        var textBoxVisualElement = visualElement as TextBoxVisualElement;
                        if (textBoxVisualElement != null)
                        {
                            CloneVisualElement(textBoxVisualElement, destinationTaskTypeStep);
                        }
                        else
                        {
                            var checkBoxVisualElement = visualElement as CheckBoxVisualElement;
                            if (checkBoxVisualElement != null)
                            {
                                CloneVisualElement(checkBoxVisualElement, destinationTaskTypeStep);
                            }
                            else
                            {
                                var listVisualElement = visualElement as ListVisualElement;
                                if (listVisualElement != null)
                                {
                                    CloneVisualElement(listVisualElement, destinationTaskTypeStep);
                                }
                                else
                                {
                                    var signatureVisualElement = visualElement as SignatureVisualElement;
                                    if (signatureVisualElement != null)
                                    {
                                        CloneVisualElement(signatureVisualElement, destinationTaskTypeStep);
                                    }
                                    else
                                    {
                                        var dateTimeVisualElement = visualElement as DateTimeVisualElement;
                                        if (dateTimeVisualElement != null)
                                        {
                                            CloneVisualElement(dateTimeVisualElement, destinationTaskTypeStep);
                                        }
                                        else
                                        {
                                            var imageCaptureVisualElement = visualElement as ImageCaptureVisualElement;
                                            if (imageCaptureVisualElement != null)
                                            {
                                                CloneVisualElement(imageCaptureVisualElement, destinationTaskTypeStep);
                                            }
                                            else
                                            {
                                                var videoCaptureVisualElement = visualElement as VideoCaptureVisualElement;
                                                if (videoCaptureVisualElement != null)
                                                {
                                                    CloneVisualElement(videoCaptureVisualElement, destinationTaskTypeStep);
                                                }
                                                else
                                                {
                                                    var imageDrawVisualElement = visualElement as ImageDrawVisualElement;
                                                    if (imageDrawVisualElement != null)
                                                    {
                                                        CloneVisualElement(imageDrawVisualElement, destinationTaskTypeStep);
                                                    }
                                                    else
                                                    {
                                                        var labelVisualElement = visualElement as LabelVisualElement;
                                                        if (labelVisualElement != null)
                                                        {
                                                            CloneVisualElement(labelVisualElement, destinationTaskTypeStep);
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

                    // On the new-step path only, the source links to the copy, the copy is flagged
                    // Cloneable and Removable, and it is added to the model and given a view model
                    // one Sequence above the highest.
                    if (raiseResetRequired)
                    {
                        sourceTaskTypeStep.Navigation?.Add(new TaskTypeStepNavigationChoice
                        {
                            StepXmlId = destinationTaskTypeStep.XmlId
                        });
                        destinationTaskTypeStep.Cloneable = true;
                        destinationTaskTypeStep.Removable = true;
                        baseTaskType.Steps.Add(destinationTaskTypeStep);
                        TaskTypeSteps.Add(
                            destinationTaskTypeStep.CreateViewModelForEdit(
                                TaskTypeSteps.Max(vm => vm.Sequence) + 1, AggregateService, this));
                        return true;
                    }
                }
                else
                {
                    SendAlertMessage(TermValue.CloningErrorTitle, TermValue.CloningErrorStepNotCloneableMessage);
                }
            }
            return false;
        }

        /// <summary>
        /// Clones the element, remaps its ids through the clone lookups, and appends it with the
        /// highest existing Sequence plus ten, or 10 in an empty step. Example: a destination with
        /// maximum 40 gives the copy 50.
        /// </summary>
        private void CloneVisualElement<T> (T visualElement, TaskTypeStep nextTaskTypeStep) where T : VisualElement
        {
            T clonedVisualElement = visualElement.Clone();

            ResetPropertiesForClone(clonedVisualElement);

            if (nextTaskTypeStep.VisualElements == null)
            {
                nextTaskTypeStep.VisualElements = new List<VisualElement>();
            }
            if (nextTaskTypeStep.VisualElements.Count > 0)
            {
                clonedVisualElement.Sequence = nextTaskTypeStep.VisualElements.Max(ve => ve.Sequence) + 10;
            }
            else
            {
                clonedVisualElement.Sequence = 10;
            }
            nextTaskTypeStep.VisualElements.Add(clonedVisualElement);

        }

        /// <summary>
        /// Rewrites the copy's own id, its chain and chain-forward ids, and each bind's source and
        /// target ids through the clone lookups. Any id without an entry stays as it was.
        /// </summary>
        private void ResetPropertiesForClone<T>(T clonedVisualElement) where T : VisualElement
        {
            if (clonedVisualElement.XmlId != Guid.Empty)
            {
                if (BindingXmlIdLookup.ContainsKey(clonedVisualElement.XmlId))
                {
                    clonedVisualElement.XmlId = BindingXmlIdLookup[clonedVisualElement.XmlId];
                }
            }
            if (clonedVisualElement.ChainForwardXmlId != Guid.Empty)
            {
                if (ChainingXmlIdLookup.ContainsKey(clonedVisualElement.ChainForwardXmlId))
                {
                    clonedVisualElement.ChainForwardXmlId = ChainingXmlIdLookup[clonedVisualElement.ChainForwardXmlId];
                }
            }
            if (clonedVisualElement.ChainXmlId != Guid.Empty)
            {
                if (ChainingXmlIdLookup.ContainsKey(clonedVisualElement.ChainXmlId))
                {
                    clonedVisualElement.ChainXmlId = ChainingXmlIdLookup[clonedVisualElement.ChainXmlId];
                }
            }
            if (clonedVisualElement.VisualElementBinds != null)
            {
                foreach (var visualElementBind in clonedVisualElement.VisualElementBinds)
                {
                    if (BindingXmlIdLookup.ContainsKey(visualElementBind.SourceVisualElementXmlId))
                    {
                        visualElementBind.SourceVisualElementXmlId = BindingXmlIdLookup[visualElementBind.SourceVisualElementXmlId];
                    }
                    if (BindingXmlIdLookup.ContainsKey(visualElementBind.VisualElementXmlId))
                    {
                        visualElementBind.VisualElementXmlId = BindingXmlIdLookup[visualElementBind.VisualElementXmlId];
                    }

                }
            }
        }
        #endregion

        #endregion

        /// <summary>
        /// The list is created on first read, and every read calls PopulateEmailImmediateOptions,
        /// which does work only while the list is still empty.
        /// </summary>
        public ObservableCollection<EmailImmediateOption> EmailImmediateOptions
        {
            get
            {
                if (_emailImmediateOptions == null)
                {
                    _emailImmediateOptions = new ObservableCollection<EmailImmediateOption>();
                }
                PopulateEmailImmediateOptions();
                return _emailImmediateOptions;
            }
        }

        /// <summary>
        /// Fills the list once, in the order Enum.GetValues returns, then selects the index whose
        /// name equals EmailImmediate. With no match, index 0 is chosen, and the index setter then
        /// writes the first option's name into EmailImmediate and saves it. Reading
        /// EmailImmediateOptions inside the loop re-enters this method, which returns at once
        /// because the list is no longer empty.
        /// </summary>
        private void PopulateEmailImmediateOptions()
        {
            if (_emailImmediateOptions.Count == 0)
            {
                foreach (EmailImmediateOption item in Enum.GetValues(typeof(EmailImmediateOption)).Cast<EmailImmediateOption>())
                {
                    _emailImmediateOptions.Add(item);
                }
                bool matchFound = false;
                for (int i = 0; i < EmailImmediateOptions.Count; i++)
                {
                    EmailImmediateOption emailImmediateOption;
                    if (Enum.TryParse(EmailImmediateOptions[i].ToString(), out emailImmediateOption))
                    {
                        if (EmailImmediate == emailImmediateOption.ToString())
                        {
                            EmailImmediateOptionIndex = i;
                            matchFound = true;
                            break;
                        }
                    }
                }
                if (!matchFound)
                {
                    EmailImmediateOptionIndex = 0;
                }
            }
        }

        public int EmailImmediateOptionIndex
        {
            get
            {
                return _emailImmediateOptionIndex;
            }

            // Negative values such as -1 are ignored. Otherwise the index is stored and
            // EmailImmediate is set to that option's name, which saves only if it differs. Callers
            // must pass an index below the option count.
            set
            {
                if (value > -1)
                {
                    _emailImmediateOptionIndex = value;
                    RaisePropertyChanged(() => EmailImmediateOptionIndex);
                    if (EmailImmediateOptions.Count > 0)
                    {
                        EmailImmediate = EmailImmediateOptions[EmailImmediateOptionIndex].ToString();
                    }
                }
            }
        }

        public Expression<Func<int>> EmailImmediateOptionIndexExpression
        {
            get { return () => EmailImmediateOptionIndex; }
        }

        #region IToggleCanSwitchCommander

        public ICommand PerformToggleCanSwitch
        {
            get
            {
                return CreateCommand(ExecuteToggleCanSwitch, () => CanExecuteToggleCanSwitch);
            }
        }

        public bool CanExecuteToggleCanSwitch
        {
            get
            {
                return CanEdit;
            }
        }

        /// <summary>
        /// Flips switch mode and forces bind, chain, reorder, expansion and clone off, then
        /// rebuilds a flagged step or raises a CurrentTaskTypeStep notice.
        /// </summary>
        public void ExecuteToggleCanSwitch()
        {
            SetCanSwitch();
            SetCanBind(false);
            SetCanChain(false);
            SetCanReorder(false);
            SetIsExpanded(false);
            SetCanClone(false);
            RaiseResetRequired();
            if (CurrentTaskTypeEditStep.UpdateRequired)
            {
                CurrentTaskTypeEditStep.Update();
                CurrentTaskTypeEditStep.UpdateRequired = false;
            }
            else
            {
                RaisePropertyChanged(() => CurrentTaskTypeStep);
            }
        }

        public string ToggleCanSwitchCommandText
        {
            get
            {
                return TermValue.ToggleCanSwitchCommandText;
            }
        }
        #region visuals

        public string ToggleCanSwitchCommandImage
        {
            get
            {
                return CanSwitch ? Images.CommandImage.Cancel : Images.CommandImage.Switch;
            }
        }

        #endregion

        #endregion

        #region Privacy level

        public ObservableCollection<TaskTypePrivacyLevel> PrivacyLevels
        {
            get
            {
                if (_privacyLevels == null)
                {
                    _privacyLevels = new ObservableCollection<TaskTypePrivacyLevel>();
                }
                PopulatePrivacyLevels();
                return _privacyLevels;
            }
        }

        /// <summary>
        /// Works like the email option list. It fills once from the enum, selects the entry equal
        /// to PrivacyLevel, and falls back to index 0, which writes the first level back into
        /// TaskType.
        /// </summary>
        private void PopulatePrivacyLevels()
        {
            if (_privacyLevels.Count == 0)
            {
                foreach (TaskTypePrivacyLevel item in Enum.GetValues(typeof(TaskTypePrivacyLevel)).Cast<TaskTypePrivacyLevel>())
                {
                    _privacyLevels.Add(item);
                }
                bool matchFound = false;
                for (int i = 0; i < PrivacyLevels.Count; i++)
                {
                    TaskTypePrivacyLevel taskTypePrivacyLevel;
                    if (Enum.TryParse(PrivacyLevels[i].ToString(), out taskTypePrivacyLevel))
                    {
                        if (PrivacyLevel == taskTypePrivacyLevel)
                        {
                            PrivacyLevelIndex = i;
                            matchFound = true;
                            break;
                        }
                    }
                }
                if (!matchFound)
                {
                    PrivacyLevelIndex = 0;
                }
            }
        }

        public int PrivacyLevelIndex
        {
            get
            {
                return _privacyLevelIndex;
            }

            // Negative values are ignored. Otherwise the chosen level is written into
            // PrivacyLevel, which saves only when it differs.
            set
            {
                if (value > -1)
                {
                    _privacyLevelIndex = value;
                    RaisePropertyChanged(() => PrivacyLevelIndex);
                    if (PrivacyLevels.Count > 0)
                    {
                        PrivacyLevel = PrivacyLevels[PrivacyLevelIndex];
                    }
                }
            }
        }

        public Expression<Func<int>> PrivacyLevelIndexExpression
        {
            get { return () => PrivacyLevelIndex; }
        }
        #region visuals

        public override TaskTypePrivacyLevel PrivacyLevel
        {
            get
            {
                return TaskType.PrivacyLevel;
            }
            set
            {
                if (TaskType.PrivacyLevel != value)
                {
                    TaskType.PrivacyLevel = value;
                    RaisePropertyChanged(PropertyNameHelper.GetPropertyName(() => PrivacyLevel));
                    ModelService.Update(TaskType);
                }
            }
        }
        #region conveniences

        /// <summary>
        /// Update resets this to false after every structural reload. The export alert's callback
        /// sets it on the stored task type.
        /// </summary>
        public override bool Exported
        {
            get
            {
                return TaskType.Exported;
            }
            set
            {
                if (TaskType.Exported != value)
                {
                    TaskType.Exported = value;
                    RaisePropertyChanged(PropertyNameHelper.GetPropertyName(() => Exported));
                    ModelService.Update(TaskType);
                }
            }
        }

        /// <summary>
        /// A change also refreshes LastExportedText, which formats this value.
        /// </summary>
        public override DateTime LastExportDateTime
        {
            get
            {
                return TaskType.LastExportDateTime;
            }
            set
            {
                if (TaskType.LastExportDateTime != value)
                {
                    TaskType.LastExportDateTime = value;
                    RaisePropertyChanged(PropertyNameHelper.GetPropertyName(() => LastExportDateTime));
                    RaisePropertyChanged(() => LastExportedText);
                    ModelService.Update(TaskType);
                }
            }
        }

        #endregion

        #endregion

        #endregion
        #region task type removal

        public ICommand PerformRemoveTaskType
        {
            get
            {
                return CreateCommand(ExecuteRemoveTaskType, () => CanExecuteRemoveTaskType);
            }
        }

        public bool CanExecuteRemoveTaskType
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// After confirmation, removes the task type through RemoveObsoleteTaskTypes and then
        /// refreshes both form list view models. Declining does nothing.
        /// </summary>
        public void ExecuteRemoveTaskType()
        {
            SendAlertMessage(TermValue.RemoveAreYouSureTitle, TermValue.RemoveAreYouSureMessage, async () =>
            {

                await ModelService.RemoveObsoleteTaskTypes(new List<TaskType> { TaskType });

                this.SendActionMessage<SmartFormsEditViewModel>(ActionMessageType.Refresh);
                this.SendActionMessage<SmartFormsViewModel>(ActionMessageType.Refresh);
            }, () =>
            {
                return;
            });
        }

        public string RemoveTaskTypeCommandText
        {
            get
            {
                return TermValue.RemoveTaskTypeCommandText;
            }
        }
        #region visuals

        public string RemoveTaskTypeCommandImage
        {
            get
            {
                return Images.CommandImage.RemoveTaskType;
            }
        }
        #region exported

        /// <summary>
        /// MinValue, which Update and ExecuteAdd set, means the pending text. Any other value is
        /// formatted with "G", the general date and long time pattern of the current culture.
        /// </summary>
        public string LastExportedText
        {
            get
            {
                if (LastExportDateTime == DateTime.MinValue)
                {
                    return TermValue.PendingExportText;
                }
                return String.Format(TermValue.LastExportedText, LastExportDateTime.ToString("G"));
            }
        }

        #endregion

        #endregion
        #endregion

        #region visual element removal

        public ICommand PerformRemoveVisualElements
        {
            get
            {
                return CreateCommand(ExecuteRemoveVisualElements, () => CanExecuteRemoveVisualElements);
            }
        }

        public bool CanExecuteRemoveVisualElements
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// After confirmation, removes each element of the current step without a per-element
        /// prompt and reloads through Update. It then flags the current step UpdateRequired, so the
        /// next Edit, Done or mode toggle rebuilds that step.
        /// </summary>
        public void ExecuteRemoveVisualElements()
        {
            SendAlertMessage(TermValue.RemoveAreYouSureTitle, TermValue.RemoveAreYouSureMessage, () =>
            {
                foreach (var visualElementEditViewModel in CurrentTaskTypeEditStep.VisualElementsForEdit)
                {
                    visualElementEditViewModel.ExecuteRemoveWithoutPrompt(false);
                }

                Update();
                CurrentTaskTypeEditStep.UpdateRequired = true;
            }, () =>
            {
                return;
            });
        }

        public string RemoveVisualElementsCommandText
        {
            get
            {
                return TermValue.RemoveVisualElementsCommandText;
            }
        }
        #region visuals

        public string RemoveVisualElementsCommandImage 
        {
            get
            {
                return Images.CommandImage.RemoveVisualElements;
            }
        }

        #endregion

        #endregion

        #region abstract member



        public override bool VisualElementGroup
        {
            get
            {
                return TaskType.VisualElementGroup;
            }
            set
            {
                if (TaskType.VisualElementGroup != value)
                {
                    TaskType.VisualElementGroup = value;
                    RaisePropertyChanged(PropertyNameHelper.GetPropertyName(() => VisualElementGroup));
                    ModelService.Update(TaskType);
                }
            }
        }

        #endregion

        #region IAddCommander

        public ICommand PerformAdd
        {
            get
            {
                return CreateCommand(ExecuteAdd, () => CanExecuteAdd);
            }
        }

        public bool CanExecuteAdd
        {
            get { return true; }
        }

        /// <summary>
        /// Runs the same preparation as ExecuteExport, giving fresh ids to this task type and its
        /// chained task types. Each copy is then marked as a designer task type and not exported
        /// and saved. Unlike export, nothing goes to the tasking response service and no upload
        /// message is sent.
        /// </summary>
        public async void ExecuteAdd()
        {
            using (new IsBusyWrapper(this))
            {
                Guid taskTypeXmlId = TaskType.XmlId;
                TaskTypeXmlIdLookup = new Dictionary<Guid, Guid>();
                TaskTypeStepXmlIdLookup = new Dictionary<Guid, Guid>();
                VisualElementXmlIdLookup = new Dictionary<Guid, Guid>();
                ChainXmlIdLookup = new Dictionary<Guid, Guid>();
                var taskTypes = new List<TaskType>();
                // ReSharper disable once RedundantAssignment
                List<Guid> chainTaskTypeXmlIds;

                string adminGroup = Guid.NewGuid().ToString();

                // ReSharper disable once InconsistentNaming
                var baseTT = TaskType;
                if (baseTT != null)
                {
                    PrepareForExport(baseTT, adminGroup);
                    taskTypes.Add(baseTT);
                    chainTaskTypeXmlIds = new List<Guid>();
                    chainTaskTypeXmlIds = GetChainTaskTypeXmlIds(baseTT, chainTaskTypeXmlIds);
                    foreach (var chainTaskTypeXmlId in chainTaskTypeXmlIds)
                    {
                        var chainTT = ModelService.TaskTypes.FirstOrDefault(tt => tt.XmlId == chainTaskTypeXmlId);
                        if (chainTT != null)
                        {
                            PrepareForExport(chainTT, adminGroup, false);
                            taskTypes.Add(chainTT);
                        }
                    }
                    foreach (var taskType in taskTypes)
                    {
                        AssignFromLookups(taskType);
                    }
                }
                // The blank-form placeholder title is swapped for the default designer title.
                // SetTaskType is called with false here, where the structural edits elsewhere pass
                // true. With no TaskType the list is empty and nothing is saved.
                foreach (TaskType taskType in taskTypes)
                {
                    taskType.Origin = OriginType.Designer;
                    if (taskType.Title == TermValue.CreateBlankSmartFormText)
                    {
                        taskType.Title = TermValue.DefaultSmartFormDesignerText;
                    }
                    taskType.Exported = false;
                    taskType.LastExportDateTime = DateTime.MinValue;
                    await ModelService.SetTaskType(taskType, false);
                }
                // Only when the parent list is an edit list is it refreshed, its blank template
                // title restored and its popup closed.
                var viewModel = this.SmartFormsViewModel as SmartFormsEditViewModel;
                if (viewModel != null)
                {
                    viewModel.Refresh();
                    viewModel.BlankTaskType.Title = TermValue.CreateBlankSmartFormText;
                    viewModel.PopupShown = false;
                }
            }
        }
        #region visuals
        public string AddCommandText
        {
            get
            {
                return TermValue.AddCommandText;
            }
        }
        public string AddCommandImage
        {
            get
            {
                return Images.CommandImage.Add;
            }
        }
        #endregion


        #endregion

        #region IToggleClonable


        public ICommand PerformToggleCanClone
        {
            get
            {
                return CreateCommand(ExecuteToggleCanClone, () => CanExecuteToggleCanClone);
            }
        }

        public bool CanExecuteToggleCanClone
        {
            get
            {
                return CanEdit;
            }
        }

        /// <summary>
        /// Flips clone mode and forces switch, bind, chain, reorder and expansion off, then
        /// rebuilds a flagged step or raises a CurrentTaskTypeStep notice.
        /// </summary>
        public void ExecuteToggleCanClone()
        {
            SetCanClone();
            SetCanSwitch(false);
            SetCanBind(false);
            SetCanChain(false);
            SetCanReorder(false);
            SetIsExpanded(false);
            RaiseResetRequired();
            if (CurrentTaskTypeEditStep.UpdateRequired)
            {
                CurrentTaskTypeEditStep.Update();
                CurrentTaskTypeEditStep.UpdateRequired = false;
            }
            else
            {
                RaisePropertyChanged(() => CurrentTaskTypeStep);
            }
        }

        public string ToggleCanCloneCommandText
        {
            get
            {
                return TermValue.ToggleCanCloneCommandText;
            }
        }
        #region visuals

        public string ToggleCanCloneCommandImage
        {
            get
            {
                return CanClone ? Images.CommandImage.Cancel : Images.CommandImage.Clone;
            }
        }

        #endregion

        /// <summary>
        /// Uses the same three-level pattern as SetCanEdit for clone mode, then refreshes the clone
        /// command image that reads CanClone.
        /// </summary>
        private void SetCanClone(bool? canClone = null, TaskTypeStepEditViewModel taskTypeStepEditViewModel = null)
        {
            if (taskTypeStepEditViewModel == null)
            {
                taskTypeStepEditViewModel = CurrentTaskTypeEditStep;
            }
            if (canClone.HasValue)
            {
                taskTypeStepEditViewModel.CanClone = canClone.Value;
            }
            else
            {
                taskTypeStepEditViewModel.CanClone = !taskTypeStepEditViewModel.CanClone;
            }
            // ReSharper disable once InconsistentNaming
            foreach (var VEVM in taskTypeStepEditViewModel.VisualElementsForEdit)
            {
                if (canClone.HasValue)
                {
                    VEVM.CanClone = canClone.Value;
                }
                else
                {
                    VEVM.CanClone = !VEVM.CanClone;
                }
            }
            if (canClone.HasValue)
            {
                CanClone = canClone.Value;
            }
            else
            {
                CanClone = !CanClone;
            }
            RaisePropertyChanged(() => ToggleCanCloneCommandImage);
        }

        #endregion

        #region advanced navigation

        /// <summary>
        /// On a real change, the step title list is reset, the step view models are dropped and a
        /// notice is raised for TaskTypeStepsForEdit.
        /// </summary>
        public bool AdvancedNavigation 
        {
            get
            {
                return _advancedNavigation;
            }
            set
            {
                if (_advancedNavigation != value)
                {
                    TaskTypeStepTitles = new List<string>();
                    _advancedNavigation = value;
                    RaisePropertyChanged(PropertyNameHelper.GetPropertyName(() => AdvancedNavigation));
                    TaskTypeSteps = null;
                    RaisePropertyChanged(() => TaskTypeStepsForEdit);
                }
            }
        }

        #endregion

        #region abstract

        public override bool CloneableSteps
        {
            get
            {
                return TaskType.CloneableSteps;
            }
            set
            {
                if (TaskType.CloneableSteps != value)
                {
                    TaskType.CloneableSteps = value;
                    RaisePropertyChanged(PropertyNameHelper.GetPropertyName(() => CloneableSteps));
                    ModelService.Update(TaskType);
                }
            }
        }

        #endregion

        #region IRemoveTaskTypeStepCommander

        public ICommand PerformRemoveTaskTypeStep
        {
            get
            {
                return CreateCommand(ExecuteRemoveTaskTypeStep, () => CanExecuteRemoveTaskTypeStep);
            }
        }

        /// <summary>
        /// The start step can never be removed, and with no current step the command is disabled.
        /// </summary>
        public bool CanExecuteRemoveTaskTypeStep
        {
            get
            {
                if (CurrentTaskTypeStep != null)
                {
                    return CurrentTaskTypeStep.XmlId != StartStepXmlId;
                }
                return false;
            }
        }

        /// <summary>
        /// Steps not flagged Removable get an error alert. Removable steps go through a
        /// confirmation prompt whose accept path is ProcessRemoveTaskTypeStep.
        /// </summary>
        public void ExecuteRemoveTaskTypeStep()
        {
            if (CurrentTaskTypeEditStep.Removable)
            {
                SendAlertMessage(TermValue.RemoveAreYouSureTitle, TermValue.RemoveAreYouSureMessage,
                    ProcessRemoveTaskTypeStep, () =>
                    {
                        return;
                    });
            }
            else
            {
                SendAlertMessage(TermValue.RemovalErrorTitle, TermValue.RemovalErrorStepNotRemovableMessage);
            }
        }

        /// <summary>
        /// Finds the first step whose navigation targets the current step and relinks it past the
        /// current one. Example: A→B→C with B removed gives A→C. If no step links to the current
        /// one, nothing happens and no alert is shown.
        /// </summary>
        private void ProcessRemoveTaskTypeStep()
        {
            TaskTypeStepEditViewModel previousStepEditViewModel = null;
            foreach (var taskTypeStepEditViewModel in TaskTypeStepsForEdit)
            {
                if ((from n in taskTypeStepEditViewModel.NavigationForEdit
                     where n.StepXmlId == CurrentTaskTypeEditStep.XmlId
                     select n).Any())
                {
                    previousStepEditViewModel = taskTypeStepEditViewModel;
                    break;
                }
            }
            if (previousStepEditViewModel != null)
            {
                // Each of the removed step's outgoing targets becomes a new choice on the previous
                // step, handed to ModelService.Process.
                foreach (var navigationChoice in CurrentTaskTypeEditStep.NavigationForEdit)
                {
                    var navigationChoiceModel = new TaskTypeStepNavigationChoice
                    {
                        TaskTypeStepXmlId = previousStepEditViewModel.XmlId,
                        StepXmlId = navigationChoice.StepXmlId
                    };
                    ModelService.Process(navigationChoiceModel);
                }
                // The previous step's model is reloaded and its cached Navigation cleared, so it
                // reflects the new choices.
                previousStepEditViewModel.TaskTypeStep = ModelService.GetTaskTypeStep(previousStepEditViewModel.XmlId);
                previousStepEditViewModel.Navigation = null;

                // The step is removed before ExecutePrevious pops the navigation stack, so
                // navigation returns to the step before it.
                CurrentTaskTypeEditStep.ExecuteRemoveWithoutPrompt(true);

                ExecutePrevious();

                SendAlertMessage(TermValue.RemovalCompletedTitle, TermValue.RemovalCompletedMessage);
            }
        }

        #region visuals
        public string RemoveTaskTypeStepCommandText
        {
            get
            {
                return TermValue.RemoveTaskTypeStepCommandText;
            }
        }
        public string RemoveTaskTypeStepCommandImage
        {
            get
            {
                return Images.CommandImage.RemoveTaskTypeStep;
            }
        }
        #endregion

        #endregion


        /// <summary>
        /// Read from configuration on every access. Basic users gain reorder and show-in-reports
        /// toggling without edit mode.
        /// </summary>
        public SmartFormDesignerUserType SmartFormDesignerUserType
        {
            get
            {
                return ConfigurationService.SmartFormDesignerUserType;
            }
        }


        #region IToggleCanShowInReportsCommander

        public ICommand PerformToggleCanShowInReports
        {
            get
            {
                return CreateCommand(ExecuteToggleCanShowInReports, () => CanExecuteToggleCanShowInReports);
            }
        }

        public bool CanExecuteToggleCanShowInReports
        {
            get
            {
                return GetCanExecuteToggleCanShowInReports();
            }
        }

        private bool GetCanExecuteToggleCanShowInReports()
        {
            return CanEdit || SmartFormDesignerUserType == SmartFormDesignerUserType.Basic;
        }

        public void ExecuteToggleCanShowInReports()
        {
            SetCanShowInReports();
        }

        /// <summary>
        /// Flips the flag through the property, then refreshes the text and image, which both read
        /// CanShowInReports.
        /// </summary>
        private void SetCanShowInReports()
        {
            CanShowInReports = !CanShowInReports;
            RaisePropertyChanged(() => ToggleCanShowInReportsCommandImage);
            RaisePropertyChanged(() => ToggleCanShowInReportsCommandText);
        }

        public string ToggleCanShowInReportsCommandText
        {
            get
            {
                return CanShowInReports ? TermValue.ToggleCanShowInReportsTrueCommandText : TermValue.ToggleCanShowInReportsFalseCommandText;
            }
        }
        #region visuals

        public string ToggleCanShowInReportsCommandImage
        {
            get
            {
                return CanShowInReports ? Images.CommandImage.Done : Images.CommandImage.Cancel;
            }
        }
        #region conveniences

        /// <summary>
        /// Stored on the current step rather than on this object. The getter returns false when
        /// there is no current edit step.
        /// </summary>
        public bool CanShowInReports
        {
            get
            {
                return ((CurrentTaskTypeEditStep != null && CurrentTaskTypeEditStep.ShowInReports));
            }
            set
            {
                if (value != CurrentTaskTypeEditStep.ShowInReports)
                {
                    CurrentTaskTypeEditStep.ShowInReports = value;
                    RaisePropertyChanged(PropertyNameHelper.GetPropertyName(() => CanShowInReports));
                    RaisePropertyChanged(() => CanExecuteToggleCanShowInReports);
                }
            }
        }
        #endregion
        #endregion

        #endregion
    }
}
