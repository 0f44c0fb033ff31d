/*
 * Edits one visual element of a task type step in a designer. Most property setters write the new
 * value to both the in-memory VisualElement and its VisualElementBase record, hand the record to
 * ModelService.Update, and raise change events for the properties that depend on it. Mode flags
 * (CanEdit, CanBind, CanReorder, CanSwitch, CanClone, CanChain) decide which commands are enabled,
 * and flipping a flag drops cached lists so they rebuild on the next read. Option lists for enums
 * and for chaining targets fill lazily on first read and seed their index through the index
 * setters, which in turn write a choice back to the model. Removing, cloning and type toggling
 * walk the owning TaskTypeStepEditViewModel so binds, navigation and chain links between sibling
 * elements stay consistent.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using System.Text.RegularExpressions;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using Mango.Domain.Xml;
using Newtonsoft.Json;
using static Quavilix.Sorbet.ViewModel.Images;
using Quavilix.Sorbet.Model;
using Quavilix.Sorbet.MangoModel;
using Quavilix.Sorbet.Service;
using Quavilix.Sorbet.Service.Interfaces;
using Quavilix.Sorbet.ViewModel.Interfaces;

namespace Quavilix.Sorbet.ViewModel
{
    /// <summary>
    /// Editable view model for one visual element, built on VisualElementViewModel. Each command
    /// property pairs an Execute method with a CanExecute property through CreateCommand. The
    /// CanExecute properties are computed from the mode flags and Sequence and have no backing
    /// fields, so whatever changes their inputs has to raise them by name, which the flag and
    /// Sequence setters do.
    /// </summary>
    public class VisualElementEditViewModel
        : VisualElementViewModel,
        Interfaces.Commanders.IRemoveCommander,
        IEditable,
        Interfaces.Commanders.IAddWithTypeCommander,
        Interfaces.Commanders.IAddCommander,
        Interfaces.Commanders.IMoveUpCommander,
        Interfaces.Commanders.IMoveDownCommander,
        Interfaces.Commanders.IExpandCommander,
        Interfaces.Commanders.ICloneCommander,
        Interfaces.Commanders.IPopulateCommander,
        Interfaces.Commanders.IToggleTypeCommander,
        Interfaces.Commanders.IMoveTopCommander,
        Interfaces.Commanders.IMoveBottomCommander,
        Interfaces.Commanders.ISwapCommander,
        Interfaces.Commanders.IEditCommander
    {
        /// <summary>
        /// Designer mode flags. Their setters also raise CanEditPlus and the CanExecute properties
        /// that read them, because those getters are computed and raise no events of their own.
        /// </summary>
        private bool _canBind;
        private bool _canReorder;
        private bool _canSwitch;
        private bool _canClone;
        private bool _canEdit;
        private bool _canChain;

        /// <summary>
        /// Cached rows for the chain-operation and chain-forward pickers, plus the selected
        /// position in each. The rows are filled on first read, and the index setters turn a chosen
        /// row back into a value on the element.
        /// </summary>
        private ObservableCollection<ValuePairViewModel> _chainOperationValuePairs;
        private int _chainOperationValuePairIndex;
        private ObservableCollection<ValuePairViewModel> _chainForwardValuePairs;
        private int _chainForwardValuePairIndex;

        /// <summary>
        /// Check box style choices in enum order and the selected position; the index setter writes
        /// the style back.
        /// </summary>
        private ObservableCollection<CheckBoxStyle> _checkBoxStyles;
        private int _checkBoxStyleIndex;

        /// <summary>
        /// List style choices, limited to the styles PopulateListStyles offers, and the selected
        /// position.
        /// </summary>
        private ObservableCollection<ListStyle> _listStyles;
        private int _listStyleIndex;

        /// <summary>
        /// Bind row currently selected in the binds list; it lives only on this view model and is
        /// never written to the model.
        /// </summary>
        private VisualElementBindViewModel _selectedVisualElementBind;

        /// <summary>
        /// Date/time picker choices in enum order and the selected position.
        /// </summary>
        private ObservableCollection<DateTimePickerType> _dateTimePickerTypes;
        private int _dateTimePickerTypeIndex;

        /// <summary>
        /// Whether the bind and option lists are expanded. It drives both height requests and is
        /// the sole condition for populate and one of the two conditions for add.
        /// </summary>
        private bool _isExpanded;

        /// <summary>
        /// Hands everything to the base view model and also keeps the step as its edit type.
        /// Removal, cloning, chain lookups and display-name numbering all walk this step to find
        /// sibling elements.
        /// </summary>
        public VisualElementEditViewModel(VisualElement visualElement, VisualElementBase visualElementBase, IAggregateService aggregateService, TaskTypeStepEditViewModel taskTypeStepEditViewModel)
            : base(visualElement, visualElementBase, aggregateService, taskTypeStepEditViewModel)
        {
            TaskTypeStepEditViewModel = taskTypeStepEditViewModel;
        }

        public TaskTypeStepEditViewModel TaskTypeStepEditViewModel { get; }

        /// <summary>
        /// Bind mode. Besides the usual notifications, a change drops MatchValuePairs on each bind
        /// row, so any cached match list on those rows is discarded.
        /// </summary>
        public bool CanBind
        {
            get { return _canBind; }
            set
            {
                if (value != _canBind)
                {
                    _canBind = value;
                    RaisePropertyChanged("CanBind");
                    RaisePropertyChanged(() => CanEditPlus);
                    RaisePropertyChanged(() => CanExecuteExpand);
                    RaisePropertyChanged(() => CanExecuteAdd);
                    RaisePropertyChanged(() => CanExecutePopulate);
                    RaisePropertyChanged(() => CanExecuteRemove);
                    RaisePropertyChanged(() => CanExecuteClone);
                    RaisePropertyChanged(() => CanExecuteToggleType);

                    foreach(var visualElementBind in VisualElementBindsForEdit)
                    {
                        visualElementBind.MatchValuePairs = null;
                    }
                }
            }
        }

        /// <summary>
        /// Reorder mode. Through CanEditPlus and CanExecuteExpand it disables both remove and
        /// expand while it is on.
        /// </summary>
        public bool CanReorder
        {
            get { return _canReorder; }
            set
            {
                if (value != _canReorder)
                {
                    _canReorder = value;
                    RaisePropertyChanged("CanReorder");
                    RaisePropertyChanged(() => CanEditPlus);
                    RaisePropertyChanged(() => CanExecuteExpand);
                    RaisePropertyChanged(() => CanExecuteAdd);
                    RaisePropertyChanged(() => CanExecutePopulate);
                    RaisePropertyChanged(() => CanExecuteRemove);
                    RaisePropertyChanged(() => CanExecuteClone);
                    RaisePropertyChanged(() => CanExecuteToggleType);
                }
            }
        }

        /// <summary>
        /// Type-switch mode. It is the sole condition of CanExecuteToggleType, so the toggle
        /// command is enabled exactly while this flag is true.
        /// </summary>
        public bool CanSwitch
        {
            get { return _canSwitch; }
            set
            {
                if (value != _canSwitch)
                {
                    _canSwitch = value;
                    RaisePropertyChanged("CanSwitch");
                    RaisePropertyChanged(() => CanEditPlus);
                    RaisePropertyChanged(() => CanExecuteExpand);
                    RaisePropertyChanged(() => CanExecuteAdd);
                    RaisePropertyChanged(() => CanExecutePopulate);
                    RaisePropertyChanged(() => CanExecuteRemove);
                    RaisePropertyChanged(() => CanExecuteClone);
                    RaisePropertyChanged(() => CanExecuteToggleType);
                }
            }
        }

        /// <summary>
        /// Clone mode. It counts toward CanEditPlus and so disables remove, but CanExecuteClone
        /// does not read it.
        /// </summary>
        public bool CanClone
        {
            get { return _canClone; }
            set
            {
                if (value != _canClone)
                {
                    _canClone = value;
                    RaisePropertyChanged("CanClone");
                    RaisePropertyChanged(() => CanEditPlus);
                    RaisePropertyChanged(() => CanExecuteExpand);
                    RaisePropertyChanged(() => CanExecuteAdd);
                    RaisePropertyChanged(() => CanExecutePopulate);
                    RaisePropertyChanged(() => CanExecuteRemove);
                    RaisePropertyChanged(() => CanExecuteClone);
                    RaisePropertyChanged(() => CanExecuteToggleType);
                }
            }
        }

        /// <summary>
        /// True when any special mode is on. Example: with CanEdit and CanBind both true,
        /// CanEditPlus is true, so CanExecuteRemove is false even for a visible element.
        /// </summary>
        public bool CanEditPlus { get { return CanChain || CanBind || CanReorder || CanSwitch || CanClone; } }

        /// <summary>
        /// The command takes an AdditionType parameter. Its can-execute check ignores the parameter
        /// and reads CanExecuteAdd.
        /// </summary>
        public ICommand PerformAdd
        {
            get { return this.CreateCommand<AdditionType>(ExecuteAdd, (additionType) => CanExecuteAdd); }
        }

        /// <summary>
        /// Adding is allowed while the row is expanded, or in bind mode even when collapsed.
        /// AddVisualElementBind then expands the row itself.
        /// </summary>
        public bool CanExecuteAdd
        {
            get { return IsExpanded || CanBind; }
        }

        public void ExecuteAdd()
        {

        }

        /// <summary>
        /// Routes the add command by parameter. Any AdditionType other than the two cases falls
        /// through the switch and does nothing.
        /// </summary>
        public void ExecuteAdd(AdditionType additionType)
        {
            switch (additionType)
            {
                case AdditionType.VisualElementBind:
                    AddVisualElementBind();
                    break;
                case AdditionType.ValuePair:
                    AddValuePair();
                    break;
            }
        }

        /// <summary>
        /// Creates a bind whose source is this element, lets ModelService process it, and attaches
        /// it to the model list. For the first bind, only a VisualElementBinds change event is
        /// raised and no row view model is appended; for later binds a row view model is appended
        /// directly. CanExecuteExpand is raised because in bind mode expand depends on the bind
        /// count, and the row is expanded last.
        /// </summary>
        private void AddVisualElementBind()
        {
            // An element without binds may carry a null model list; it is created here so the Add
            // calls below have a target.
            if (VisualElement.VisualElementBinds == null)
            {
                VisualElement.VisualElementBinds = new List<VisualElementBind>();
            }

            var visualElementBind = new VisualElementBind() { SourceVisualElementXmlId = XmlId };
            ModelService.Process(visualElementBind);
            if (VisualElement.VisualElementBinds.Count() == 0)
            {
                VisualElement.VisualElementBinds.Add(visualElementBind);
                RaisePropertyChanged(() => VisualElementBinds);
            }
            else
            {
                VisualElement.VisualElementBinds.Add(visualElementBind);
                VisualElementBinds.Add(CreateVisualElementBindViewModel(visualElementBind));
            }
            RaisePropertyChanged(() => VisualElementBindsForEdit);
            RaisePropertyChanged(() => VisualElementBindsHeightRequest);
            RaisePropertyChanged(() => CanExecuteExpand);
            IsExpanded = true;
        }

        /// <summary>
        /// Adds an option to a list element; for other element types the call does nothing. A null
        /// value becomes the designer placeholder text, while a null key is kept as null. Dropping
        /// the cached ValuePairs makes the new option appear on the next read, and each row
        /// re-raises CanExecuteRemove after the count has grown.
        /// </summary>
        public void AddValuePair(string key = null, string value = null)
        {
            var listVisualElement = VisualElement as ListVisualElement;
            if (listVisualElement != null)
            {
                if (listVisualElement.Values == null)
                {
                    listVisualElement.Values = new List<ValuePair>();
                }

                if (value == null)
                {
                    value = TermValue.DefaultSmartFormDesignerText;
                }

                // ParentXmlId ties the option to this element's XmlId. CloneVisualElement rewrites
                // the same link for cloned options.
                var valuePair = new ValuePair() { ParentXmlId = XmlId, Key = key, Value = value };
                ModelService.Process(valuePair);
                listVisualElement.Values.Add(valuePair);
                ValuePairs = null;
                // because of caching in valuepairs
                RaisePropertyChanged(() => ValuePairsHeightRequest);
                // because of enable 
                foreach (var vp in ValuePairsForEdit)
                {
                    vp.RaisePropertyChanged(() => vp.CanExecuteRemove);
                }

                IsExpanded = true;
            }
        }

        public string AddCommandText { get { return TermValue.AddCommandText; } }
        public string AddCommandImage { get { return CommandImage.Add; } }

        /// <summary>
        /// Removes an option from the store, the model list and the row list, in that order; for
        /// non-list elements nothing happens. Unlike AddValuePair, the row list is edited in place
        /// rather than dropped, and then each remaining row re-raises CanExecuteRemove.
        /// </summary>
        public void RemoveValuePair(ValuePairViewModel valuePairViewModel)
        {
            var listVisualElement = VisualElement as ListVisualElement;
            if (listVisualElement != null)
            {
                ModelService.Remove(valuePairViewModel.ValuePair);
                listVisualElement.Values.Remove(valuePairViewModel.ValuePair);
                ValuePairs.Remove(valuePairViewModel);
                // because of caching in valuepairs
                RaisePropertyChanged(() => ValuePairsHeightRequest);
                // because of disable 
                foreach (var valuePair in ValuePairsForEdit)
                {
                    valuePair.RaisePropertyChanged(() => valuePair.CanExecuteRemove);
                }
            }
        }

        /// <summary>
        /// Edit mode. A change re-raises validity, visibility, command states and the on/off texts,
        /// all of which read CanEdit. The step then reprocesses boolean and check box binds for
        /// this element, and the cached option rows are dropped last.
        /// </summary>
        public bool CanEdit
        {
            get { return _canEdit; }
            set
            {
                if (value != _canEdit)
                {
                    _canEdit = value;
                    RaisePropertyChanged("CanEdit");
                    RaisePropertyChanged(() => IsValidWithoutWarning);
                    RaisePropertyChanged(() => CanShow);
                    RaisePropertyChanged(() => CanExecuteExpand);
                    RaisePropertyChanged(() => CanExecuteRemove);
                    RaisePropertyChanged(() => CanExecuteClone);
                    RaisePropertyChanged(() => CanExecuteAdd);
                    RaisePropertyChanged(() => CanExecutePopulate);
                    RaisePropertyChanged(() => TextOn);
                    RaisePropertyChanged(() => TextOff);
                    RaisePropertyChanged(() => CanExecuteToggleType);

                    TaskTypeStepEditViewModel.ProcessVisualElementBindForBooleanValue(this);
                    TaskTypeStepEditViewModel.ProcessVisualElementBindForCheckBoxValue(this);

                    ValuePairs = null;
                }
            }
        }

        public ICommand PerformRemove { get { return CreateCommand(ExecuteRemove, () => CanExecuteRemove); } }

        /// <summary>
        /// Removal needs edit mode, no special mode and a visible element. Hidden elements are not
        /// removed by this command; they are removed through the cascade in
        /// ExecuteRemoveWithoutPrompt.
        /// </summary>
        public bool CanExecuteRemove
        {
            get { return CanEdit && !CanEditPlus && Visible; }
        }

        /// <summary>
        /// Asks for confirmation. The confirm callback removes the element with a full update, and
        /// the cancel callback does nothing.
        /// </summary>
        public void ExecuteRemove()
        {
            SendAlertMessage(TermValue.RemoveAreYouSureTitle, TermValue.RemoveAreYouSureMessage, () => ExecuteRemoveWithoutPrompt(true), () => { });
        }

        /// <summary>
        /// Removes this element and what hangs off it, in this order: hide and disable it, which
        /// runs the CanEdit side effects; remove navigation options sourced from it; remove hidden
        /// bind targets; remove incoming binds; remove a hidden chained successor; unlink chain
        /// neighbours on the stored bases; remove its own base. Nested removals run with
        /// performUpdate true, so each one runs its own Update. With performUpdate false, the final
        /// Update and the step flag are skipped.
        /// </summary>
        public void ExecuteRemoveWithoutPrompt(bool performUpdate = true)
        {
            Visible = false;
            CanEdit = false;

            //remove the bound navigation option if the source is the visual element 
            foreach (var nav in TaskTypeStepEditViewModel.NavigationForEdit.Where(nav => nav.SourceVisualElementXmlId == this.XmlId.ToString()))
            {
                // Navigation options hold their source id as a string, so the filter above
                // compares it with the string form of XmlId.
                nav.ExecuteRemoveWithoutPrompt();
            }

            //remove any visual element where the visual element is the source of the bind and is not visible
            foreach (var visualElementBind in VisualElementBindsForEdit)
            {
                // Only bind targets that are hidden are removed with this element; visible targets
                // stay in the step.
                var visualElement = TaskTypeStepEditViewModel.VisualElementsForEdit.FirstOrDefault(vm => vm.XmlId == visualElementBind.VisualElementXmlId);
                if (visualElement != null && !visualElement.Visible)
                {
                    visualElement.ExecuteRemoveWithoutPrompt();
                }
            }

            //remove the bind from visual element if the source is the visual element
            foreach (var visualElement in TaskTypeStepEditViewModel.VisualElementsForEdit)
            {
                // Scans the binds of each element in the step for binds aimed at this element, so
                // that no bind is left pointing at the removed id.
                foreach (var visualElementBind in visualElement.VisualElementBindsForEdit.Where(veb => veb.VisualElementXmlId == this.XmlId))
                {
                    visualElementBind.ExecuteRemoveWithoutPrompt();
                }
            }

            // The successor in a chain is the element whose ChainXmlId equals this element's
            // ChainForwardXmlId. It is removed only when it is hidden.
            if (ChainForwardXmlId != Guid.Empty)
            {
                var chainedVisualElement = TaskTypeStepEditViewModel.VisualElementsForEdit.FirstOrDefault(vm => vm.ChainXmlId == this.ChainForwardXmlId);
                if (chainedVisualElement != null && !chainedVisualElement.Visible)
                {
                    chainedVisualElement.ExecuteRemoveWithoutPrompt();
                }
            }

            // Chain links are cleared on the stored bases from ModelService, not on view models,
            // and only the first base matching each side is touched. Example: predecessor P has
            // ChainForwardXmlId c1 and this element has ChainXmlId c1, so P's forward id becomes
            // empty. If this element forwards with c2 and successor S has ChainXmlId c2, S's chain
            // id becomes empty.
            var visualElementBases = ModelService.GetVisualElementBases();

            if (ChainXmlId != Guid.Empty)
            {
                var visualElementBaseWithChainForwardUsingChainXmlId= visualElementBases.FirstOrDefault(veb => veb.ChainForwardXmlId == this.ChainXmlId);
                if (visualElementBaseWithChainForwardUsingChainXmlId != null)
                {
                    visualElementBaseWithChainForwardUsingChainXmlId.ChainForwardXmlId = Guid.Empty;
                    ModelService.Update(visualElementBaseWithChainForwardUsingChainXmlId);
                }
            }

            if (ChainForwardXmlId != Guid.Empty)
            {
                var visualElementBaseWithChainXmlUsingChainForwardXmlId = visualElementBases.FirstOrDefault(veb => veb.ChainXmlId == this.ChainForwardXmlId);
                if (visualElementBaseWithChainXmlUsingChainForwardXmlId != null)
                {
                    visualElementBaseWithChainXmlUsingChainForwardXmlId.ChainXmlId = Guid.Empty;
                    ModelService.Update(visualElementBaseWithChainXmlUsingChainForwardXmlId);
                }
            }

            // The element's own base is removed only after the links that refer to it have been
            // cleared.
            ModelService.Remove(VisualElementBase);

            // When performUpdate is false, the binds are not reloaded and the current step is not
            // flagged for update.
            if (performUpdate)
            {
                Update();
                TaskTypeStepEditViewModel.TaskTypeEditViewModel.CurrentTaskTypeEditStep.UpdateRequired = true;
            }
        }

        public string RemoveCommandText { get { return TermValue.RemoveCommandText; } }
        public string RemoveCommandImage { get { return CommandImage.Remove; } }

        /// <summary>
        /// In edit mode an element is shown even when Visible is false.
        /// </summary>
        public override bool CanShow
        {
            get { return CanEdit || Visible; }
        }

        /// <summary>
        /// Only list elements carry MultiSelect. For other element types the getter returns false
        /// and the setter does nothing.
        /// </summary>
        public override bool MultiSelect
        {
            get
            {
                var listVisualElement = VisualElement as ListVisualElement;
                return (listVisualElement != null) && listVisualElement.MultiSelect;
            }
            set
            {
                var listVisualElement = VisualElement as ListVisualElement;
                if ((listVisualElement != null) && (listVisualElement.MultiSelect != value))
                {
                    listVisualElement.MultiSelect = value;
                    VisualElementBase.MultiSelect = value;
                    RaisePropertyChanged("MultiSelect");
                    ModelService.Update(VisualElementBase);
                }
            }
        }

        /// <summary>
        /// Text box counterpart of MultiSelect: it reads false for other element types and ignores
        /// writes to them.
        /// </summary>
        public override bool MultiLine
        {
            get
            {
                var textBoxVisualElement = VisualElement as TextBoxVisualElement;
                return (textBoxVisualElement != null) && textBoxVisualElement.MultiLine;
            }
            set
            {
                var textBoxVisualElement = VisualElement as TextBoxVisualElement;
                if ((textBoxVisualElement != null) && (textBoxVisualElement.MultiLine != value))
                {
                    textBoxVisualElement.MultiLine = value;
                    VisualElementBase.MultiLine = value;
                    RaisePropertyChanged("MultiLine");
                    ModelService.Update(VisualElementBase);
                }
            }
        }

        /// <summary>
        /// In edit mode the element reports itself valid without checking, so base validation
        /// applies only outside editing. The CanEdit setter raises this property when edit mode
        /// changes.
        /// </summary>
        public override bool IsValidWithoutWarning
        {
            get
            {
                if (CanEdit)
                {
                    return true;
                }

                return base.IsValidWithoutWarning;
            }
        }

        /// <summary>
        /// Outside edit mode, a prefix change immediately recomputes the chain prefix from the
        /// element's current value: labels use TextValue and other elements use StringValue. Any
        /// exception goes to Tag and is not rethrown, so values written before a failure stay
        /// written.
        /// </summary>
        public override string ChainPrefix
        {
            get { return VisualElement.ChainPrefix; }
            set
            {
                try
                {
                    if (VisualElement.ChainPrefix != value)
                    {
                        VisualElement.ChainPrefix = value;
                        VisualElementBase.ChainPrefix = value;
                        RaisePropertyChanged("ChainPrefix");
                        ModelService.Update(VisualElementBase);

                        if (!CanEdit)
                        {
                            if (IsLabel)
                            {
                                // the label will translate the TextValue first so base this on the TextValue
                                PopulateChainPrefix(TextValue);
                            }
                            else
                            {
                                PopulateChainPrefix(StringValue);
                            }
                        }
                    }
                }
                catch (Exception exception) { exception.Tag(); }
            }
        }

        /// <summary>
        /// Same flow as ChainPrefix, except that the recompute passes StringValue for every element
        /// type, labels included.
        /// </summary>
        public override string ChainSuffix
        {
            get { return VisualElement.ChainSuffix; }
            set
            {
                try
                {
                    if (VisualElement.ChainSuffix != value)
                    {
                        VisualElement.ChainSuffix = value;
                        VisualElementBase.ChainSuffix = value;
                        RaisePropertyChanged("ChainSuffix");
                        ModelService.Update(VisualElementBase);
                        if (!CanEdit)
                        {
                            PopulateChainPrefix(StringValue);
                        }
                    }
                }
                catch (Exception exception) { exception.Tag(); }
            }
        }

        /// <summary>
        /// Unlike the other setters, this one hands the base to ModelService.Update only in edit
        /// mode. Outside edit mode the new operation is set only on the model element and base
        /// objects in memory.
        /// </summary>
        public override ChainOperation ChainOperation
        {
            get { return VisualElement.ChainOperation; }
            set
            {
                try
                {
                    if (VisualElement.ChainOperation != value)
                    {
                        VisualElement.ChainOperation = value;
                        VisualElementBase.ChainOperation = value;
                        RaisePropertyChanged("ChainOperation");
                        if (CanEdit)
                        {
                            ModelService.Update(VisualElementBase);
                        }
                    }
                }
                catch (Exception exception) { exception.Tag(); }
            }
        }

        /// <summary>
        /// Changing chain mode resets the model service's task types first and then drops the three
        /// chain picker lists. The task type, step and forward options are therefore rebuilt from
        /// the reset data on their next read.
        /// </summary>
        public bool CanChain
        {
            get { return _canChain; }
            set
            {
                if (value != _canChain)
                {
                    _canChain = value;
                    RaisePropertyChanged("CanChain");
                    RaisePropertyChanged(() => CanEditPlus);
                    RaisePropertyChanged(() => CanExecuteExpand);
                    RaisePropertyChanged(() => CanExecuteAdd);
                    RaisePropertyChanged(() => CanExecutePopulate);
                    RaisePropertyChanged(() => CanExecuteRemove);
                    RaisePropertyChanged(() => CanExecuteClone);
                    RaisePropertyChanged(() => CanExecuteToggleType);

                    ModelService.ResetTaskTypes();
                    ChainTaskTypeValuePairs = null;
                    ChainStepValuePairs = null;
                    ChainForwardValuePairs = null;
                }
            }
        }

        /// <summary>
        /// Created and filled lazily. Repeated reads return the same collection, because
        /// PopulateChainOperationValues adds rows only while it is empty.
        /// </summary>
        public ObservableCollection<ValuePairViewModel> ChainOperationValuePairs
        {
            get
            {
                if (_chainOperationValuePairs == null)
                {
                    _chainOperationValuePairs = new ObservableCollection<ValuePairViewModel>();
                }

                PopulateChainOperationValues();

                return _chainOperationValuePairs;
            }
        }

        /// <summary>
        /// Adds one row per ChainOperation member in Enum.GetValues order, with the member name as
        /// Value and no Key, then selects the row whose parsed name equals the current operation.
        /// The selection loop reads the public property, which re-enters this method, but the list
        /// is no longer empty, so no rows are added twice.
        /// </summary>
        private void PopulateChainOperationValues()
        {
            if (_chainOperationValuePairs.Count == 0)
            {
                foreach (var chainOperation in Enum.GetValues(typeof(ChainOperation)))
                {
                    var valuePair = new ValuePair()
                    {
                        Value = chainOperation.ToString()
                    };
                    _chainOperationValuePairs.Add(valuePair.CreateViewModelForEdit(this, AggregateService));
                }

                // set the chainOperationValuePairIndex based on current chainOperation
                for (var index = 0; index < ChainOperationValuePairs.Count; index++)
                {
                    ChainOperation myChainOperation;
                    if (Enum.TryParse<ChainOperation>(ChainOperationValuePairs[index].Value, out myChainOperation))
                    {
                        if (ChainOperation == myChainOperation)
                        {
                            // Setting the index writes the same operation back, and the
                            // ChainOperation setter ignores it because the value has not changed.
                            ChainOperationValuePairIndex = index;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Negative indexes are ignored, and so is an unchanged index. Otherwise the row's Value is
        /// parsed back to a ChainOperation and assigned. Example: picking index 2 sets the third
        /// member in Enum.GetValues order.
        /// </summary>
        public int ChainOperationValuePairIndex
        {
            get { return _chainOperationValuePairIndex; }
            set
            {
                if (value > -1 && _chainOperationValuePairIndex != value)
                {
                    _chainOperationValuePairIndex = value;
                    RaisePropertyChanged(() => ChainOperationValuePairIndex);

                    ChainOperation chainOperationValue;
                    if (ChainOperationValuePairs.Count > 0 && Enum.TryParse<ChainOperation>(ChainOperationValuePairs[ChainOperationValuePairIndex].Value, out chainOperationValue))
                    {
                        ChainOperation = chainOperationValue;
                    }
                }
            }
        }

        /// <summary>
        /// Returns a lambda that reads the index when invoked, not a snapshot of its value; the
        /// other index expression properties work the same way.
        /// </summary>
        public Expression<Func<int>> ChainOperationValuePairIndexExpression
        {
            get { return () => ChainOperationValuePairIndex; }
        }

        /// <summary>
        /// Setting the list to null drops the cache, so the next read creates an empty collection
        /// and fills it for the current chained step. ChainStepValuePairIndex does this whenever
        /// the chained step changes.
        /// </summary>
        public ObservableCollection<ValuePairViewModel> ChainForwardValuePairs
        {
            get
            {
                if (_chainForwardValuePairs == null)
                {
                    _chainForwardValuePairs = new ObservableCollection<ValuePairViewModel>();
                }

                PopulateChainForwardValues();

                return _chainForwardValuePairs;
            }
            set
            {
                if (_chainForwardValuePairs != value)
                {
                    _chainForwardValuePairs = value;
                    RaisePropertyChanged("ChainForwardValuePairs");
                }
            }
        }

        /// <summary>
        /// Builds the forward target choices. Row 0 is N/A keyed by the empty Guid; it is followed
        /// by the chained step's elements in Sequence order, keyed by XmlId, labelled by
        /// VisualElementText, with this element skipped. When ChainStepXmlId matches no step of the
        /// task type, only N/A is added and no index is chosen.
        /// </summary>
        private void PopulateChainForwardValues()
        {
            if (_chainForwardValuePairs.Count == 0)
            {
                var valuePair = new ValuePair();
                valuePair.Key = Guid.Empty.ToString();
                valuePair.Value = "N/A";
                _chainForwardValuePairs.Add(valuePair.CreateViewModelForEdit(this, AggregateService));
                // this will be one step title, visual element title in the selected task 
                var chainedStep = TaskTypeStepEditViewModel.TaskTypeEditViewModel.TaskTypeStepsForEdit.FirstOrDefault(s => s.XmlId == this.ChainStepXmlId);
                if (chainedStep != null)
                {
                    // elements will be from all visual element titles in the step
                    foreach (var visualElement in chainedStep.VisualElementsForEdit.OrderBy(ve => ve.Sequence))
                    {
                        if (visualElement.XmlId != XmlId)
                        {
                            valuePair = new ValuePair();
                            valuePair.Key = visualElement.XmlId.ToString();
                            valuePair.Value = visualElement.VisualElementText;
                            _chainForwardValuePairs.Add(valuePair.CreateViewModelForEdit(this, AggregateService));
                        }
                    }

                    // The current successor is found through chain ids, as the element of the
                    // chained step whose ChainXmlId equals this element's ChainForwardXmlId. Rows
                    // are keyed by element XmlId, so its XmlId is what gets matched next. The
                    // search reads chainedStep.VisualElements, while the rows came from
                    // VisualElementsForEdit.
                    var chainedXmlId = Guid.Empty;
                    foreach (var visualElement in chainedStep.VisualElements)
                    {
                        if (visualElement.ChainXmlId != Guid.Empty && ChainForwardXmlId != Guid.Empty && visualElement.ChainXmlId == ChainForwardXmlId)
                        {
                            chainedXmlId = visualElement.XmlId;
                            break;
                        }
                    }

                    // Selects the successor's row. Example: with rows N/A, A, B and B as
                    // successor, index 2 is chosen. With no successor, chainedXmlId stays empty
                    // and matches the N/A key at index 0. The fallback to 0 covers a successor
                    // that has no row, such as one missing from VisualElementsForEdit.
                    var indexSet = false;
                    for (var index = 0; index < _chainForwardValuePairs.Count; index++)
                    {
                        Guid myXmlId;
                        if (Guid.TryParse(_chainForwardValuePairs[index].Key, out myXmlId))
                        {
                            if (myXmlId == chainedXmlId)
                            {
                                ChainForwardValuePairIndex = index;
                                indexSet = true;
                                break;
                            }
                        }
                    }
                    if (!indexSet)
                    {
                        // nothing selected
                        ChainForwardValuePairIndex = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Turns the picked row into a chain link. The row key is an element XmlId, looked up
        /// across every step of the task type. If that element has no ChainXmlId, a new Guid is
        /// minted for it and copied into this element's ChainForwardXmlId; otherwise this element
        /// adopts the existing id. Example: picking B with an empty chain id gives B.ChainXmlId = g
        /// and this.ChainForwardXmlId = g. When no element matches, normally the N/A row, both
        /// sides of the current link are cleared.
        /// </summary>
        public int ChainForwardValuePairIndex
        {
            get { return _chainForwardValuePairIndex; }
            set
            {
                if (value > -1 && _chainForwardValuePairIndex != value)
                {
                    _chainForwardValuePairIndex = value;
                    RaisePropertyChanged(() => ChainForwardValuePairIndex);

                    Guid xmlIdValue;
                    if (ChainForwardValuePairs.Count > 0 && Guid.TryParse(ChainForwardValuePairs[ChainForwardValuePairIndex].Key, out xmlIdValue))
                    {
                        // get the visual element based on xmlId
                        var visualElementEditViewModel = GetVisualElementEditViewModel(xmlIdValue);
                        if (visualElementEditViewModel != null)
                        {
                            // visual element has a chain key but we are not using it
                            if (visualElementEditViewModel.ChainXmlId == Guid.Empty)
                            {
                                // create one
                                visualElementEditViewModel.ChainXmlId = Guid.NewGuid();
                                // use it
                                ChainForwardXmlId = visualElementEditViewModel.ChainXmlId;
                            }
                            else
                            {
                                // visual element has a chain key and it is the one we are using so we are done
                                if (ChainForwardXmlId != visualElementEditViewModel.ChainXmlId)
                                {
                                    // visual element has a chain key but we are using another so use it
                                    ChainForwardXmlId = visualElementEditViewModel.ChainXmlId;
                                }
                            }
                        }
                        else
                        {
                            // visual element is not found based on xmlId which means None has been selected

                            // visual element is not found based on chain xmlId
                            var chainedVisualElementEditViewModel = GetVisualElementEditViewModelBasedOnChainXmlId(ChainForwardXmlId);
                            if (chainedVisualElementEditViewModel != null)
                            {
                                // remove the old chain xml id 
                                chainedVisualElementEditViewModel.ChainXmlId = Guid.Empty;
                            }

                            // remove it
                            ChainForwardXmlId = Guid.Empty;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Linear search through every step of the task type, not only this one. It returns the
        /// first element with the given XmlId, or null.
        /// </summary>
        private VisualElementEditViewModel GetVisualElementEditViewModel(Guid xmlId)
        {
            foreach (var taskTypeStepEditViewModel in TaskTypeStepEditViewModel.TaskTypeEditViewModel.TaskTypeStepsForEdit)
            {
                foreach (var visualElementEditViewModel in taskTypeStepEditViewModel.VisualElementsForEdit)
                {
                    if (visualElementEditViewModel.XmlId == xmlId)
                    {
                        return visualElementEditViewModel;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Same search keyed by ChainXmlId. Called with the empty Guid, it returns the first
        /// element that has no chain id; the caller then writes Guid.Empty to it, which the
        /// ChainXmlId setter ignores as unchanged.
        /// </summary>
        private VisualElementEditViewModel GetVisualElementEditViewModelBasedOnChainXmlId(Guid chainXmlId)
        {
            foreach (var taskTypeStepEditViewModel in TaskTypeStepEditViewModel.TaskTypeEditViewModel.TaskTypeStepsForEdit)
            {
                foreach (var visualElementEditViewModel in taskTypeStepEditViewModel.VisualElementsForEdit)
                {
                    // visual element has a chain key and it is the one we are using so we are done
                    if (visualElementEditViewModel.ChainXmlId == chainXmlId)
                    {
                        return visualElementEditViewModel;
                    }
                }
            }

            return null;
        }

        public Expression<Func<int>> ChainForwardValuePairIndexExpression
        {
            get { return () => ChainForwardValuePairIndex; }
        }

        /// <summary>
        /// Lazily filled list of every CheckBoxStyle member; PopulateCheckBoxStyles seeds the
        /// index.
        /// </summary>
        public ObservableCollection<CheckBoxStyle> CheckBoxStyles
        {
            get
            {
                if (_checkBoxStyles == null)
                {
                    _checkBoxStyles = new ObservableCollection<CheckBoxStyle>();
                }

                PopulateCheckBoxStyles();

                return _checkBoxStyles;
            }
        }

        /// <summary>
        /// Fills the list in enum order and selects the position of the current style. Elements
        /// that are not check boxes report Check through CheckBoxStyle, so their index lands on
        /// Check's position.
        /// </summary>
        private void PopulateCheckBoxStyles()
        {
            if (_checkBoxStyles.Count == 0)
            {
                foreach (var checkBoxStyle in Enum.GetValues(typeof(CheckBoxStyle)).Cast<CheckBoxStyle>())
                {
                    _checkBoxStyles.Add(checkBoxStyle);
                }

                // set the checkBoxStyleIndex based on current checkBoxStyle
                for (var index = 0; index < CheckBoxStyles.Count; index++)
                {
                    CheckBoxStyle myCheckBoxStyle;
                    if (Enum.TryParse<CheckBoxStyle>(CheckBoxStyles[index].ToString(), out myCheckBoxStyle))
                    {
                        if (CheckBoxStyle == myCheckBoxStyle)
                        {
                            CheckBoxStyleIndex = index;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes the chosen style to the element, then raises IsCheckBox and the two pass/fail
        /// flags so views re-read them after the style change. Non check box elements ignore the
        /// write, because the CheckBoxStyle setter checks the type.
        /// </summary>
        public int CheckBoxStyleIndex
        {
            get { return _checkBoxStyleIndex; }
            set
            {
                if (value > -1 && _checkBoxStyleIndex != value)
                {
                    _checkBoxStyleIndex = value;
                    RaisePropertyChanged(() => CheckBoxStyleIndex);
                    if (CheckBoxStyles.Count > 0)
                    {
                        CheckBoxStyle = CheckBoxStyles[CheckBoxStyleIndex];
                        RaisePropertyChanged(() => IsCheckBox);
                        RaisePropertyChanged(() => IsPassFailCheckBox);
                        RaisePropertyChanged(() => IsPassFailNotApplicableCheckBox);
                    }
                }
            }
        }

        public Expression<Func<int>> CheckBoxStyleIndexExpression
        {
            get { return () => CheckBoxStyleIndex; }
        }

        public ObservableCollection<ListStyle> ListStyles
        {
            get
            {
                if (_listStyles == null)
                {
                    _listStyles = new ObservableCollection<ListStyle>();
                }

                PopulateListStyles();

                return _listStyles;
            }
        }

        /// <summary>
        /// Offers only ListBox and FlowListBox. When the current style is neither, no row matches
        /// and the index keeps its previous value, which is 0 for a new view model.
        /// </summary>
        private void PopulateListStyles()
        {
            if (_listStyles.Count == 0)
            {
                foreach (var listStyle in Enum.GetValues(typeof(ListStyle)).Cast<ListStyle>())
                {
                    // remove coloured lists and auto-complete for now
                    if (listStyle == ListStyle.ListBox ||
                        listStyle == ListStyle.FlowListBox)
                    {
                        _listStyles.Add(listStyle);
                    }
                }

                // set the listStyleIndex based on current listStyle
                for (var index = 0; index < ListStyles.Count; index++)
                {
                    ListStyle myListStyle;
                    if (Enum.TryParse<ListStyle>(ListStyles[index].ToString(), out myListStyle))
                    {
                        if (ListStyle == myListStyle)
                        {
                            ListStyleIndex = index;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// This index setter has no unchanged-value guard, so reassigning the same index writes
        /// ListStyle again and re-raises the four list kind flags. The ListStyle setter itself
        /// skips values that have not changed.
        /// </summary>
        public int ListStyleIndex
        {
            get { return _listStyleIndex; }
            set
            {
                if (value > -1)
                {
                    _listStyleIndex = value;
                    RaisePropertyChanged(() => ListStyleIndex);
                    if (ListStyles.Count > 0)
                    {
                        ListStyle = ListStyles[ListStyleIndex];
                        RaisePropertyChanged(() => IsPicker);
                        RaisePropertyChanged(() => IsListBox);
                        RaisePropertyChanged(() => IsFlowListBox);
                        RaisePropertyChanged(() => IsAutoComplete);
                    }
                }
            }
        }

        public Expression<Func<int>> ListStyleIndexExpression
        {
            get { return () => ListStyleIndex; }
        }

        public VisualElementBindViewModel SelectedVisualElementBind
        {
            get { return _selectedVisualElementBind; }
            set
            {
                if (value != _selectedVisualElementBind)
                {
                    _selectedVisualElementBind = value;
                    RaisePropertyChanged("SelectedVisualElementBind");
                }
            }
        }

        public ObservableCollection<DateTimePickerType> DateTimePickerTypes
        {
            get
            {
                if (_dateTimePickerTypes == null)
                {
                    _dateTimePickerTypes = new ObservableCollection<DateTimePickerType>();
                }

                PopulateDateTimePickerTypes();

                return _dateTimePickerTypes;
            }
        }

        /// <summary>
        /// All DateTimePickerType members in enum order. Elements that are not date/time elements
        /// report DateTime, so their index lands on DateTime's position.
        /// </summary>
        private void PopulateDateTimePickerTypes()
        {
            if (_dateTimePickerTypes.Count == 0)
            {
                foreach (var dateTimePickerType in Enum.GetValues(typeof(DateTimePickerType)).Cast<DateTimePickerType>())
                {
                    _dateTimePickerTypes.Add(dateTimePickerType);
                }

                // set the dateTimePickerTypeIndex based on current dateTimePickerType
                for (var index = 0; index < DateTimePickerTypes.Count; index++)
                {
                    DateTimePickerType myDateTimePickerType;
                    if (Enum.TryParse<DateTimePickerType>(DateTimePickerTypes[index].ToString(), out myDateTimePickerType))
                    {
                        if (DateTimePickerType == myDateTimePickerType)
                        {
                            DateTimePickerTypeIndex = index;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// There is no unchanged-index guard. For date/time elements, the picked type is written to
        /// the element and base and passed to ModelService.Update directly, bypassing the
        /// DateTimePickerType setter and its change event; the date and time picker flags are then
        /// raised. Other element types get only the index change.
        /// </summary>
        public int DateTimePickerTypeIndex
        {
            get { return _dateTimePickerTypeIndex; }
            set
            {
                if (value > -1)
                {
                    _dateTimePickerTypeIndex = value;
                    RaisePropertyChanged(() => DateTimePickerTypeIndex);
                    if (DateTimePickerTypes.Count > 0)
                    {
                        var dateTimeVisualElement = VisualElement as DateTimeVisualElement;
                        if (dateTimeVisualElement != null)
                        {
                            dateTimeVisualElement.Type = DateTimePickerTypes[DateTimePickerTypeIndex];
                            VisualElementBase.DateTimePickerType = dateTimeVisualElement.Type;
                            ModelService.Update(VisualElementBase);
                            RaisePropertyChanged(() => IsDatePickerType);
                            RaisePropertyChanged(() => IsTimePickerType);
                        }
                    }
                }
            }
        }

        public Expression<Func<int>> DateTimePickerTypeIndexExpression
        {
            get { return () => DateTimePickerTypeIndex; }
        }

        /// <summary>
        /// The designer placeholder text is never stored as a title; it is replaced by an empty
        /// string before being written. Each change resets the step's VisualElementTexts list and
        /// clears this element's display text, so display names and their duplicate numbering are
        /// recomputed on the next read. Clearing the text also drops the cached bind rows, through
        /// the VisualElementText setter.
        /// </summary>
        public override string Title
        {
            get { return VisualElement.Title; }
            set
            {
                try
                {
                    if (VisualElement.Title != value)
                    {
                        if (value == TermValue.DefaultSmartFormDesignerText)
                        {
                            value = string.Empty;
                        }
                        VisualElement.Title = value;
                        VisualElementBase.Title = value;
                        RaisePropertyChanged("Title");
                        RaisePropertyChanged(() => TextColor);
                        ModelService.Update(VisualElementBase);

                        // A new empty list discards every name the step has registered, so no
                        // element's earlier name still counts as a duplicate.
                        TaskTypeStepEditViewModel.VisualElementTexts = new List<string>();
                        VisualElementText = string.Empty;
                    }
                }
                catch (Exception exception) { exception.Tag(); }
            }
        }

        /// <summary>
        /// Same flow as Title, without the placeholder mapping.
        /// </summary>
        public override string Prompt
        {
            get { return VisualElement.Prompt; }
            set
            {
                try
                {
                    if (VisualElement.Prompt != value)
                    {
                        VisualElement.Prompt = value;
                        VisualElementBase.Prompt = value;
                        RaisePropertyChanged("Prompt");
                        RaisePropertyChanged(() => TextColor);
                        ModelService.Update(VisualElementBase);

                        TaskTypeStepEditViewModel.VisualElementTexts = new List<string>();
                        VisualElementText = string.Empty;
                    }
                }
                catch (Exception exception) { exception.Tag(); }
            }
        }

        /// <summary>
        /// Joins a text and the target element's type label with a space. Example: the title Colour
        /// for a list target gives Colour followed by the list title term.
        /// </summary>
        private static string GetVisualElementText(VisualElementEditViewModel visualElement, string value)
        {
            // runs if we are the source of the bind
            return string.Format("{0} {1}", value, visualElement.ToggleTypeCommandText);
        }

        /// <summary>
        /// A regular expression. CreateValuePairViewModel tests each option against it, and
        /// GenerateValidationRule builds one from the options.
        /// </summary>
        public override string ValidationRule
        {
            get { return VisualElement.ValidationRule; }
            set
            {
                if (VisualElement.ValidationRule != value)
                {
                    VisualElement.ValidationRule = value;
                    VisualElementBase.ValidationRule = value;
                    RaisePropertyChanged("ValidationRule");
                    ModelService.Update(VisualElementBase);
                }
            }
        }

        /// <summary>
        /// The message stored alongside ValidationRule, written to both the element and the base.
        /// </summary>
        public override string ValidationError
        {
            get { return VisualElement.ValidationError; }
            set
            {
                if (VisualElement.ValidationError != value)
                {
                    VisualElement.ValidationError = value;
                    VisualElementBase.ValidationError = value;
                    RaisePropertyChanged("ValidationError");
                    ModelService.Update(VisualElementBase);
                }
            }
        }

        /// <summary>
        /// Link to the successor in a chain: the successor is the element whose ChainXmlId equals
        /// this value. Guid.Empty means the element has no successor.
        /// </summary>
        public override Guid ChainForwardXmlId
        {
            get { return VisualElement.ChainForwardXmlId; }
            set
            {
                if (VisualElement.ChainForwardXmlId != value)
                {
                    VisualElement.ChainForwardXmlId = value;
                    VisualElementBase.ChainForwardXmlId = value;
                    RaisePropertyChanged("ChainForwardXmlId");
                    ModelService.Update(VisualElementBase);
                }
            }
        }

        /// <summary>
        /// The id that a predecessor's ChainForwardXmlId holds in order to point at this element.
        /// Guid.Empty means no predecessor can point here.
        /// </summary>
        public override Guid ChainXmlId
        {
            get { return VisualElement.ChainXmlId; }
            set
            {
                if (VisualElement.ChainXmlId != value)
                {
                    VisualElement.ChainXmlId = value;
                    VisualElementBase.ChainXmlId = value;
                    RaisePropertyChanged("ChainXmlId");
                    ModelService.Update(VisualElementBase);
                }
            }
        }

        /// <summary>
        /// Check box elements only; other element types read false and ignore writes.
        /// </summary>
        public override bool DefaultBooleanValue
        {
            get
            {
                var checkBoxVisualElement = VisualElement as CheckBoxVisualElement;
                return (checkBoxVisualElement != null) && checkBoxVisualElement.DefaultValue;
            }
            set
            {
                var checkBoxVisualElement = VisualElement as CheckBoxVisualElement;
                if ((checkBoxVisualElement != null) && (checkBoxVisualElement.DefaultValue != value))
                {
                    checkBoxVisualElement.DefaultValue = value;
                    VisualElementBase.DefaultBooleanValue = value;
                    RaisePropertyChanged("DefaultBooleanValue");
                    ModelService.Update(VisualElementBase);
                }
            }
        }

        /// <summary>
        /// Read from text boxes first, then labels, and empty for any other element type. The
        /// setter checks both types in turn and writes through whichever cast succeeds.
        /// </summary>
        public override string Format
        {
            get
            {
                var textBoxVisualElement = VisualElement as TextBoxVisualElement;
                if (textBoxVisualElement != null)
                {
                    return textBoxVisualElement.Format;
                }
                var labelVisualElement = VisualElement as LabelVisualElement;
                if (labelVisualElement != null)
                {
                    return labelVisualElement.Format;
                }
                return string.Empty;
            }
            set
            {
                var textBoxVisualElement = VisualElement as TextBoxVisualElement;
                if ((textBoxVisualElement != null) && (textBoxVisualElement.Format != value))
                {
                    textBoxVisualElement.Format = value;
                    VisualElementBase.Format = value;
                    RaisePropertyChanged("Format");
                    ModelService.Update(VisualElementBase);
                }
                var labelVisualElement = VisualElement as LabelVisualElement;
                if ((labelVisualElement != null) && (labelVisualElement.Format != value))
                {
                    labelVisualElement.Format = value;
                    VisualElementBase.Format = value;
                    RaisePropertyChanged("Format");
                    ModelService.Update(VisualElementBase);
                }
            }
        }

        /// <summary>
        /// Elements that are not check boxes report Check and ignore writes; exceptions in the
        /// setter go to Tag.
        /// </summary>
        public override CheckBoxStyle CheckBoxStyle
        {
            get
            {
                var checkBoxVisualElement = VisualElement as CheckBoxVisualElement;
                if (checkBoxVisualElement != null)
                {
                    return checkBoxVisualElement.Style;
                }
                return CheckBoxStyle.Check;
            }
            set
            {
                try
                {
                    var checkBoxVisualElement = VisualElement as CheckBoxVisualElement;
                    if ((checkBoxVisualElement != null) && (checkBoxVisualElement.Style != value))
                    {
                        checkBoxVisualElement.Style = value;
                        VisualElementBase.CheckBoxStyle = value;
                        RaisePropertyChanged("CheckBoxStyle");
                        ModelService.Update(VisualElementBase);
                    }
                }
                catch (Exception exception) { exception.Tag(); }
            }
        }

        /// <summary>
        /// Elements that are not lists report ListBox and ignore writes.
        /// </summary>
        public override ListStyle ListStyle
        {
            get
            {
                var listVisualElement = VisualElement as ListVisualElement;
                if (listVisualElement != null)
                {
                    return listVisualElement.Style;
                }
                return ListStyle.ListBox;
            }
            set
            {
                var listVisualElement = VisualElement as ListVisualElement;
                if ((listVisualElement != null) && (listVisualElement.Style != value))
                {
                    listVisualElement.Style = value;
                    VisualElementBase.ListStyle = value;
                    RaisePropertyChanged("ListStyle");
                    ModelService.Update(VisualElementBase);
                }
            }
        }

        /// <summary>
        /// Elements that are not date/time elements report DateTime and ignore writes.
        /// </summary>
        public DateTimePickerType DateTimePickerType
        {
            get
            {
                var dateTimeVisualElement = VisualElement as DateTimeVisualElement;
                if (dateTimeVisualElement != null)
                {
                    return dateTimeVisualElement.Type;
                }
                return DateTimePickerType.DateTime;
            }
            set
            {
                var dateTimeVisualElement = VisualElement as DateTimeVisualElement;
                if ((dateTimeVisualElement != null) && (dateTimeVisualElement.Type != value))
                {
                    dateTimeVisualElement.Type = value;
                    VisualElementBase.DateTimePickerType = value;
                    RaisePropertyChanged("DateTimePickerType");
                    ModelService.Update(VisualElementBase);
                }
            }
        }

        /// <summary>
        /// Also called directly by AddVisualElementBind. It builds edit rows, which the cast in
        /// VisualElementBindsForEdit expects.
        /// </summary>
        protected override VisualElementBindViewModel CreateVisualElementBindViewModel(VisualElementBind visualElementBind)
        {
            return visualElementBind.CreateViewModelForEdit(this, AggregateService);
        }

        /// <summary>
        /// Copies the rows into a new list on each read, so the result is a snapshot that later
        /// changes to VisualElementBinds do not affect.
        /// </summary>
        public IEnumerable<VisualElementBindEditViewModel> VisualElementBindsForEdit
        {
            get { return VisualElementBinds.Cast<VisualElementBindEditViewModel>().ToList(); }
        }

        /// <summary>
        /// Builds an edit row with the given tab index and, when a validation rule is set, marks
        /// the row as included if its value matches the rule. The rules from GenerateValidationRule
        /// are anchored only at the start, so with ^(Yes|No) both Yes and Yesterday match.
        /// </summary>
        protected override ValuePairViewModel CreateValuePairViewModel(ValuePair valuePair, int index)
        {
            var valuePairModelView = valuePair.CreateViewModelForEdit(this, AggregateService);
            valuePairModelView.TabIndex = index;
            if (!string.IsNullOrEmpty(ValidationRule))
            {
                if (Regex.IsMatch(valuePairModelView.Value, ValidationRule))
                {
                    valuePairModelView.SetIncludeInValidationRule(true); 
                }
            }
            return valuePairModelView;
        }

        /// <summary>
        /// Position within the step. A change re-raises the move states, because they compare this
        /// sequence with the step's minimum and maximum.
        /// </summary>
        public override int Sequence
        {
            get { return VisualElement.Sequence; }
            set
            {
                if (VisualElement.Sequence != value)
                {
                    VisualElement.Sequence = value;
                    VisualElementBase.Sequence = value;
                    RaisePropertyChanged("Sequence");
                    ModelService.Update(VisualElementBase);
                    RaisePropertyChanged(() => CanExecuteMoveUp);
                    RaisePropertyChanged(() => CanExecuteMoveDown);
                    RaisePropertyChanged(() => CanExecuteMoveUpAndDown);
                }
            }
        }

        public ICommand PerformMoveUp { get { return CreateCommand(ExecuteMoveUp, () => CanExecuteMoveUp); } }

        /// <summary>
        /// True unless this element holds the lowest sequence in the step. With sequences 10, 20
        /// and 30, the element at 10 cannot move up.
        /// </summary>
        public bool CanExecuteMoveUp
        {
            get
            {
                return Sequence > TaskTypeStepViewModel.VisualElements.Min(ve => ve.Sequence);
            }
        }

        /// <summary>
        /// Swaps sequence numbers with the nearest lower neighbour. Example: with 10, 20 and 30,
        /// the element at 30 takes 20 and the one at 20 takes 30. The neighbour is written first,
        /// then this element, and then the task type is asked to reset and its current step is
        /// re-raised.
        /// </summary>
        public void ExecuteMoveUp()
        {
            if (Sequence > TaskTypeStepViewModel.VisualElements.Min(ve => ve.Sequence))
            {
                var beforeVisualElement = TaskTypeStepViewModel.VisualElements.OrderByDescending(ve => ve.Sequence).FirstOrDefault(ve => ve.Sequence < Sequence);
                if (beforeVisualElement != null)
                {
                    var sequenceTemp = beforeVisualElement.Sequence;
                    beforeVisualElement.Sequence = Sequence;
                    Sequence = sequenceTemp;
                    TaskTypeStepViewModel.TaskTypeViewModel.RaiseResetRequired();
                    TaskTypeStepViewModel.TaskTypeViewModel.RaisePropertyChanged(() => TaskTypeStepViewModel.TaskTypeViewModel.CurrentTaskTypeStep);
                }
            }
        }

        public string MoveUpCommandText { get { return TermValue.MoveUpCommandText; } }
        public string MoveUpCommandImage { get { return CommandImage.MoveUp; } }

        public ICommand PerformMoveDown { get { return CreateCommand(ExecuteMoveDown, () => CanExecuteMoveDown); } }

        /// <summary>
        /// True unless this element holds the highest sequence in the step.
        /// </summary>
        public bool CanExecuteMoveDown
        {
            get
            {
                return Sequence < TaskTypeStepViewModel.VisualElements.Max(ve => ve.Sequence);
            }
        }

        /// <summary>
        /// Mirror of ExecuteMoveUp using the nearest higher neighbour. Example: with 10, 20 and 30,
        /// the element at 10 takes 20 and the one at 20 takes 10.
        /// </summary>
        public void ExecuteMoveDown()
        {
            if (Sequence < TaskTypeStepViewModel.VisualElements.Max(ve => ve.Sequence))
            {
                var afterVisualElement = TaskTypeStepViewModel.VisualElements.OrderBy(ve => ve.Sequence).FirstOrDefault(ve => ve.Sequence > Sequence);
                if (afterVisualElement != null)
                {
                    var sequenceTemp = afterVisualElement.Sequence;
                    afterVisualElement.Sequence = Sequence;
                    Sequence = sequenceTemp;
                    TaskTypeStepViewModel.TaskTypeViewModel.RaiseResetRequired();
                    TaskTypeStepViewModel.TaskTypeViewModel.RaisePropertyChanged(() => TaskTypeStepViewModel.TaskTypeViewModel.CurrentTaskTypeStep);
                }
            }
        }

        public string MoveDownCommandText { get { return TermValue.MoveDownCommandText; } }
        public string MoveDownCommandImage { get { return CommandImage.MoveDown; } }

        /// <summary>
        /// Non-list elements, and lists with a zero or negative minimum, read as 0. A change
        /// re-raises IsValidWithoutWarning.
        /// </summary>
        public override int MinCount
        {
            get
            {
                var listVisualElement = VisualElement as ListVisualElement;
                if ((listVisualElement != null) && listVisualElement.MinCount > 0)
                {
                    return listVisualElement.MinCount;
                }
                return 0;
            }
            set
            {
                var listVisualElement = VisualElement as ListVisualElement;
                if ((listVisualElement != null) && (listVisualElement.MinCount != value))
                {
                    listVisualElement.MinCount = value;
                    VisualElementBase.MinCount = value;
                    RaisePropertyChanged("MinCount");
                    ModelService.Update(VisualElementBase);
                    RaisePropertyChanged(() => IsValidWithoutWarning);
                }
            }
        }

        /// <summary>
        /// Same rules as MinCount, applied to the list maximum.
        /// </summary>
        public override int MaxCount
        {
            get
            {
                var listVisualElement = VisualElement as ListVisualElement;
                if ((listVisualElement != null) && listVisualElement.MaxCount > 0)
                {
                    return listVisualElement.MaxCount;
                }
                return 0;
            }
            set
            {
                var listVisualElement = VisualElement as ListVisualElement;
                if ((listVisualElement != null) && (listVisualElement.MaxCount != value))
                {
                    listVisualElement.MaxCount = value;
                    VisualElementBase.MaxCount = value;
                    RaisePropertyChanged("MaxCount");
                    ModelService.Update(VisualElementBase);
                    RaisePropertyChanged(() => IsValidWithoutWarning);
                }
            }
        }

        /// <summary>
        /// Text box length limit; other element types, and zero or negative limits, read as 0.
        /// </summary>
        public override int MaxLength
        {
            get
            {
                var textBoxVisualElement = VisualElement as TextBoxVisualElement;
                if ((textBoxVisualElement != null) && textBoxVisualElement.MaxLength > 0)
                {
                    return textBoxVisualElement.MaxLength;
                }
                return 0;
            }
            set
            {
                var textBoxVisualElement = VisualElement as TextBoxVisualElement;
                if ((textBoxVisualElement != null) && (textBoxVisualElement.MaxLength != value))
                {
                    textBoxVisualElement.MaxLength = value;
                    VisualElementBase.MaxLength = value;
                    RaisePropertyChanged("MaxLength");
                    ModelService.Update(VisualElementBase);
                    RaisePropertyChanged(() => IsValidWithoutWarning);
                }
            }
        }

        /// <summary>
        /// A collapsed row asks for one line of 38. An expanded row asks for 38 per bind, with a
        /// floor of 38. Example: 3 binds expanded give 114, and 0 binds give 38.
        /// </summary>
        public int VisualElementBindsHeightRequest
        {
            get
            {
                // the heights are slightly higher than the minimum
                if (IsExpanded == false)
                {
                    return 38;
                }
                return Math.Max(38, (VisualElementBinds.Count * 38));
            }
        }

        /// <summary>
        /// Reloads this element's binds from ModelService for its XmlId, drops the cached bind
        /// rows, raises the list and height, and refreshes the step. Removal and cloning call it
        /// after they change binds or elements.
        /// </summary>
        public override void Update()
        {
            VisualElement.VisualElementBinds = ModelService.GetVisualElementBinds(XmlId);
            VisualElementBinds = null;
            // because of possible caching in VisualElementBindsForEdit
            RaisePropertyChanged(() => VisualElementBindsForEdit);
            RaisePropertyChanged(() => VisualElementBindsHeightRequest);
            TaskTypeStepEditViewModel.Update();
        }

        public ICommand PerformExpand { get { return CreateCommand(ExecuteExpand, () => CanExecuteExpand); } }

        /// <summary>
        /// Expand needs edit mode with chain and reorder modes off; in bind mode it also needs more
        /// than one bind. Example: bind mode with a single bind disables expand, and with two binds
        /// it is enabled.
        /// </summary>
        public bool CanExecuteExpand
        {
            get
            {
                return CanEdit && !CanChain && !CanReorder && (!CanBind || VisualElementBindsForEdit.Count() > 1);
            }
        }

        public void ExecuteExpand()
        {
            IsExpanded = !IsExpanded;
        }

        public string ExpandCommandText
        {
            get
            {
                if (IsExpanded == false)
                {
                    return TermValue.ExpandCommandText;
                }
                return TermValue.CollapseCommandText;
            }
        }

        public string ExpandCommandImage
        {
            get
            {
                if (IsExpanded == false)
                {
                    return CommandImage.Expand;
                }
                return CommandImage.Collapse;
            }
        }

        /// <summary>
        /// Raises both height requests, the expand label and image, and add and populate
        /// availability, since all of them read this flag.
        /// </summary>
        public bool IsExpanded
        {
            get { return _isExpanded; }
            set
            {
                if (_isExpanded != value)
                {
                    _isExpanded = value;
                    RaisePropertyChanged("IsExpanded");
                    RaisePropertyChanged(() => ExpandCommandImage);
                    RaisePropertyChanged(() => ExpandCommandText);
                    RaisePropertyChanged(() => VisualElementBindsHeightRequest);
                    RaisePropertyChanged(() => ValuePairsHeightRequest);
                    RaisePropertyChanged(() => CanExecuteAdd);
                    RaisePropertyChanged(() => CanExecutePopulate);
                }
            }
        }

        /// <summary>
        /// Same sizing rule as the bind list, with 52 per option. Example: four options expanded
        /// give 208; collapsed, or expanded with no options, give 52.
        /// </summary>
        public int ValuePairsHeightRequest
        {
            get
            {
                // the heights are slightly higher than the minimum
                if (IsExpanded == false)
                {
                    return 52;
                }
                return Math.Max(52, (ValuePairs.Count * 52));
            }
        }

        public ICommand PerformToggleType { get { return CreateCommand(ExecuteToggleType, () => CanExecuteToggleType); } }

        public bool CanExecuteToggleType { get { return CanSwitch; } }

        /// <summary>
        /// Cycles the type on the base: CheckBox, DateTime, ImageCapture, List, Signature, TextBox,
        /// Label, Map, then back to CheckBox. Entering DateTime sets the picker to DateTime, and
        /// entering List loads the stored options for this XmlId. Any other type, such as
        /// VideoCapture, is left as it is but still goes through the update. The model element is
        /// then recreated from the base and replaces VisualElement.
        /// </summary>
        public void ExecuteToggleType()
        {
            switch (VisualElementBase.VisualElementType)
            {
                case VisualElementType.CheckBox:
                    VisualElementBase.VisualElementType = VisualElementType.DateTime;
                    VisualElementBase.DateTimePickerType = DateTimePickerType.DateTime;
                    break;
                case VisualElementType.DateTime:
                    VisualElementBase.VisualElementType = VisualElementType.ImageCapture;
                    break;
                case VisualElementType.ImageCapture:
                    VisualElementBase.VisualElementType = VisualElementType.List;
                    VisualElementBase.Values = ModelService.GetValuePairs(XmlId, null);
                    break;
                case VisualElementType.List:
                    VisualElementBase.VisualElementType = VisualElementType.Signature;
                    break;
                case VisualElementType.Signature:
                    VisualElementBase.VisualElementType = VisualElementType.TextBox;
                    break;
                case VisualElementType.TextBox:
                    VisualElementBase.VisualElementType = VisualElementType.Label;
                    break;
                case VisualElementType.Label:
                    VisualElementBase.VisualElementType = VisualElementType.Map;
                    break;
                case VisualElementType.Map:
                    VisualElementBase.VisualElementType = VisualElementType.CheckBox;
                    break;
            }

            ModelService.Update(VisualElementBase);
            VisualElement = ModelService.CreateVisualElement(VisualElementBase);
            TaskTypeStepViewModel.TaskTypeViewModel.RaiseResetRequired();
            RaisePropertyChanged(() => ToggleTypeCommandImage);
            RaisePropertyChanged(() => ToggleTypeCommandText);
        }

        /// <summary>
        /// Tests the kind flags in a fixed order and returns the first match's image; with no match
        /// the result is empty. The three check box kinds share one image, and so do the five list
        /// kinds.
        /// </summary>
        public string ToggleTypeCommandImage
        {
            get
            {
                if (IsTextBox)
                {
                    return CommandImage.TextBoxVisualElement;
                }
                if (IsSignature)
                {
                    return CommandImage.SignatureVisualElement;
                }
                if (IsImageCapture)
                {
                    return CommandImage.ImageCaptureVisualElement;
                }
                if (IsVideoCapture)
                {
                    return CommandImage.VideoCaptureVisualElement;
                }
                if (IsCheckBox || IsPassFailCheckBox || IsPassFailNotApplicableCheckBox)
                {
                    return CommandImage.CheckBoxVisualElement;
                }
                if (IsListBox || IsPicker || IsColorToggle || IsFlowListBox || IsAutoComplete)
                {
                    return CommandImage.ListBoxVisualElement;
                }
                if (IsDateTime)
                {
                    return CommandImage.DateTimeVisualElement;
                }
                if (IsLabel)
                {
                    return CommandImage.LabelVisualElement;
                }
                if (IsMap)
                {
                    return CommandImage.MapVisualElement;
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Same order as ToggleTypeCommandImage, returning a term instead of an image.
        /// GetVisualElementText appends this label to the titles and prompts of hidden linked
        /// elements.
        /// </summary>
        public string ToggleTypeCommandText
        {
            get
            {
                if (IsTextBox)
                {
                    return TermValue.TextBoxVisualElementTitle;
                }
                if (IsSignature)
                {
                    return TermValue.SignatureVisualElementTitle;
                }
                if (IsImageCapture)
                {
                    return TermValue.ImageCaptureVisualElementTitle;
                }
                if (IsVideoCapture)
                {
                    return TermValue.VideoCaptureVisualElementTitle;
                }
                if (IsCheckBox || IsPassFailCheckBox || IsPassFailNotApplicableCheckBox)
                {
                    return TermValue.CheckBoxVisualElementTitle;
                }
                if (IsListBox || IsPicker || IsColorToggle || IsFlowListBox || IsAutoComplete)
                {
                    return TermValue.ListVisualElementTitle;
                }
                if (IsDateTime)
                {
                    return TermValue.DateTimeVisualElementTitle;
                }
                if (IsLabel)
                {
                    return TermValue.LabelVisualElementTitle;
                }
                if (IsMap)
                {
                    return TermValue.MapVisualElementTitle;
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Step choices for chaining and the selected position. The list is a plain List, so
        /// replacing it through the setter is what notifies views.
        /// </summary>
        private List<ValuePairViewModel> _chainStepValuePairs;
        private int _chainStepValuePairIndex;
        public List<ValuePairViewModel> ChainStepValuePairs
        {
            get
            {
                if (_chainStepValuePairs == null)
                {
                    _chainStepValuePairs = new List<ValuePairViewModel>();
                }
                PopulateChainStepValues();

                return _chainStepValuePairs;
            }
            set
            {
                if (_chainStepValuePairs != value)
                {
                    _chainStepValuePairs = value;
                    RaisePropertyChanged("ChainStepValuePairs");
                }
            }
        }

        /// <summary>
        /// Builds an N/A row keyed by the empty Guid, then one row per step of the chosen task
        /// type, skipping its cancel step. Titles are trimmed, and a repeated title gets a counter:
        /// if DuplicateValueFound reports one earlier row for Check, the new row is Check (2). Step
        /// rows use CreateViewModel with a null parent, unlike the N/A edit row.
        /// </summary>
        private void PopulateChainStepValues()
        {
            // only create list if it is empty
            if (_chainStepValuePairs.Count == 0)
            {
                var valuePair = new ValuePair();
                valuePair.Key = Guid.Empty.ToString();
                valuePair.Value = "N/A";

                _chainStepValuePairs.Add(valuePair.CreateViewModelForEdit(this, AggregateService));

                // Task types come from ModelService.TaskTypes, which CanChain resets before these
                // lists are dropped. With no matching task type, only the N/A row exists and the
                // index keeps its previous value.
                var taskType = ModelService.TaskTypes.FirstOrDefault(tt => tt.XmlId == ChainTaskTypeXmlId);
                if (taskType != null)
                {

                    var myValuePairs = new List<ValuePair>();
                    foreach (var step in taskType.Steps)
                    {
                        if (step.XmlId != taskType.CancelStepXmlId)
                        {
                            var stepTitle = step.Title.Trim();
                            var duplicateValueFound = myValuePairs.Count(vp => vp.DuplicateValueFound(stepTitle));
                            if (duplicateValueFound > 0)
                            {
                                stepTitle = string.Format("{0} ({1})", stepTitle, duplicateValueFound + 1);
                            }
                            var myValuePair = new ValuePair();
                            myValuePair.Key = step.XmlId.ToString();
                            myValuePair.Value = stepTitle;
                            myValuePairs.Add(myValuePair);
                        }
                    }

                    _chainStepValuePairs.AddRange(myValuePairs.Select(vp => vp.CreateViewModel(null, AggregateService)));

                    // now select what we work with 
                    var indexSet = false;
                    // Matches ChainStepXmlId against the row keys. When ChainStepXmlId is empty,
                    // the N/A row at index 0 matches.
                    for (var index = 0; index < _chainStepValuePairs.Count; index++)
                    {
                        Guid myXmlId;
                        if (Guid.TryParse(_chainStepValuePairs[index].Key, out myXmlId))
                        {
                            if (myXmlId == ChainStepXmlId)
                            {
                                ChainStepValuePairIndex = index;
                                indexSet = true;
                                break;
                            }
                        }
                    }
                    if (!indexSet)
                    {
                        // nothing selected
                        ChainStepValuePairIndex = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Stores the picked step id in ChainStepXmlId and drops the forward choices so they
        /// rebuild for the new step. Picking the N/A row stores Guid.Empty.
        /// </summary>
        public int ChainStepValuePairIndex
        {
            get { return _chainStepValuePairIndex; }
            set
            {
                if (value > -1 && _chainStepValuePairIndex != value)
                {
                    _chainStepValuePairIndex = value;
                    RaisePropertyChanged(() => ChainStepValuePairIndex);

                    Guid xmlIdValue;
                    if (ChainStepValuePairs.Count > 0 && Guid.TryParse(ChainStepValuePairs[ChainStepValuePairIndex].Key, out xmlIdValue))
                    {
                        ChainStepXmlId = xmlIdValue;
                        ChainForwardValuePairs = null;
                    }
                }
            }
        }

        public Expression<Func<int>> ChainStepValuePairIndexExpression
        {
            get { return () => ChainStepValuePairIndex; }
        }

        /// <summary>
        /// Stored on the base only, with no counterpart on the model element. The getter returns
        /// Guid.Empty when there is no base.
        /// </summary>
        public virtual Guid ChainTaskTypeXmlId
        {
            get
            {
                if (VisualElementBase != null)
                {
                    return VisualElementBase.ChainTaskTypeXmlId;
                }
                return Guid.Empty;
            }
            set
            {
                if (VisualElementBase.ChainTaskTypeXmlId != value)
                {
                    VisualElementBase.ChainTaskTypeXmlId = value;
                    RaisePropertyChanged("ChainTaskTypeXmlId");
                    ModelService.Update(VisualElementBase);
                }
            }
        }

        /// <summary>
        /// Step of the chained task type, stored on the base only; it reads Guid.Empty when there
        /// is no base.
        /// </summary>
        public virtual Guid ChainStepXmlId
        {
            get
            {
                if (VisualElementBase != null)
                {
                    return VisualElementBase.ChainStepXmlId;
                }
                return Guid.Empty;
            }
            set
            {
                if (VisualElementBase.ChainStepXmlId != value)
                {
                    VisualElementBase.ChainStepXmlId = value;
                    RaisePropertyChanged("ChainStepXmlId");
                    ModelService.Update(VisualElementBase);
                }
            }
        }

        /// <summary>
        /// Task type choices for chaining and the selected position.
        /// </summary>
        private ObservableCollection<ValuePairViewModel> _chainTaskTypeValuePairs;
        private int _chainTaskTypeValuePairIndex;
        public ObservableCollection<ValuePairViewModel> ChainTaskTypeValuePairs
        {
            get
            {
                if (_chainTaskTypeValuePairs == null)
                {
                    _chainTaskTypeValuePairs = new ObservableCollection<ValuePairViewModel>();
                }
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
        /// Rows are N/A, then the current task type, then each other visible task type. The current
        /// type is listed even if it is absent from VisibleTaskTypes. The index goes to the row
        /// matching ChainTaskTypeXmlId, which is N/A when that id is empty.
        /// </summary>
        private void PopulateChainTaskTypeValues()
        {
            // only create list if it is empty
            if (_chainTaskTypeValuePairs.Count == 0)
            {
                var valuePair = new ValuePair();
                valuePair.Key = Guid.Empty.ToString();
                valuePair.Value = "N/A";
                _chainTaskTypeValuePairs.Add(valuePair.CreateViewModelForEdit(this, AggregateService));

                // add currenttasktype
                var currentTaskTypeValuePair = new ValuePair() { Key = TaskTypeStepViewModel.TaskTypeViewModel.XmlId.ToString(), Value = TaskTypeStepViewModel.TaskTypeViewModel.Title };
                _chainTaskTypeValuePairs.Add(currentTaskTypeValuePair.CreateViewModel(null, AggregateService));

                foreach (var tt in ModelService.VisibleTaskTypes)
                {
                    if (tt.XmlId != TaskTypeStepViewModel.TaskTypeViewModel.XmlId)
                    {
                        currentTaskTypeValuePair = new ValuePair() { Key = tt.XmlId.ToString(), Value = tt.Title };
                        _chainTaskTypeValuePairs.Add(currentTaskTypeValuePair.CreateViewModel(null, AggregateService));
                    }
                }

                var indexSet = false;
                for (var index = 0; index < ChainTaskTypeValuePairs.Count; index++)
                {
                    Guid myXmlId;
                    if (Guid.TryParse(ChainTaskTypeValuePairs[index].Key, out myXmlId))
                    {
                        if (myXmlId == ChainTaskTypeXmlId)
                        {
                            ChainTaskTypeValuePairIndex = index;
                            indexSet = true;
                            break;
                        }
                    }
                }
                if (!indexSet)
                {
                    // nothing selected
                    ChainTaskTypeValuePairIndex = 0;
                }
            }
        }

        /// <summary>
        /// Stores the chosen task type id and drops the step choices. Reading them again rebuilds
        /// the steps, and if the step index changes, its setter in turn drops the forward choices.
        /// A change can therefore cascade from task type to step to forward target.
        /// </summary>
        public int ChainTaskTypeValuePairIndex
        {
            get { return _chainTaskTypeValuePairIndex; }
            set
            {
                if (value > -1 && _chainTaskTypeValuePairIndex != value)
                {
                    _chainTaskTypeValuePairIndex = value;
                    RaisePropertyChanged(() => ChainTaskTypeValuePairIndex);

                    Guid xmlIdValue;
                    if (ChainTaskTypeValuePairs.Count > 0 && Guid.TryParse(ChainTaskTypeValuePairs[ChainTaskTypeValuePairIndex].Key, out xmlIdValue))
                    {
                        ChainTaskTypeXmlId = xmlIdValue;
                        ChainStepValuePairs = null;
                    }
                }
            }
        }

        public Expression<Func<int>> ChainTaskTypeValuePairIndexExpression
        {
            get { return () => ChainTaskTypeValuePairIndex; }
        }

        private ObservableCollection<TextRestriction> _textRestrictions;
        private int _textRestrictionIndex;
        public ObservableCollection<TextRestriction> TextRestrictions
        {
            get
            {
                if (_textRestrictions == null)
                {
                    _textRestrictions = new ObservableCollection<TextRestriction>();
                }

                PopulateTextRestrictions();

                return _textRestrictions;
            }
        }

        /// <summary>
        /// Every TextRestriction member in enum order; the index is seeded from the current
        /// Restriction.
        /// </summary>
        private void PopulateTextRestrictions()
        {
            if (_textRestrictions.Count == 0)
            {
                foreach (var textRestriction in Enum.GetValues(typeof(TextRestriction)).Cast<TextRestriction>())
                {
                    _textRestrictions.Add(textRestriction);
                }

                // set the textRestrictionIndex based on current restriction
                for (var index = 0; index < TextRestrictions.Count; index++)
                {
                    TextRestriction myTextRestriction;
                    if (Enum.TryParse<TextRestriction>(TextRestrictions[index].ToString(), out myTextRestriction))
                    {
                        if (Restriction == myTextRestriction)
                        {
                            TextRestrictionIndex = index;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// There is no unchanged-index guard. The choice is written to text box elements, and to
        /// the base only when one exists; other element types get only the index change.
        /// </summary>
        public int TextRestrictionIndex
        {
            get { return _textRestrictionIndex; }
            set
            {
                if (value > -1)
                {
                    _textRestrictionIndex = value;
                    RaisePropertyChanged(() => TextRestrictionIndex);
                    if (TextRestrictions.Count > 0)
                    {
                        var textVisualElement = VisualElement as TextBoxVisualElement;
                        if (textVisualElement != null)
                        {
                            textVisualElement.Restriction = TextRestrictions[TextRestrictionIndex];
                            if (VisualElementBase != null)
                            {
                                VisualElementBase.Restriction = textVisualElement.Restriction;
                                ModelService.Update(VisualElementBase);
                            }
                            RaisePropertyChanged(() => Restriction);
                        }
                    }
                }
            }
        }

        public Expression<Func<int>> TextRestrictionIndexExpression
        {
            get { return () => TextRestrictionIndex; }
        }

        /// <summary>
        /// Text box elements only; other element types read false and ignore writes.
        /// </summary>
        public override bool AllowScannedInput
        {
            get
            {
                var textBoxVisualElement = VisualElement as TextBoxVisualElement;
                return (textBoxVisualElement != null) && textBoxVisualElement.AllowScannedInput;
            }
            set
            {
                var textBoxVisualElement = VisualElement as TextBoxVisualElement;
                if ((textBoxVisualElement != null) && (textBoxVisualElement.AllowScannedInput != value))
                {
                    textBoxVisualElement.AllowScannedInput = value;
                    VisualElementBase.AllowScannedInput = value;
                    RaisePropertyChanged("AllowScannedInput");
                    ModelService.Update(VisualElementBase);
                }
            }
        }

        /// <summary>
        /// Text box default, stored on the base as DefaultStringValue. A change also clears
        /// StringValue, and other element types read empty.
        /// </summary>
        public override string DefaultValue
        {
            get
            {
                var textBoxVisualElement = VisualElement as TextBoxVisualElement;
                if (textBoxVisualElement != null)
                {
                    return textBoxVisualElement.DefaultValue;
                }
                return string.Empty;
            }
            set
            {
                var textBoxVisualElement = VisualElement as TextBoxVisualElement;
                if ((textBoxVisualElement != null) && (textBoxVisualElement.DefaultValue != value))
                {
                    textBoxVisualElement.DefaultValue = value;
                    VisualElementBase.DefaultStringValue = value;
                    RaisePropertyChanged("DefaultValue");
                    ModelService.Update(VisualElementBase);
                    StringValue = string.Empty;
                }
            }
        }

        /// <summary>
        /// CreateBlankResponse, AddToResponses, Track and Parenthesise follow the same
        /// write-both-then-update pattern without a type check, since these members are on
        /// VisualElement itself.
        /// </summary>
        public override bool CreateBlankResponse
        {
            get { return VisualElement.CreateBlankResponse; }
            set
            {
                if (VisualElement.CreateBlankResponse != value)
                {
                    VisualElement.CreateBlankResponse = value;
                    VisualElementBase.CreateBlankResponse = value;
                    RaisePropertyChanged("CreateBlankResponse");
                    ModelService.Update(VisualElementBase);
                }
            }
        }

        public override bool AddToResponses
        {
            get { return VisualElement.AddToResponses; }
            set
            {
                if (VisualElement.AddToResponses != value)
                {
                    VisualElement.AddToResponses = value;
                    VisualElementBase.AddToResponses = value;
                    RaisePropertyChanged("AddToResponses");
                    ModelService.Update(VisualElementBase);
                }
            }
        }

        public override bool Track
        {
            get { return VisualElement.Track; }
            set
            {
                if (VisualElement.Track != value)
                {
                    VisualElement.Track = value;
                    VisualElementBase.Track = value;
                    RaisePropertyChanged("Track");
                    ModelService.Update(VisualElementBase);
                }
            }
        }

        public override bool Parenthesise
        {
            get { return VisualElement.Parenthesise; }
            set
            {
                if (VisualElement.Parenthesise != value)
                {
                    VisualElement.Parenthesise = value;
                    VisualElementBase.Parenthesise = value;
                    RaisePropertyChanged("Parenthesise");
                    ModelService.Update(VisualElementBase);
                }
            }
        }

        /// <summary>
        /// While editing, these read empty instead of the base captions; the CanEdit setter raises
        /// both.
        /// </summary>
        public override string TextOn
        {
            get { return CanEdit == true ? string.Empty : base.TextOn; }
        }

        public override string TextOff
        {
            get { return CanEdit == true ? string.Empty : base.TextOff; }
        }

        /// <summary>
        /// Display name of the element in the designer, used by the forward picker and by ToString.
        /// After being cleared, it is recomputed on the next read from Title, or from Prompt when
        /// Title is empty, and registered with the step for duplicate numbering. Setting it to null
        /// or empty also drops the cached bind rows.
        /// </summary>
        private string _visualElementText;
        public string VisualElementText
        {
            get
            {
                if (string.IsNullOrEmpty(_visualElementText))
                {
                    _visualElementText = GetVisualElementTextForEdit(string.IsNullOrEmpty(Title) ? Prompt : Title);
                }
                return _visualElementText;
            }
            set
            {
                if (_visualElementText != value)
                {
                     _visualElementText = value;
                    if (string.IsNullOrEmpty(value))
                    {
                        // if VisualElementText has been cleared
                        VisualElementBinds = null;
                        RaisePropertyChanged(() => VisualElementBindsForEdit);
                    }
                }
            }
        }

        /// <summary>
        /// Trims the text and appends a counter when the step's list already holds entries that
        /// DuplicateValueFound matches: one match turns Name into Name (2). The result is added to
        /// the list, so a third Name would become Name (3) if both earlier entries match. Nothing
        /// is recorded when the list is null or the text is empty.
        /// </summary>
        private string GetVisualElementTextForEdit(string visualElementText)
        {
            if ((TaskTypeStepEditViewModel.VisualElementTexts != null) && !string.IsNullOrEmpty(visualElementText))
            {
                visualElementText = visualElementText.Trim();
                var duplicateValueFound = TaskTypeStepEditViewModel.VisualElementTexts.Count(vp => vp.DuplicateValueFound(visualElementText));
                if (duplicateValueFound > 0)
                {
                    visualElementText = string.Format("{0} ({1})", visualElementText, duplicateValueFound + 1);
                }
                TaskTypeStepEditViewModel.VisualElementTexts.Add(visualElementText);
            }
            return visualElementText;
        }


        /// <summary>
        /// True when removal is allowed and the element is not last; the Sequence setter raises it
        /// together with the move states.
        /// </summary>
        public bool CanExecuteMoveUpAndDown
        {
            get { return CanExecuteRemove && CanExecuteMoveDown; }
        }

        /// <summary>
        /// Label elements only. A change recomputes the chain prefix from the new text.
        /// </summary>
        public override string TextValue
        {
            get
            {
                var labelVisualElement = VisualElement as LabelVisualElement;
                if (labelVisualElement != null)
                {
                    return labelVisualElement.TextValue;
                }
                return string.Empty;
            }
            set
            {
                var labelVisualElement = VisualElement as LabelVisualElement;
                if ((labelVisualElement != null) && (labelVisualElement.TextValue != value))
                {
                    labelVisualElement.TextValue = value;
                    VisualElementBase.TextValue = value;
                    RaisePropertyChanged("TextValue");
                    ModelService.Update(VisualElementBase);
                    // populate the prefix with TextValue as the backing data of the label could have changed
                    PopulateChainPrefix(labelVisualElement.TextValue);
                }
            }
        }

        #region Clone the visual element 

        public ICommand PerformClone { get { return CreateCommand(ExecuteClone, () => CanExecuteClone); } }

        /// <summary>
        /// Cloning needs edit mode and a visible element.
        /// </summary>
        public bool CanExecuteClone
        {
            get
            {
                return CanEdit && Cloneable;
            }
        }

        /// <summary>
        /// Without a title or a prompt, only an alert is shown. Otherwise the step's elements are
        /// renumbered, this element is cloned with its linked elements, the task type is reset, the
        /// binds are reloaded and the current step is flagged for update.
        /// </summary>
        public void ExecuteClone()
        {
            if (string.IsNullOrEmpty(Title) && string.IsNullOrEmpty(Prompt))
            {
                SendAlertMessage(TermValue.CloningErrorTitle, TermValue.PleaseProvideTitleOrPromptBeforeCloningMessage);
            }
            else
            {
                // Renumbers the step to 10, 20, 30 in VisualElementsForEdit order, leaving gaps.
                // An original at 20 gets its clone at 21, below the next element at 30, and clones
                // of its bind targets continue at 22 and 23.
                var sequence = 10;
                foreach (var visualElementEditViewModel in TaskTypeStepEditViewModel.VisualElementsForEdit)
                {
                    visualElementEditViewModel.Sequence = sequence;
                    sequence += 10;
                }

                CreateClone(this);
                TaskTypeStepEditViewModel.TaskTypeEditViewModel.RaiseResetRequired();
                Update();
                TaskTypeStepEditViewModel.TaskTypeEditViewModel.CurrentTaskTypeEditStep.UpdateRequired = true;
            }
        }

        public string CloneCommandText { get { return TermValue.CloneCommandText; } }
        public string CloneCommandImage { get { return CommandImage.Clone; } }

        /// <summary>
        /// Maps from old ids to new ones for the element being cloned: ChainingXmlIdLookup maps
        /// chain ids and BindingXmlIdLookup maps XmlIds. CreateClone replaces both on each call,
        /// nested calls included.
        /// </summary>
        public Dictionary<Guid, Guid> ChainingXmlIdLookup { get; set; }

        public Dictionary<Guid, Guid> BindingXmlIdLookup { get; set; }

        /// <summary>
        /// Clones one element and, recursively, what it links to. It maps the original XmlId and
        /// both chain ids to fresh Guids, then clones the model element by concrete type; a type
        /// not listed leaves the result null. If the chain after the original ends in an element
        /// whose operation is Start, the following chain is cloned too; otherwise the clone is
        /// spliced in after the original. Bind targets are cloned last. CloneVisualElement reads
        /// the lookups before the recursive calls replace them.
        /// </summary>
        public VisualElementEditViewModel CreateClone(VisualElementEditViewModel originalVisualElement)
        {
            VisualElementEditViewModel result = null;

            if (originalVisualElement != null)
            {
                ChainingXmlIdLookup = new Dictionary<Guid, Guid>();
                BindingXmlIdLookup = new Dictionary<Guid, Guid>();

                // An empty XmlId gets no mapping, so ResetPropertiesForClone leaves that id as
                // Clone produced it.
                if (originalVisualElement.XmlId != Guid.Empty)
                {
                    if (!BindingXmlIdLookup.ContainsKey(originalVisualElement.XmlId))
                    {
                        // create a new key for any existing key
                        BindingXmlIdLookup.Add(originalVisualElement.XmlId, Guid.NewGuid());
                    }
                }

                // Both chain ids share one map. If the forward id equals the chain id, the second
                // ContainsKey check finds it and a single new Guid serves both.
                if (originalVisualElement.ChainForwardXmlId != Guid.Empty)
                {
                    if (!ChainingXmlIdLookup.ContainsKey(originalVisualElement.ChainForwardXmlId))
                    {
                        // create a new key for any existing key
                        ChainingXmlIdLookup.Add(originalVisualElement.ChainForwardXmlId, Guid.NewGuid());
                    }
                }

                if (originalVisualElement.ChainXmlId != Guid.Empty)
                {
                    if (!ChainingXmlIdLookup.ContainsKey(originalVisualElement.ChainXmlId))
                    {
                        // create a new key for any existing key
                        ChainingXmlIdLookup.Add(originalVisualElement.ChainXmlId, Guid.NewGuid());
                    }
                }

                VisualElementEditViewModel clonedVisualElement = null;

                // The casts run in a fixed order, and the first type the model element casts to
                // decides which generic clone runs.
                var textBoxVisualElement = originalVisualElement.VisualElement as TextBoxVisualElement;
                if (textBoxVisualElement != null)
                {
                    clonedVisualElement = CloneVisualElement<TextBoxVisualElement>(textBoxVisualElement, TaskTypeStepEditViewModel.TaskTypeStep);

                }
                else
                {
                    var checkBoxVisualElement = originalVisualElement.VisualElement as CheckBoxVisualElement;
                    if (checkBoxVisualElement != null)
                    {
                        clonedVisualElement = CloneVisualElement<CheckBoxVisualElement>(checkBoxVisualElement, TaskTypeStepEditViewModel.TaskTypeStep);
                    }
                    else
                    {
                        var listVisualElement = originalVisualElement.VisualElement as ListVisualElement;
                        if (listVisualElement != null)
                        {
                            clonedVisualElement = CloneVisualElement<ListVisualElement>(listVisualElement, TaskTypeStepEditViewModel.TaskTypeStep);
                        }
                        else
                        {
                            var signatureVisualElement = originalVisualElement.VisualElement as SignatureVisualElement;
                            if (signatureVisualElement != null)
                            {
                                clonedVisualElement = CloneVisualElement<SignatureVisualElement>(signatureVisualElement, TaskTypeStepEditViewModel.TaskTypeStep);
                            }
                            else
                            {
                                var dateTimeVisualElement = originalVisualElement.VisualElement as DateTimeVisualElement;
                                if (dateTimeVisualElement != null)
                                {
                                    clonedVisualElement = CloneVisualElement<DateTimeVisualElement>(dateTimeVisualElement, TaskTypeStepEditViewModel.TaskTypeStep);
                                }
                                else
                                {
                                    var imageCaptureVisualElement = originalVisualElement.VisualElement as ImageCaptureVisualElement;
                                    if (imageCaptureVisualElement != null)
                                    {
                                        clonedVisualElement = CloneVisualElement<ImageCaptureVisualElement>(imageCaptureVisualElement, TaskTypeStepEditViewModel.TaskTypeStep);
                                    }
                                    else
                                    {
                                        var videoCaptureVisualElement = originalVisualElement.VisualElement as VideoCaptureVisualElement;
                                        if (videoCaptureVisualElement != null)
                                        {
                                            clonedVisualElement = CloneVisualElement<VideoCaptureVisualElement>(videoCaptureVisualElement, TaskTypeStepEditViewModel.TaskTypeStep);
                                        }
                                        else
                                        {
                                            var imageDrawVisualElement = originalVisualElement.VisualElement as ImageDrawVisualElement;
                                            if (imageDrawVisualElement != null)
                                            {
                                                clonedVisualElement = CloneVisualElement<ImageDrawVisualElement>(imageDrawVisualElement, TaskTypeStepEditViewModel.TaskTypeStep);
                                            }
                                            else
                                            {
                                                var labelVisualElement = originalVisualElement.VisualElement as LabelVisualElement;
                                                if (labelVisualElement != null)
                                                {
                                                    clonedVisualElement = CloneVisualElement<LabelVisualElement>(labelVisualElement, TaskTypeStepEditViewModel.TaskTypeStep);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // get the end of the chain and if it is an unbounded chain then add this element to the end, otherwise at the beginning
                VisualElementEditViewModel endOfChainForwardVisualElement = null;
                // The end of the chain is searched only within this step, starting from the
                // original's successor.
                if (originalVisualElement.ChainForwardXmlId != Guid.Empty)
                {
                    endOfChainForwardVisualElement = GetEndOfChain(originalVisualElement.ChainForwardXmlId);
                }

                // With no successor, or one not found in the step, the clone is neither spliced
                // into a chain nor given a cloned chain.
                if (endOfChainForwardVisualElement != null)
                {
                    if (endOfChainForwardVisualElement.ChainOperation == ChainOperation.Start)
                    {
                        // if chain operation for last item in chain is "add" and not any others ("same", "new", "]"), then clone the end
                        CloneChain(originalVisualElement, clonedVisualElement);
                    }
                    else
                    {
                        // otherwise insert after the currentvisualelement before the chained visual element
                        InsertChain(originalVisualElement, clonedVisualElement);
                    }
                }
                // clone any binds
                CloneBinds(originalVisualElement, clonedVisualElement);

                result = clonedVisualElement;
            }

            return result;
        }

        /// <summary>
        /// Follows forward links within the step until it reaches an element with no successor and
        /// returns it, or returns null when a link points at no element in the step. Example: A
        /// forwards to B, B forwards to C, and C has no forward id, so starting from A's forward id
        /// returns C.
        /// </summary>
        private VisualElementEditViewModel GetEndOfChain(Guid chainForwardXmlId)
        {
            var chainForwardVisualElement = TaskTypeStepEditViewModel.VisualElementsForEdit.FirstOrDefault(x => x.ChainXmlId == chainForwardXmlId);
            if (chainForwardVisualElement != null)
            {
                // if the chainForwardVisualElement has a chainforward, then recursively find the leaf
                if (chainForwardVisualElement.ChainForwardXmlId != Guid.Empty)
                {
                    return GetEndOfChain(chainForwardVisualElement.ChainForwardXmlId);
                }
                return chainForwardVisualElement;
            }
            return null;
        }

        /// <summary>
        /// Clones the original's successor through CreateClone, which recurses along the rest of
        /// the chain, and points the clone's forward id at the cloned successor's new chain id, so
        /// the copy forms a parallel chain.
        /// </summary>
        private void CloneChain(VisualElementEditViewModel originalVisualElement, VisualElementEditViewModel clonedVisualElement)
        {
            var chainContinuesVisualElement = TaskTypeStepEditViewModel.VisualElementsForEdit.FirstOrDefault(x => x.ChainXmlId == originalVisualElement.ChainForwardXmlId);
            if (chainContinuesVisualElement != null)
            {
                // also clone chained element and make binds from the cloned to the cloned chained element
                var clonedChainForwardVisualElement = CreateClone(chainContinuesVisualElement);
                clonedVisualElement.ChainForwardXmlId = clonedChainForwardVisualElement.ChainXmlId;
            }
        }

        /// <summary>
        /// Clones each element in the step that the original binds to, gives the clones consecutive
        /// sequences right after the clone, then retargets the clone's binds from old target ids to
        /// new ones. Example: a clone at 21 with two targets places them at 22 and 23. Binds
        /// pointing at neither target keep their ids.
        /// </summary>
        private void CloneBinds(VisualElementEditViewModel originalVisualElement, VisualElementEditViewModel clonedVisualElement)
        {
            // Filters the step's elements by the original's bind target ids, so targets in other
            // steps are not cloned.
            var sourceVisualElementsForEdit = TaskTypeStepEditViewModel.VisualElementsForEdit.Where(x => originalVisualElement.VisualElementBindsForEdit.Select(vm => vm.VisualElementXmlId).Contains(x.XmlId));
            if (sourceVisualElementsForEdit.Count() > 0)
            {
                var bindings = new Dictionary<Guid, Guid>();
                var sequence = clonedVisualElement.Sequence;
                foreach (var sourceVisualElementForEdit in sourceVisualElementsForEdit)
                {
                    var oldSourceVisualElementXmlId = sourceVisualElementForEdit.XmlId;
                    var clonedSourceVisualElement = CreateClone(sourceVisualElementForEdit);
                    var newSourceVisualElementXmlId = clonedSourceVisualElement.XmlId;
                    bindings.Add(oldSourceVisualElementXmlId, newSourceVisualElementXmlId);
                    clonedSourceVisualElement.Sequence = ++sequence;
                }

                foreach (var visualElementBindEditViewModel in clonedVisualElement.VisualElementBindsForEdit)
                {
                    if (bindings.ContainsKey(visualElementBindEditViewModel.VisualElementXmlId))
                    {
                        visualElementBindEditViewModel.VisualElementXmlId = bindings[visualElementBindEditViewModel.VisualElementXmlId];
                    }
                }
            }
        }

        /// <summary>
        /// Splices the clone between the original and its successor by reusing chain ids. Example:
        /// the original forwards with a, the successor has chain id a, and the clone has forward id
        /// a2. The clone takes chain id a, so the original now points at it, and the successor
        /// takes a2, so the clone points at it: original, clone, successor. The last block copies
        /// ChainSuffix from the element that forwards to the original onto the original.
        /// </summary>
        private void InsertChain(VisualElementEditViewModel originalVisualElement, VisualElementEditViewModel clonedVisualElement)
        {
            if (clonedVisualElement != null && originalVisualElement.ChainForwardXmlId != Guid.Empty)
            {
                // point the new chain to the chain that will now be connected to it
                clonedVisualElement.ChainXmlId = originalVisualElement.ChainForwardXmlId;

                // update the existing chain to point to the new chain where it used to point to original
                var chainContinuesVisualElement = TaskTypeStepEditViewModel.VisualElementsForEdit.FirstOrDefault(x => x.ChainXmlId == originalVisualElement.ChainForwardXmlId);
                if (chainContinuesVisualElement != null)
                {
                    chainContinuesVisualElement.ChainXmlId = clonedVisualElement.ChainForwardXmlId;
                }

                // set the closing ] chainsuffix to be the same as the original
                if (originalVisualElement.ChainXmlId != Guid.Empty)
                {
                    var originalChainedVisualElement = TaskTypeStepEditViewModel.VisualElementsForEdit.FirstOrDefault(x => x.ChainForwardXmlId == originalVisualElement.ChainXmlId);
                    if (originalChainedVisualElement != null)
                    {
                        originalVisualElement.ChainSuffix = originalChainedVisualElement.ChainSuffix;
                    }
                }
            }
        }

        /// <summary>
        /// Copies a model element, remaps its ids and texts, and places it after the original, or
        /// after the last of its bind targets when it has binds. It then adds the copy to the step
        /// model and inserts its base, options and binds through ModelService, with parent and
        /// source ids pointing at the new base. The returned edit view model is not added to any
        /// view list here.
        /// </summary>
        private VisualElementEditViewModel CloneVisualElement<T>(T visualElement, TaskTypeStep taskTypeStep) where T : VisualElement
        {
            var clonedVisualElement = visualElement.Clone();

            // fix after clone because it is static
            var listVisualElement = visualElement as ListVisualElement;
            // The cloned list receives the original's Values list reference, not a copy of its
            // entries.
            if (listVisualElement != null)
            {
                var clonedListVisualElement = clonedVisualElement as ListVisualElement;
                if (clonedListVisualElement != null)
                {                    
                    clonedListVisualElement.Values = listVisualElement.Values;
                }
            }

            ResetPropertiesForClone(clonedVisualElement);
            // Example: an original at 20 gives 21. If it binds to elements at 30 and 40 in the
            // step, the block below gives 41 instead.
            clonedVisualElement.Sequence = clonedVisualElement.Sequence + 1;

            if (visualElement.VisualElementBinds != null && visualElement.VisualElementBinds.Count > 0)
            {
                var sequence = TaskTypeStepEditViewModel.VisualElementsForEdit.Where(x => visualElement.VisualElementBinds.Select(vm => vm.VisualElementXmlId).Contains(x.XmlId)).Max(vm => vm.Sequence);
                clonedVisualElement.Sequence = sequence + 1;
            }

            taskTypeStep.VisualElements.Add(clonedVisualElement);
            var clonedVisualElementBase = ModelService.CreateVisualElementBase(clonedVisualElement);
            clonedVisualElementBase.TaskTypeStepXmlId = TaskTypeStepEditViewModel.XmlId;
            ModelService.Insert(clonedVisualElementBase);
            if (clonedVisualElementBase.Values != null)
            {
                foreach (var value in clonedVisualElementBase.Values)
                {
                    value.ParentXmlId = clonedVisualElementBase.XmlId;
                    ModelService.Insert(value);
                }
            }
            if (clonedVisualElementBase.VisualElementBinds != null)
            {
                foreach (var visualElementBind in clonedVisualElementBase.VisualElementBinds)
                {
                    visualElementBind.SourceVisualElementXmlId = clonedVisualElementBase.XmlId;
                    ModelService.Insert(visualElementBind);
                }
            }

            var newVisualElementChildModelView = new VisualElementEditViewModel(clonedVisualElement, clonedVisualElementBase, AggregateService, TaskTypeStepEditViewModel);

            return newVisualElementChildModelView;
        }

        /// <summary>
        /// Replaces ids found in the current lookups and prefixes title and prompt with the
        /// cloned-from text unless they already contain it, so cloning a clone does not stack
        /// prefixes. Empty ids, and ids missing from the lookups, are left as copied.
        /// </summary>
        private void ResetPropertiesForClone<T>(T clonedVisualElement) where T : VisualElement
        {
            if (clonedVisualElement.XmlId != Guid.Empty && BindingXmlIdLookup.ContainsKey(clonedVisualElement.XmlId))
            {
                clonedVisualElement.XmlId = BindingXmlIdLookup[clonedVisualElement.XmlId];
            }

            // set the chainings from chain forward to chain
            if (clonedVisualElement.ChainForwardXmlId != Guid.Empty && ChainingXmlIdLookup.ContainsKey(clonedVisualElement.ChainForwardXmlId))
            {
                clonedVisualElement.ChainForwardXmlId = ChainingXmlIdLookup[clonedVisualElement.ChainForwardXmlId];
            }

            if (clonedVisualElement.ChainXmlId != Guid.Empty && ChainingXmlIdLookup.ContainsKey(clonedVisualElement.ChainXmlId))
            {
                clonedVisualElement.ChainXmlId = ChainingXmlIdLookup[clonedVisualElement.ChainXmlId];
            }

            // changed the title
            if (!string.IsNullOrEmpty(clonedVisualElement.Title) && !clonedVisualElement.Title.Contains(TermValue.ClonedFromText))
            {
                clonedVisualElement.Title = string.Format("{0} {1}", TermValue.ClonedFromText, clonedVisualElement.Title);
            }
            // changed the prompt
            if (!string.IsNullOrEmpty(clonedVisualElement.Prompt) && !clonedVisualElement.Prompt.Contains(TermValue.ClonedFromText))
            {
                clonedVisualElement.Prompt = string.Format("{0} {1}", TermValue.ClonedFromText, clonedVisualElement.Prompt);
            }
        }

        #endregion

        public ICommand PerformPopulate { get { return CreateCommand<PopulationType>(ExecutePopulate, (populationType) => CanExecutePopulate); } }

        /// <summary>
        /// Populate is enabled while the row is expanded, whatever mode is on.
        /// </summary>
        public bool CanExecutePopulate
        {
            get { return IsExpanded; }
        }

        /// <summary>
        /// Numbers option keys by position as powers of two: 1, 2, 4, 8 for four options. An int
        /// shift uses only the low five bits of its count, so index 31 gives -2147483648 and index
        /// 32 gives 1 again. Other population types do nothing.
        /// </summary>
        public void ExecutePopulate(PopulationType populationType)
        {
            // currently we only have keys to populate
            if (populationType == PopulationType.Keys)
            {
                for (int i = 0; i < ValuePairs.Count; i++)
                {
                    ValuePairs[i].Key = ((1 << i)).ToString();
                }
            }
        }

        public string PopulateCommandText { get { return TermValue.PopulateCommandText; } }
        public string PopulateCommandImage { get { return CommandImage.Populate; } }

        /// <summary>
        /// A lazy cast over ValuePairs that reflects later changes. Callers that remove options
        /// while iterating take ToList first, as ExecuteEdit does.
        /// </summary>
        public IEnumerable<ValuePairEditViewModel> ValuePairsForEdit
        {
            get { return ValuePairs.Cast<ValuePairEditViewModel>(); }
        }

        public ICommand PerformMoveTop { get { return CreateCommand(ExecuteMoveTop, () => CanExecuteMoveTop); } }

        public bool CanExecuteMoveTop
        {
            get
            {
                return Sequence > TaskTypeStepViewModel.VisualElements.Min(ve => ve.Sequence);
            }
        }

        /// <summary>
        /// Gives this element the first element's sequence, then renumbers the others upward from
        /// it in steps of 10, keeping their previous order. Example: with 10, 20 and 30 and this
        /// element at 30, it becomes 10 and the others become 20 and 30.
        /// </summary>
        public void ExecuteMoveTop()
        {
            if (Sequence > TaskTypeStepViewModel.VisualElements.Min(ve => ve.Sequence))
            {
                // this is the first element
                var firstVisualElement = TaskTypeStepViewModel.VisualElements.OrderBy(ve => ve.Sequence).FirstOrDefault();
                if (firstVisualElement != null)
                {
                    // set this sequence to be the first
                    Sequence = firstVisualElement.Sequence;

                    var allOtherVisualElementsThanMe = TaskTypeStepViewModel.VisualElements.OrderBy(ve => ve.Sequence).Where(ve => ve.XmlId != XmlId).ToList();
                    var sequence = Sequence + 10;
                    foreach (var visualElementBeingOffset in allOtherVisualElementsThanMe)
                    {
                        visualElementBeingOffset.Sequence = sequence;
                        sequence += 10;
                    }
                    TaskTypeStepViewModel.TaskTypeViewModel.RaiseResetRequired();
                    TaskTypeStepViewModel.TaskTypeViewModel.RaisePropertyChanged(() => TaskTypeStepViewModel.TaskTypeViewModel.CurrentTaskTypeStep);
                }
            }
        }

        public string MoveTopCommandText { get { return TermValue.MoveTopCommandText; } }
        public string MoveTopCommandImage { get { return CommandImage.MoveTop; } }

        public ICommand PerformMoveBottom { get { return CreateCommand(ExecuteMoveBottom, () => CanExecuteMoveBottom); } }

        public bool CanExecuteMoveBottom
        {
            get
            {
                return Sequence < TaskTypeStepViewModel.VisualElements.Max(ve => ve.Sequence);
            }
        }

        /// <summary>
        /// Mirror of ExecuteMoveTop, renumbering downward from the last sequence. Example: with 10,
        /// 20 and 30 and this element at 10, it becomes 30, the former 30 becomes 20 and the former
        /// 20 becomes 10.
        /// </summary>
        public void ExecuteMoveBottom()
        {
            if (Sequence < TaskTypeStepViewModel.VisualElements.Max(ve => ve.Sequence))
            {
                // this is the last element
                var lastVisualElement = TaskTypeStepViewModel.VisualElements.OrderBy(ve => ve.Sequence).LastOrDefault();
                if (lastVisualElement != null)
                {
                    // set this sequence to be the last
                    Sequence = lastVisualElement.Sequence;

                    var allOtherVisualElementsThanMe = TaskTypeStepViewModel.VisualElements.OrderByDescending(ve => ve.Sequence).Where(ve => ve.XmlId != XmlId).ToList();
                    var sequence = Sequence - 10;
                    foreach (var visualElementBeingOffset in allOtherVisualElementsThanMe)
                    {
                        visualElementBeingOffset.Sequence = sequence;
                        sequence -= 10;
                    }
                    TaskTypeStepViewModel.TaskTypeViewModel.RaiseResetRequired();
                    TaskTypeStepViewModel.TaskTypeViewModel.RaisePropertyChanged(() => TaskTypeStepViewModel.TaskTypeViewModel.CurrentTaskTypeStep);
                }
            }
        }

        public string MoveBottomCommandText { get { return TermValue.MoveBottomCommandText; } }
        public string MoveBottomCommandImage { get { return CommandImage.MoveBottom; } }

        public ICommand PerformSwap { get { return CreateCommand(ExecuteSwap, () => CanExecuteSwap); } }

        public bool CanExecuteSwap
        {
            get { return true; }
        }

        /// <summary>
        /// Exchanges title and prompt through their setters, so each side is stored and the display
        /// texts are recomputed. A prompt equal to the designer placeholder text becomes an empty
        /// title.
        /// </summary>
        public void ExecuteSwap()
        {
            var tempTitle = this.Title;
            var tempPrompt = this.Prompt;

            this.Title = tempPrompt;
            this.Prompt = tempTitle;
        }

        public string SwapCommandText { get { return TermValue.SwapCommandText; } }
        public string SwapCommandImage { get { return CommandImage.Swap; } }

        /// <summary>
        /// Free text that also carries the report text type by name; see ReportTextType.
        /// </summary>
        public override string ReportText
        {
            get { return VisualElement.ReportText; }
            set
            {
                if (VisualElement.ReportText != value)
                {
                    VisualElement.ReportText = value;
                    VisualElementBase.ReportText = value;
                    RaisePropertyChanged("ReportText");
                    ModelService.Update(VisualElementBase);
                }
            }
        }

        /// <summary>
        /// Parsed case-insensitively from ReportText. Text that names no member, including empty
        /// text, reads as Title. Setting a type writes its member name into ReportText.
        /// </summary>
        public override ReportTextType ReportTextType
        {
            get
            {
                ReportTextType reportTextType;
                if (Enum.TryParse<ReportTextType>(ReportText, true, out reportTextType))
                {
                    return reportTextType;
                }
                return ReportTextType.Title;
            }
            set
            {
                ReportText = value.ToString();
            }
        }

        private ObservableCollection<ReportTextType> _reportTextTypes;
        private int _reportTextTypeIndex;
        public ObservableCollection<ReportTextType> ReportTextTypes
        {
            get
            {
                if (_reportTextTypes == null)
                {
                    _reportTextTypes = new ObservableCollection<ReportTextType>();
                }

                PopulateReportTextTypes();

                return _reportTextTypes;
            }
        }

        /// <summary>
        /// Every ReportTextType member in enum order; the index is seeded from the parsed
        /// ReportTextType.
        /// </summary>
        private void PopulateReportTextTypes()
        {
            if (_reportTextTypes.Count == 0)
            {
                foreach (var reportTextType in Enum.GetValues(typeof(ReportTextType)).Cast<ReportTextType>())
                {
                    _reportTextTypes.Add(reportTextType);
                }

                // set the reportTextTypeIndex based on current reportTextType
                for (var index = 0; index < ReportTextTypes.Count; index++)
                {
                    ReportTextType myReportTextType;
                    if (Enum.TryParse<ReportTextType>(ReportTextTypes[index].ToString(), out myReportTextType))
                    {
                        if (ReportTextType == myReportTextType)
                        {
                            ReportTextTypeIndex = index;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes the chosen type through ReportTextType, which stores its name in ReportText.
        /// </summary>
        public int ReportTextTypeIndex
        {
            get { return _reportTextTypeIndex; }
            set
            {
                if (value > -1 && _reportTextTypeIndex != value)
                {
                    _reportTextTypeIndex = value;
                    RaisePropertyChanged(() => ReportTextTypeIndex);
                    if (ReportTextTypes.Count > 0)
                    {
                        ReportTextType = ReportTextTypes[ReportTextTypeIndex];
                    }
                }
            }
        }

        public Expression<Func<int>> ReportTextTypeIndexExpression
        {
            get { return () => ReportTextTypeIndex; }
        }

        /// <summary>
        /// Builds an anchored alternation of the escaped option values; for example, Yes and 1.5
        /// give ^(Yes|1\.5), and a null value becomes an empty alternative. Multi-select lists use
        /// SelectedValuePairs instead, but only when the option list is not empty. With no options,
        /// or no selection in multi-select, the result is empty. An exception goes to Tag and also
        /// yields an empty string, because the rule is assigned only after formatting succeeds.
        /// </summary>
        public string GenerateValidationRule(IList<ValuePairEditViewModel> valuePairs = null)
        {
            var validationRule = string.Empty;

            try
            {
                if (valuePairs == null)
                {
                    valuePairs = ValuePairsForEdit.ToList();
                }

                if (valuePairs.Count > 0)
                {
                    if (MultiSelect)
                    {
                        if (SelectedValuePairs.Count > 0)
                        {
                            validationRule = string.Format("^({0})", string.Join("|", SelectedValuePairs.Select(vm => Regex.Escape(vm.Value ?? string.Empty))));
                        }
                    }
                    else
                    {
                        validationRule = string.Format("^({0})",
                            string.Join("|", valuePairs.Select(vm => Regex.Escape(vm.Value ?? string.Empty))));
                    }
                }
            }
            catch (Exception exception) { exception.Tag(); }

            return validationRule;
        }

        /// <summary>
        /// List elements only. A change recomputes the chain prefix from the new source text.
        /// </summary>
        public override string ValuesSource
        {
            get
            {
                var listVisualElement = VisualElement as ListVisualElement;
                if (listVisualElement != null)
                {
                    return listVisualElement.ValuesSource;
                }
                return string.Empty;
            }
            set
            {
                var listVisualElement = VisualElement as ListVisualElement;
                if ((listVisualElement != null) && (listVisualElement.ValuesSource != value))
                {
                    listVisualElement.ValuesSource = value;
                    VisualElementBase.ValuesSource = value;
                    RaisePropertyChanged("ValuesSource");
                    ModelService.Update(VisualElementBase);
                    PopulateChainPrefix(listVisualElement.ValuesSource);
                }
            }
        }

        /// <summary>
        /// Written to both the element and the base; exceptions go to Tag and are not rethrown.
        /// </summary>
        public override string LookupKey
        {
            get { return VisualElement.LookupKey; }
            set
            {
                try
                {
                    if (VisualElement.LookupKey != value)
                    {
                        VisualElement.LookupKey = value;
                        VisualElementBase.LookupKey = value;
                        RaisePropertyChanged("LookupKey");
                        ModelService.Update(VisualElementBase);
                    }
                }
                catch (Exception exception) { exception.Tag(); }
            }
        }

        /// <summary>
        /// Only visible elements are cloneable; CanExecuteClone also requires edit mode.
        /// </summary>
        public override bool Cloneable
        {
            get { return Visible; }
        }

        /// <summary>
        /// Nothing in this class sets this flag. IsEditComplete refuses validation while it, or the
        /// step's own flag, is set.
        /// </summary>
        private bool _editInProgress;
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
                    RaisePropertyChanged("EditInProgress");
                }
            }
        }

        /// <summary>
        /// Base validation runs first, so the edit-in-progress warning is raised only for elements
        /// that otherwise pass.
        /// </summary>
        public override bool IsValid()
        {
            var result = base.IsValid();
            if (result == true)
            {
                result = IsEditComplete();
            }
            return result;
        }

        /// <summary>
        /// Returns false and raises a task type warning when this element or its step has an edit
        /// open; the element's own flag is checked first.
        /// </summary>
        public bool IsEditComplete()
        {
            if (EditInProgress)
            {
                ProcessWarning(new Exception(TermValue.EditInProgressMessage), NavigationMessageType.TaskType);
                return false;
            }
            if (TaskTypeStepEditViewModel.EditInProgress)
            {
                ProcessWarning(new Exception(TermValue.EditInProgressMessage), NavigationMessageType.TaskType);
                return false;
            }

            return true;
        }

        public ICommand PerformEdit { get { return CreateCommand(ExecuteEdit, () => CanExecuteEdit); } }

        public bool CanExecuteEdit
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Toggles inline editing of the options as comma-separated text. Entering fills
        /// ValuePairsAsString, for example Red, Green. Leaving removes every option and adds one
        /// per comma piece, trimmed, skipping empty pieces: Red,,Blue yields Red and Blue. The
        /// removal list is copied first, because removing options can change ValuePairs during
        /// iteration.
        /// </summary>
        public void ExecuteEdit()
        {
            if (CanInlineEdit)
            {
                // remove existing
                foreach (var valuePairEditViewModel in ValuePairsForEdit.ToList())
                {
                    valuePairEditViewModel.ExecuteRemoveWithoutPrompt();
                }

                // add new
                foreach (var value in ValuePairsAsString.Split(','))
                {
                    if (!string.IsNullOrEmpty(value))
                    {
                        AddValuePair(null, value.Trim());
                    }
                }
            }
            else
            {
                // populate ValuePairsAsString
                ValuePairsAsString = string.Join(", ", ValuePairsForEdit.Select(vp => vp.Value));
            }
            // The flag flips last. Its setter drops ValuePairs, so the rebuilt options are read
            // fresh.
            CanInlineEdit = !CanInlineEdit;
        }

        /// <summary>
        /// Label and image show Done while inline editing is on, and Edit otherwise.
        /// </summary>
        public string EditCommandText { get { return !CanInlineEdit ? TermValue.EditCommandText : TermValue.DoneCommandText; } }
        public string EditCommandImage { get { return !CanInlineEdit ? CommandImage.Edit : CommandImage.Done; } }

        private bool _canInlineEdit;
        public bool CanInlineEdit
        {
            get { return _canInlineEdit; }
            set
            {
                if (value != _canInlineEdit)
                {
                    _canInlineEdit = value;
                    RaisePropertyChanged("CanInlineEdit");
                    RaisePropertyChanged(() => EditCommandImage);
                    RaisePropertyChanged(() => EditCommandText);
                    ValuePairs = null;
                }
            }
        }

        private string _valuePairsAsString;
        /// <summary>
        /// Comma-separated text of the options while inline editing; ExecuteEdit and
        /// ExecuteUnfocused fill it and read it back.
        /// </summary>
        public string ValuePairsAsString
        {
            get
            {
                return _valuePairsAsString;
            }
            set
            {
                if (_valuePairsAsString != value)
                {
                    _valuePairsAsString = value;
                    RaisePropertyChanged("ValuePairsAsString");
                }
            }
        }

        /// <summary>
        /// Copies this title to hidden bind targets and to a hidden chained successor. An empty
        /// title is copied as is; otherwise each target gets the title plus its own type label, for
        /// example Colour followed by the target's list title term. Visible linked elements keep
        /// their own titles.
        /// </summary>
        public void SetTitleOfAssociatedVisualElements()
        {
            // if the other bound visual elements are not visible, then match their title 
            foreach (var visualElementBind in VisualElementBindsForEdit)
            {
                var visualElement = TaskTypeStepEditViewModel.VisualElementsForEdit.FirstOrDefault(vm => vm.XmlId == visualElementBind.VisualElementXmlId);
                if (visualElement != null && !visualElement.Visible)
                {
                    if (string.IsNullOrEmpty(Title))
                    {
                        // copy the exact title if empty
                        visualElement.Title = Title;
                    }
                    else
                    {
                        // append a suffix if not empty
                        visualElement.Title = GetVisualElementText(visualElement, Title);
                    }
                }
            }

            // if the chained visual element is not visible, then match its title 
            if (ChainForwardXmlId != Guid.Empty)
            {
                var chainedVisualElement = TaskTypeStepEditViewModel.VisualElementsForEdit.FirstOrDefault(vm => vm.ChainXmlId == ChainForwardXmlId);
                if (chainedVisualElement != null && !chainedVisualElement.Visible)
                {
                    if (string.IsNullOrEmpty(Title))
                    {
                        // copy the exact title if empty
                        chainedVisualElement.Title = Title;
                    }
                    else
                    {
                        // append a suffix if not empty
                        chainedVisualElement.Title = GetVisualElementText(chainedVisualElement, Title);
                    }
                }
            }
        }

        /// <summary>
        /// Prompt counterpart of SetTitleOfAssociatedVisualElements, following the same rules.
        /// </summary>
        public void SetPromptOfAssociatedVisualElements()
        {
            // if the other bound visual elements are not visible, then match their prompt 
            foreach (var visualElementBind in VisualElementBindsForEdit)
            {
                var visualElement = TaskTypeStepEditViewModel.VisualElementsForEdit.FirstOrDefault(vm => vm.XmlId == visualElementBind.VisualElementXmlId);
                if (visualElement != null && !visualElement.Visible)
                {
                    if (string.IsNullOrEmpty(Prompt))
                    {
                        // copy the exact prompt if empty
                        visualElement.Prompt = Prompt;
                    }
                    else
                    {
                        // append a suffix if not empty
                        visualElement.Prompt = GetVisualElementText(visualElement, Prompt);
                    }
                }
            }

            // if the chained visual element is not visible, then match its prompt 
            if (ChainForwardXmlId != Guid.Empty)
            {
                var chainedVisualElement = TaskTypeStepEditViewModel.VisualElementsForEdit.FirstOrDefault(vm => vm.ChainXmlId == ChainForwardXmlId);
                if (chainedVisualElement != null && !chainedVisualElement.Visible)
                {
                    if (string.IsNullOrEmpty(Prompt))
                    {
                        // copy the exact prompt if empty
                        chainedVisualElement.Prompt = Prompt;
                    }
                    else
                    {
                        // append a suffix if not empty
                        chainedVisualElement.Prompt = GetVisualElementText(chainedVisualElement, Prompt);
                    }
                }
            }
        }

        private ObservableCollection<MapMode> _mapModes;
        private int _mapModeIndex;
        public ObservableCollection<MapMode> MapModes
        {
            get
            {
                if (_mapModes == null)
                {
                    _mapModes = new ObservableCollection<MapMode>();
                }

                PopulateMapModes();

                return _mapModes;
            }
        }

        /// <summary>
        /// Every MapMode member in enum order. Elements that are not maps report NotSet, so their
        /// index lands on NotSet's position.
        /// </summary>
        private void PopulateMapModes()
        {
            if (_mapModes.Count == 0)
            {
                foreach (var mapMode in Enum.GetValues(typeof(MapMode)).Cast<MapMode>())
                {
                    _mapModes.Add(mapMode);
                }

                // set the MapModeIndex based on current mapMode
                for (var index = 0; index < MapModes.Count; index++)
                {
                    MapMode myMapMode;
                    if (Enum.TryParse<MapMode>(MapModes[index].ToString(), out myMapMode))
                    {
                        if (MapMode == myMapMode)
                        {
                            MapModeIndex = index;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// There is no unchanged-index guard; the MapMode setter skips values that have not
        /// changed.
        /// </summary>
        public int MapModeIndex
        {
            get { return _mapModeIndex; }
            set
            {
                if (value > -1)
                {
                    _mapModeIndex = value;
                    RaisePropertyChanged(() => MapModeIndex);
                    if (MapModes.Count > 0)
                    {
                        MapMode = MapModes[MapModeIndex];
                    }
                }
            }
        }

        public Expression<Func<int>> MapModeIndexExpression
        {
            get { return () => MapModeIndex; }
        }

        /// <summary>
        /// Map elements only. Other element types read NotSet and ignore writes.
        /// </summary>
        public override MapMode MapMode
        {
            get
            {
                var mapVisualElement = VisualElement as MapVisualElement;
                if (mapVisualElement != null)
                {
                    return mapVisualElement.MapMode;
                }
                return MapMode.NotSet;
            }
            set
            {
                var mapVisualElement = VisualElement as MapVisualElement;
                if ((mapVisualElement != null) && (mapVisualElement.MapMode != value))
                {
                    mapVisualElement.MapMode = value;
                    VisualElementBase.MapMode = value;
                    RaisePropertyChanged("MapMode");
                    ModelService.Update(VisualElementBase);
                }
            }
        }

        /// <summary>
        /// Hidden for three fixed element ids from Model.Constants and shown for any other element.
        /// </summary>
        public bool ShowInlineEdit
        {
            get
            {
                return XmlId != Model.Constants.VisualElementGroupListVisualElementXmlId
                    && XmlId != Model.Constants.VisualElementMainListVisualElementXmlId
                    && XmlId != Model.Constants.VisualElementSubListVisualElementXmlId;
            }
        }

        /// <summary>
        /// For list boxes, losing focus ends inline editing. Open edits are committed as in
        /// ExecuteEdit; otherwise ValuePairsAsString is refreshed from the options. Either way
        /// CanInlineEdit ends false. Other element types use the base handling.
        /// </summary>
        public override void ExecuteUnfocused(FunctionScan functionScan)
        {
            if (IsListBox)
            {
                if (CanInlineEdit)
                {
                    // remove existing
                    foreach (var valuePairEditViewModel in ValuePairsForEdit.ToList())
                    {
                        valuePairEditViewModel.ExecuteRemoveWithoutPrompt();
                    }

                    // add new
                    foreach (var value in ValuePairsAsString.Split(','))
                    {
                        if (!string.IsNullOrEmpty(value))
                        {
                            AddValuePair(null, value.Trim());
                        }
                    }
                }
                else
                {
                    // populate ValuePairsAsString
                    ValuePairsAsString = string.Join(", ", ValuePairsForEdit.Select(vp => vp.Value));
                }
                CanInlineEdit = false;
            }
            else
            {
                base.ExecuteUnfocused(functionScan);
            }
        }

        /// <summary>
        /// Returns the display name, so calling ToString also computes the name and registers it
        /// with the step when it is not cached.
        /// </summary>
        public override string ToString()
        {
            return VisualElementText;
        }
    }
}
