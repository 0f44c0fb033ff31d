/*
 * Edits one VisualElementBind by offering its target element, its action and its match value as
 * three value-pair lists, each with a selected index. Each list is built the first time it is
 * read. Building it then sets the index of the entry that matches the current model value. The
 * index setters parse the chosen entry and write it through the overridden properties, which store
 * it on the bind and call ModelService.Update only when the value changed. Removal asks for
 * confirmation, then detaches the bind from the model service, from the owning element and from
 * the parent view model's collection.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using Mango.Domain.Xml;
using Quavilix.Sorbet.Model;
using Quavilix.Sorbet.MangoModel;
using Quavilix.Sorbet.Service;
using Quavilix.Sorbet.Service.Interfaces;
using Quavilix.Sorbet.ViewModel.Interfaces.Commanders;

namespace Quavilix.Sorbet.ViewModel
{
    /// <summary>
    /// Editable form of VisualElementBindViewModel, which also supplies the remove command with its
    /// text and image.
    /// </summary>
    public class VisualElementBindEditViewModel : VisualElementBindViewModel, IRemoveCommander
    {
        /// <summary>
        /// The element that owns this bind: its kind decides the match options, and its step
        /// supplies the candidate target elements.
        /// </summary>
        public VisualElementEditViewModel VisualElementEditViewModel { get; }

        private List<ValuePairViewModel> _visualElementBindValuePairs;
        /// <summary>
        /// Each index starts at 0, the first entry of its list, so a model value found at index 0
        /// causes no setter work while the list is being filled.
        /// </summary>
        private int _visualElementBindValuePairIndex;

        private List<ValuePairViewModel> _actionTypeValuePairs;
        private int _actionTypeValuePairIndex;

        private ObservableCollection<ValuePairViewModel> _matchValuePairs;
        private int _matchValuePairIndex;

        public VisualElementBindEditViewModel(VisualElementBind visualElementBind,
                                              VisualElementEditViewModel visualElementEditViewModel,
                                              IAggregateService aggregateService)
          : base(visualElementBind, visualElementEditViewModel, aggregateService)
        {
            VisualElementEditViewModel = visualElementEditViewModel;
        }

        public List<ValuePairViewModel> VisualElementBindValuePairs
        {
            get
            {
                if (_visualElementBindValuePairs == null)
                {
                    _visualElementBindValuePairs  = new List<ValuePairViewModel>();
                }
                // Filling is attempted on every read but happens only while the list is empty, so
                // the list is built once per instance.
                PopulateVisualElementBindValues();
                return _visualElementBindValuePairs ;
            }
        }

        private void PopulateVisualElementBindValues()
        {
            if (_visualElementBindValuePairs.Count == 0)
            {
                var valuePairs = GetVisualElementValuePairs();

                _visualElementBindValuePairs.AddRange(valuePairs.Select(vp => vp.CreateViewModel(null, AggregateService)));

                // This stays Guid.Empty when the bind has no target or its target is not among the
                // step's elements, and Guid.Empty matches the N/A entry at index 0.
                var visualElementTargetGuid = Guid.Empty;
                var visualElements = VisualElementEditViewModel.TaskTypeStepEditViewModel.VisualElements;
                foreach (var visualElement in visualElements)
                {
                    if (VisualElementXmlId != Guid.Empty && visualElement.XmlId == VisualElementXmlId)
                    {
                        visualElementTargetGuid = visualElement.XmlId;
                        break;
                    }
                }

                for (int i = 0; i < _visualElementBindValuePairs.Count; i++)
                {
                    if (Guid.TryParse(_visualElementBindValuePairs[i].Key, out Guid guid))
                    {
                        if (guid == visualElementTargetGuid)
                        {
                            // The setter reads VisualElementBindValuePairs again, but the list is
                            // no longer empty so filling does not restart. The parsed Guid equals
                            // the current target, so nothing is written to the model.
                            VisualElementBindValuePairIndex = i;
                            break;
                        }
                    }
                }
            }
        }

        private List<Mango.Domain.Xml.ValuePair> GetVisualElementValuePairs()
        {
            var valuePairs = new List<ValuePair>();
            // Index 0 is always N/A, and its key parses back to Guid.Empty, so choosing it clears
            // the target.
            valuePairs.Add(new ValuePair { Key = Guid.Empty.ToString(), Value = "N/A" });

            var visualElements = VisualElementEditViewModel.TaskTypeStepEditViewModel.VisualElementsForEdit.OrderBy((ve) => ve.Sequence);
            foreach (var visualElement in visualElements)
            {
                // The element being edited is left out, so a bind cannot target its own element.
                if (visualElement.XmlId != VisualElementEditViewModel.XmlId)
                {
                    var valuePair = new ValuePair()
                    {
                        Key = visualElement.XmlId.ToString(),
                        Value = visualElement.VisualElementText
                    };
                    valuePairs.Add(valuePair);
                }
            }

            return valuePairs;
        }

        public int VisualElementBindValuePairIndex
        {
            get => _visualElementBindValuePairIndex;
            set
            {
                // Negative values, such as a control reporting no selection, are ignored, and so
                // are unchanged values.
                if (value > -1 && _visualElementBindValuePairIndex != value)
                {
                    _visualElementBindValuePairIndex = value;
                    RaisePropertyChanged(() => VisualElementBindValuePairIndex);

                    if (VisualElementBindValuePairs.Count > 0)
                    {
                        // Keys are Guid strings, so the parsed key becomes the bind's target; for
                        // example, selecting index 0 writes Guid.Empty.
                        if (Guid.TryParse(VisualElementBindValuePairs[VisualElementBindValuePairIndex].Key, out Guid guid))
                        {
                            VisualElementXmlId = guid;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Exposes the index property as an expression tree rather than as its value.
        /// </summary>
        public Expression<Func<int>> VisualElementBindValuePairIndexExpression => () => VisualElementBindValuePairIndex;

        public List<ValuePairViewModel> ActionTypeValuePairs
        {
            get
            {
                if (_actionTypeValuePairs == null)
                {
                    _actionTypeValuePairs = new List<ValuePairViewModel>();
                }
                PopulateActionTypeValues();
                return _actionTypeValuePairs;
            }
        }

        private void PopulateActionTypeValues()
        {
            if (_actionTypeValuePairs.Count == 0)
            {
                // The action-type list is cached in the shared ModelService.GuidValuePairsLookup
                // under a fixed id, so later instances reuse it instead of rebuilding it from the
                // enum.
                var xmlId = Constants.XmlIdForActionTypeLookup;
                if (!ModelService.GuidValuePairsLookup.ContainsKey(xmlId))
                {
                    var valuePairs = GetActionTypeValuePairs();
                    if (!ModelService.GuidValuePairsLookup.ContainsKey(xmlId))
                    {
                        ModelService.GuidValuePairsLookup.Add(xmlId, valuePairs);
                    }
                }
                _actionTypeValuePairs.AddRange(ModelService.GuidValuePairsLookup[xmlId].Select(vp => vp.CreateViewModel(null, AggregateService)));

                for (int i = 0; i < _actionTypeValuePairs.Count; i++)
                {
                    // Entries carry only the enum name in Value, so the current ActionType is
                    // found by parsing each name back.
                    if (Enum.TryParse(_actionTypeValuePairs[i].Value, out ActionType actionType))
                    {
                        if (ActionType == actionType)
                        {
                            ActionTypeValuePairIndex = i;
                            break;
                        }
                    }
                }
            }
        }

        private List<Mango.Domain.Xml.ValuePair> GetActionTypeValuePairs()
        {
            var valuePairs = new List<ValuePair>();

            // One entry per ActionType member, in the order Enum.GetValues returns them; Key is
            // left unset.
            foreach (var actionType in Enum.GetValues(typeof(ActionType)))
            {
                var valuePair = new ValuePair()
                {
                    Value = actionType.ToString()
                };
                valuePairs.Add(valuePair);
            }

            return valuePairs;
        }

        public int ActionTypeValuePairIndex
        {
            get => _actionTypeValuePairIndex;
            set
            {
                if (value > -1 && _actionTypeValuePairIndex != value)
                {
                    _actionTypeValuePairIndex = value;
                    RaisePropertyChanged(() => ActionTypeValuePairIndex);

                    if (ActionTypeValuePairs.Count > 0)
                    {
                        // The parsed enum member is written through ActionType, which updates the
                        // model only if it differs.
                        if (Enum.TryParse(ActionTypeValuePairs[ActionTypeValuePairIndex].Value, out ActionType actionType))
                        {
                            ActionType = actionType;
                        }
                    }
                }
            }
        }

        public Expression<Func<int>> ActionTypeValuePairIndexExpression => () => ActionTypeValuePairIndex;

        public ObservableCollection<ValuePairViewModel> MatchValuePairs
        {
            get
            {
                if (_matchValuePairs == null)
                {
                    _matchValuePairs = new ObservableCollection<ValuePairViewModel>();
                }
                // Free-match element kinds skip filling and keep an empty list, so their match is
                // not picked from options.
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
                    RaisePropertyChanged(() => MatchValuePairs);
                }
            }
        }

        private void PopulateMatchValues()
        {
            if (_matchValuePairs.Count == 0)
            {
                // Both checkbox kinds offer the bool strings "True" and "False". The
                // pass/fail/not-applicable kind offers the CheckBoxValue names. List box, picker,
                // colour toggle and autocomplete elements offer their own value-pair values, and
                // any other kind leaves the list empty.
                if (VisualElementEditViewModel.IsCheckBox)
                {
                    AddMatch(bool.TrueString);
                    AddMatch(bool.FalseString);
                }
                else if (VisualElementEditViewModel.IsPassFailCheckBox)
                {
                    AddMatch(bool.TrueString);
                    AddMatch(bool.FalseString);
                }
                else if (VisualElementEditViewModel.IsPassFailNotApplicableCheckBox)
                {
                    AddMatch(CheckBoxValue.True.ToString());
                    AddMatch(CheckBoxValue.False.ToString());
                    AddMatch(CheckBoxValue.NotApplicable.ToString());
                }
                else if (VisualElementEditViewModel.IsListBox)
                {
                    foreach (var valuePair in VisualElementEditViewModel.ValuePairs)
                    {
                        AddMatch(valuePair.Value);
                    }
                }
                else if (VisualElementEditViewModel.IsPicker)
                {
                    foreach (var valuePair in VisualElementEditViewModel.ValuePairs)
                    {
                        AddMatch(valuePair.Value);
                    }
                }
                else if (VisualElementEditViewModel.IsColorToggle)
                {
                    foreach (var valuePair in VisualElementEditViewModel.ValuePairs)
                    {
                        AddMatch(valuePair.Value);
                    }
                }
                else if (VisualElementEditViewModel.IsAutoComplete)
                {
                    foreach (var valuePair in VisualElementEditViewModel.ValuePairs)
                    {
                        AddMatch(valuePair.Value);
                    }
                }
                // If the current Match equals no option, the index keeps its previous value and
                // Match is left unchanged.
                for (int i = 0; i < _matchValuePairs.Count; i++)
                {
                    if (Match == _matchValuePairs[i].Value)
                    {
                        MatchValuePairIndex = i;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Options hold only a Value, and their Key is never set.
        /// </summary>
        private void AddMatch(string value)
        {
            var valuePair = new Mango.Domain.Xml.ValuePair()
            {
                Value = value
            };
            _matchValuePairs.Add(valuePair.CreateViewModel(null, AggregateService));
        }

        public int MatchValuePairIndex
        {
            get => _matchValuePairIndex;
            set
            {
                // Unlike the other index setters, this one writes Match for any non-negative value
                // even when the index is unchanged; the Match setter then skips the update if the
                // text is the same.
                if (value > -1)
                {
                    if (_matchValuePairIndex != value)
                    {
                        _matchValuePairIndex = value;
                        RaisePropertyChanged(() => MatchValuePairIndex);
                    }

                    // The count check keeps an empty list, as with free-match kinds, from being
                    // indexed.
                    if (MatchValuePairs.Count > 0)
                    {
                        Match = MatchValuePairs[MatchValuePairIndex].Value;
                    }
                }
            }
        }

        public Expression<Func<int>> MatchValuePairIndexExpression => () => MatchValuePairIndex;

        #region Command

        public ICommand PerformRemove { get { return CreateCommand(ExecuteRemove, () => CanExecuteRemove); } }

        public bool CanExecuteRemove => true;

        public void ExecuteRemove()
        {
            // Removal runs only in the confirm callback, and the cancel callback does nothing.
            SendAlertMessage(TermValue.RemoveAreYouSureTitle, TermValue.RemoveAreYouSureMessage, () => ExecuteRemoveWithoutPrompt(), () => { });
        }

        public void ExecuteRemoveWithoutPrompt(bool performUpdate = true)
        {
            // Drops the bind from the model service, then from the owning element's bind list if
            // that list exists, then removes this view model from the parent's collection.
            ModelService.Remove(VisualElementBind);

            VisualElementEditViewModel.VisualElement.VisualElementBinds?.Remove(VisualElementBind);

            VisualElementEditViewModel.VisualElementBinds.Remove(this);
            // The parent is notified so it recomputes its edit list and height. When the last bind
            // is gone it collapses instead of refreshing CanExecuteExpand.
            VisualElementEditViewModel.RaisePropertyChanged(() => VisualElementEditViewModel.VisualElementBindsForEdit);
            VisualElementEditViewModel.RaisePropertyChanged(() => VisualElementEditViewModel.VisualElementBindsHeightRequest);

            if (VisualElementEditViewModel.VisualElementBindsForEdit.Count() > 0)
            {
                VisualElementEditViewModel.RaisePropertyChanged(() => VisualElementEditViewModel.CanExecuteExpand);
            }
            else
            {
                VisualElementEditViewModel.IsExpanded = false;
            }
        }

        public string RemoveCommandText => TermValue.RemoveCommandText;

        public string RemoveCommandImage => Images.CommandImage.Remove;

        #endregion

        /// <summary>
        /// Text box, date-time and signature elements take a free match, and MatchValuePairs stays
        /// empty for them.
        /// </summary>
        public bool IsFreeMatch => VisualElementEditViewModel.IsTextBox || VisualElementEditViewModel.IsDateTime || VisualElementEditViewModel.IsSignature;

        /// <summary>
        /// Each overridden setter stores a value only when it differs and then calls
        /// ModelService.Update, so assigning the current value writes nothing.
        /// </summary>
        public override Guid VisualElementXmlId
        {
            get { return VisualElementBind.VisualElementXmlId; }
            set
            {
                if (VisualElementBind.VisualElementXmlId != value)
                {
                    VisualElementBind.VisualElementXmlId = value;
                    ModelService.Update(VisualElementBind);
                }
            }
        }

        public override string Match
        {
            get { return VisualElementBind.Match; }
            set
            {
                if (VisualElementBind.Match != value)
                {
                    VisualElementBind.Match = value;
                    ModelService.Update(VisualElementBind);
                }
            }
        }

        public override ActionType ActionType
        {
            get { return VisualElementBind.Action; }
            set
            {
                if (VisualElementBind.Action != value)
                {
                    VisualElementBind.Action = value;
                    ModelService.Update(VisualElementBind);
                }
            }
        }

        /// <summary>
        /// This is the text of the owning element, not of the bind's target.
        /// </summary>
        public string VisualElementText => VisualElementEditViewModel.VisualElementText;

        public override Guid SourceVisualElementXmlId
        {
            get { return VisualElementBind.SourceVisualElementXmlId; }
            set
            {
                if (VisualElementBind.SourceVisualElementXmlId != value)
                {
                    VisualElementBind.SourceVisualElementXmlId = value;
                    ModelService.Update(VisualElementBind);
                }
            }
        }
    }
}
