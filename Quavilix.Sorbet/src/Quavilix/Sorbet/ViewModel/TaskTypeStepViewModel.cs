/*
 * Turns one task type step into a view model: it exposes the step's text and flags, and lazily
 * builds view models for its visual elements and navigation choices. The first read of
 * VisualElements or Navigation builds the child view models from TaskTypeStep. Each visual element
 * view model raised here is wired so that a change to its value runs one of the
 * ProcessVisualElementBind methods. Those methods join the step's elements with the changed
 * element's binds by XmlId. They then show, hide, check or uncheck the bound elements whose Match
 * equals the new value, ignoring case. All of them read VisualElements again, so each one also
 * re-sorts the list and may move CurrentVisualElement.
 */
using System;
using System.Collections.Generic;
using GalaSoft.MvvmLight;
using Mango.Domain;
using Mango.Domain.Xml;
using Newtonsoft.Json;
using Quavilix.Sorbet.Service;
using Quavilix.Sorbet.Service.Interfaces;
using System.Linq;
using Quavilix.Sorbet.Model;
using Quavilix.Sorbet.ViewModel.Interfaces.Handlers;

using System.ComponentModel;
using Quavilix.Sorbet.MangoModel;

namespace Quavilix.Sorbet.ViewModel
{
    public class TaskTypeStepViewModel : ExtendedViewModelBase, IResettable
    {
        /// <summary>
        /// Built at most once between resets; the getter hands out sorted copies, so only the
        /// setter, PopulateVisualElements and Reset change which list this field holds.
        /// </summary>
        private List<VisualElementViewModel> _visualElements;
        /// <summary>
        /// Unlike the visual elements, this collection is returned as is, so callers share and can
        /// edit it.
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<TaskTypeStepNavigationChoiceViewModel> _navigation;
        private VisualElementViewModel _currentVisualElement;
        
        /// <summary>
        /// Defaults to true; nothing in this class reads or changes it.
        /// </summary>
        public virtual bool AllowTap { get; set; } = true;

        /// <summary>
        /// Neither argument is checked here; TaskTypeStep is first dereferenced when a property
        /// such as Title or VisualElements is read.
        /// </summary>
        public TaskTypeStepViewModel(TaskTypeStep taskTypeStep, IAggregateService aggregateService, TaskTypeViewModel taskTypeViewModel)
            : base(aggregateService)
        {
            TaskTypeStep = taskTypeStep;
            TaskTypeViewModel = taskTypeViewModel;
        }

        public TaskTypeViewModel TaskTypeViewModel { get; }


        public virtual string Title
        {
            get
            {
                return TaskTypeStep.Title;
            }
            // Every setter that throws here only satisfies the property shape; the values come
            // from TaskTypeStep, and assigning one at run time throws NotImplementedException.
            set { throw new NotImplementedException(); }
        }

        public virtual string TitleForEditNavigation
        {
            get
            {
                return TaskTypeStep.Title;
            }
            set { throw new NotImplementedException(); }
        }

        public virtual string Description
        {
            get
            {
                return TaskTypeStep.Description;
            }
            set { throw new NotImplementedException(); }
        }

        public virtual string Name
        {
            get
            {
                return TaskTypeStep.Name;
            }
            set { throw new NotImplementedException(); }
        }


		public Guid XmlId
		{
			get
			{
				return TaskTypeStep.XmlId;
			}
		}

		/// <summary>
		/// Plain flag with no change notification; nothing in this class reads or sets it.
		/// </summary>
		public bool Seen { get; set; }


		/// <summary>
		/// Every read fills the list if it is empty, moves CurrentVisualElement to the element
		/// with the lowest Sequence when no element of the list is current, and returns a new copy sorted by Sequence. Adding to or
		/// removing from the returned list leaves the step's own list as it was.
		/// </summary>
		public List<VisualElementViewModel> VisualElements
        {
            get
            {
                // Reset and the setter can leave the field null; the first read afterwards starts
                // a fresh list that PopulateVisualElements then fills.
                if (_visualElements == null)
                {
                    _visualElements = new List<VisualElementViewModel>();
                }

                // Runs on every read, but it only adds elements while the list is empty, so later
                // reads keep the same view model instances and their event wiring.
                PopulateVisualElements();

				// OrderBy is a stable sort, so elements with equal Sequence keep their order from
				// TaskTypeStep.VisualElements.
				var orderedVisualElements = _visualElements.OrderBy(ve => ve.Sequence).ToList();

                // A selection made since the last read is kept while it is still in the list.
                if (orderedVisualElements.Count > 0 && !_visualElements.Contains(CurrentVisualElement))
                    CurrentVisualElement = orderedVisualElements[0];

				return orderedVisualElements;
            }

            // The given list is stored as is, not copied. An empty list is filled from
            // TaskTypeStep on the next read, and null is replaced by a new list. Change notice is
            // raised only when the reference differs.
            set
            {
                if (_visualElements != value)
                {
                    _visualElements = value;
                    RaisePropertyChanged(nameof(VisualElements));
                }
            }
        }

        /// <summary>
        /// Fills only when both the cache is empty and the step has elements. If every source entry
        /// is null, the cache stays empty and the loop runs again on each read.
        /// </summary>
        private void PopulateVisualElements()
        {
            if (_visualElements.Count == 0 && TaskTypeStep.VisualElements != null && TaskTypeStep.VisualElements.Count > 0)
            {
                foreach (VisualElement visualElement in TaskTypeStep.VisualElements)
                {
					// Null entries in the step's list are skipped, so the cache can hold fewer
					// elements than TaskTypeStep.VisualElements.
					if(visualElement != null)
					{
                    var visualElementViewModel = CreateVisualElementViewModel(visualElement);
                    _visualElements.Add(visualElementViewModel);
				}
			}
            }
        }

        /// <summary>
        /// Builds one element view model and subscribes this step to its six change events. The
        /// handlers capture the new instance, so each event reports which element changed.
        /// </summary>
        protected virtual VisualElementViewModel CreateVisualElementViewModel(VisualElement visualElement)
        {
			var visualElementBase = ModelService.GetVisualElementBase(visualElement.XmlId);

			// On a failed lookup, ModelService.VisualElementBases is set to null and the lookup
			// runs once more. A second null is passed on to the view model as it is.
			if (visualElementBase == null)
			{
				ModelService.VisualElementBases = null;
				visualElementBase = ModelService.GetVisualElementBase(visualElement.XmlId);
			}

            var visualElementViewModel = new VisualElementViewModel(visualElement, visualElementBase, AggregateService, this);

            visualElementViewModel.BooleanValueChanged += () =>
            {
                ProcessVisualElementBindForBooleanValue(visualElementViewModel);
            };

            visualElementViewModel.ValuePairChanged += () =>
            {
                ProcessVisualElementBindForValuePair(visualElementViewModel);
            };

            visualElementViewModel.SelectedValuePairChanged += () =>
            {
                ProcessVisualElementBindForSelectedValuePair(visualElementViewModel);
            };

            // This handler is attached to the SelectedValuePairs collection, not to an event of
            // the view model. It therefore runs once for each add, remove or clear of a selection.
            visualElementViewModel.SelectedValuePairs.CollectionChanged += (sender, args) =>
            {
                ProcessVisualElementBindForSelectedValuePairs(visualElementViewModel);
            };

            visualElementViewModel.StringValueChanged += () =>
            {
                ProcessVisualElementBindForStringValue(visualElementViewModel);
            };

            visualElementViewModel.CheckBoxValueChanged += () =>
            {
                ProcessVisualElementBindForCheckBoxValue(visualElementViewModel);
            };

            return visualElementViewModel;
        }
		

		//Note: Below just sets the each VisualElementBind that matches to the Checked or Unchecked value.
		public void ProcessVisualElementBindForBooleanValue(VisualElementViewModel visualElementViewModel)
        {
			// Only check boxes and pass/fail check boxes react here. Every bound target of a
			// visible or hidden bind is first hidden, so values that no longer match lose their
			// effect.
			if (visualElementViewModel.IsCheckBox || visualElementViewModel.IsPassFailCheckBox)
			{
				//Note: Below sets all things to be visible and not visible according to the initial values.
				SetVisible(VisualElements.Join(visualElementViewModel.VisualElementBinds, ve => ve.XmlId, veb => veb.VisualElementXmlId,
					(ve, veb) => new { ve, veb }).Where(a => a.veb.IsVisibleActionType || a.veb.IsHiddenActionType).Select(a => a.ve), false);

				// The value is compared as text: true becomes "TRUE", which matches a bind whose
				// Match is "true" in any case. Hidden binds are applied after visible ones, so an
				// element matched by both ends hidden.
				SetVisible(VisualElements.Join(visualElementViewModel.VisualElementBinds, ve => ve.XmlId, veb => veb.VisualElementXmlId,
					(ve, veb) => new { ve, veb }).Where(a => a.veb.Match.ToUpper() == visualElementViewModel.BooleanValue.ToString().ToUpper()).Where(a => a.veb.IsVisibleActionType).Select(a => a.ve), true);

				SetVisible(VisualElements.Join(visualElementViewModel.VisualElementBinds, ve => ve.XmlId, veb => veb.VisualElementXmlId,
					(ve, veb) => new { ve, veb }).Where(a => a.veb.Match.ToUpper() == visualElementViewModel.BooleanValue.ToString().ToUpper()).Where(a => a.veb.IsHiddenActionType).Select(a => a.ve), false);

				// Each Join yields one pair per matching bind, so an element with two check binds
				// is set twice; setting the same value again gives the same result.
				foreach (VisualElementViewModel visualElement in VisualElements.Join(visualElementViewModel.VisualElementBinds, ve => ve.XmlId, veb => veb.VisualElementXmlId,
					(ve, veb) => new { ve, veb }).Where(a => a.veb.Match.ToUpper() == visualElementViewModel.BooleanValue.ToString().ToUpper()).Where(a => a.veb.IsCheckActionType).Select(a => a.ve))
				{
					visualElement.SetBooleanValue(true);
				}

				foreach (VisualElementViewModel visualElement in VisualElements.Join(visualElementViewModel.VisualElementBinds, ve => ve.XmlId, veb => veb.VisualElementXmlId,
					(ve, veb) => new { ve, veb }).Where(a => a.veb.Match.ToUpper() == visualElementViewModel.BooleanValue.ToString().ToUpper()).Where(a => a.veb.IsUncheckActionType).Select(a => a.ve))
				{
					visualElement.SetBooleanValue(false);
				}
			}
		}

		/// <summary>
		/// Mirrors the boolean handler for pass/fail/not applicable check boxes, using the text of
		/// CheckBoxValue for the match and SetCheckBoxValue for check and uncheck binds.
		/// </summary>
		public void ProcessVisualElementBindForCheckBoxValue(VisualElementViewModel visualElementViewModel)
        {
			if (visualElementViewModel.IsPassFailNotApplicableCheckBox)
			{
				//Note: Below sets all things to be visible and not visible according to the initial values.
				SetVisible(VisualElements.Join(visualElementViewModel.VisualElementBinds, ve => ve.XmlId, veb => veb.VisualElementXmlId,
					(ve, veb) => new { ve, veb }).Where(a => a.veb.IsVisibleActionType || a.veb.IsHiddenActionType).Select(a => a.ve), false);

				SetVisible(VisualElements.Join(visualElementViewModel.VisualElementBinds, ve => ve.XmlId, veb => veb.VisualElementXmlId,
					(ve, veb) => new { ve, veb }).Where(a => a.veb.Match.ToUpper() == visualElementViewModel.CheckBoxValue.ToString().ToUpper()).Where(a => a.veb.IsVisibleActionType).Select(a => a.ve), true);

				SetVisible(VisualElements.Join(visualElementViewModel.VisualElementBinds, ve => ve.XmlId, veb => veb.VisualElementXmlId,
					(ve, veb) => new { ve, veb }).Where(a => a.veb.Match.ToUpper() == visualElementViewModel.CheckBoxValue.ToString().ToUpper()).Where(a => a.veb.IsHiddenActionType).Select(a => a.ve), false);

				foreach (VisualElementViewModel visualElement in VisualElements.Join(visualElementViewModel.VisualElementBinds, ve => ve.XmlId, veb => veb.VisualElementXmlId,
					(ve, veb) => new { ve, veb }).Where(a => a.veb.Match.ToUpper() == visualElementViewModel.CheckBoxValue.ToString().ToUpper()).Where(a => a.veb.IsCheckActionType).Select(a => a.ve))
				{
					visualElement.SetCheckBoxValue(CheckBoxValue.True);
				}

				foreach (VisualElementViewModel visualElement in VisualElements.Join(visualElementViewModel.VisualElementBinds, ve => ve.XmlId, veb => veb.VisualElementXmlId,
					(ve, veb) => new { ve, veb }).Where(a => a.veb.Match.ToUpper() == visualElementViewModel.CheckBoxValue.ToString().ToUpper()).Where(a => a.veb.IsUncheckActionType).Select(a => a.ve))
				{
					visualElement.SetCheckBoxValue(CheckBoxValue.False);
				}
			}
		}
        /// <summary>
        /// Besides Visible, date-time elements get DateValueSet or TimeValueSet set to the same
        /// flag, for the picker types they are. Showing one marks its value as set, and hiding it
        /// clears that mark.
        /// </summary>
        private static void SetVisible(IEnumerable<VisualElementViewModel> visualElements, bool visible)
        {
            foreach (VisualElementViewModel visualElement in visualElements)
            {
				visualElement.Visible = visible;

				if (visualElement.IsDateTime)
				{
					if (visualElement.IsDatePickerType)
					{
						visualElement.DateValueSet = visible;
					}

					if (visualElement.IsTimePickerType)
					{
						visualElement.TimeValueSet = visible;
					}
				}
            }
        }

        /// <summary>
        /// Unlike the other handlers, this one hides every bound element whatever its action type.
        /// It then only shows visible-type matches, with no hidden, check or uncheck step.
        /// </summary>
        public void ProcessVisualElementBindForValuePair(VisualElementViewModel visualElementViewModel)
        {
            try
            {
                // Process visibility of visual element binds here:
                if (visualElementViewModel.IsListBox || visualElementViewModel.IsFlowListBox || visualElementViewModel.IsPicker || visualElementViewModel.IsColorToggle || visualElementViewModel.IsAutoComplete)
                {
                    SetVisible(VisualElements.Join(visualElementViewModel.VisualElementBinds, ve => ve.XmlId, veb => veb.VisualElementXmlId,
                        (ve, veb) => ve), false);

                    // GetValuePairValue is called again for each bind that Where tests, and it is
                    // already upper case, so only Match needs ToUpper.
                    SetVisible(VisualElements.Join(visualElementViewModel.VisualElementBinds, ve => ve.XmlId, veb => veb.VisualElementXmlId,
                        (ve, veb) => new { ve, veb }).Where(a => a.veb.Match.ToUpper() == GetValuePairValue(visualElementViewModel)).Where(a => a.veb.IsVisibleActionType).Select(a => a.ve), true);
                }
            }
            catch (Exception e)
            {
                // Any exception from the joins or the visibility updates is tagged with the method
                // name and not rethrown. The element's value change itself stands, and visibility
                // may be left half applied.
                e.Tag("ProcessVisualElementBindForValuePair");
            }
        }

        public void ProcessVisualElementBindForSelectedValuePair(VisualElementViewModel visualElementViewModel)
        {
			// Handles the single selected pair of list-like elements, following the same order as
			// the boolean handler: reset visible and hidden targets, show, hide, then set the
			// boolean value of check and uncheck targets.
			if (visualElementViewModel.IsListBox || visualElementViewModel.IsFlowListBox || visualElementViewModel.IsPicker || visualElementViewModel.IsAutoComplete)
			{
				//Note: Below sets all things to be visible and not visible according to the initial values.
				SetVisible(VisualElements.Join(visualElementViewModel.VisualElementBinds, ve => ve.XmlId, veb => veb.VisualElementXmlId,
					(ve, veb) => new { ve, veb }).Where(a => a.veb.IsVisibleActionType || a.veb.IsHiddenActionType).Select(a => a.ve), false);
				
				SetVisible(VisualElements.Join(visualElementViewModel.VisualElementBinds, ve => ve.XmlId, veb => veb.VisualElementXmlId,
					(ve, veb) => new { ve, veb }).Where(a => a.veb.Match.ToUpper() == GetSelectedValuePairValue(visualElementViewModel)).Where(a => a.veb.IsVisibleActionType).Select(a => a.ve), true);

				SetVisible(VisualElements.Join(visualElementViewModel.VisualElementBinds, ve => ve.XmlId, veb => veb.VisualElementXmlId,
					(ve, veb) => new { ve, veb }).Where(a => a.veb.Match.ToUpper() == GetSelectedValuePairValue(visualElementViewModel)).Where(a => a.veb.IsHiddenActionType).Select(a => a.ve), false);

				//Note: Below will go through each VisualElement and choose the ones that should be set to true or false for their boolean value
				foreach (VisualElementViewModel visualElement in VisualElements.Join(visualElementViewModel.VisualElementBinds, ve => ve.XmlId, veb => veb.VisualElementXmlId,
					(ve, veb) => new { ve, veb }).Where(a => a.veb.Match.ToUpper() == GetSelectedValuePairValue(visualElementViewModel)).Where(a => a.veb.IsCheckActionType).Select(a => a.ve))
				{
					visualElement.SetBooleanValue(true);
				}

				foreach (VisualElementViewModel visualElement in VisualElements.Join(visualElementViewModel.VisualElementBinds, ve => ve.XmlId, veb => veb.VisualElementXmlId,
					(ve, veb) => new { ve, veb }).Where(a => a.veb.Match.ToUpper() == GetSelectedValuePairValue(visualElementViewModel)).Where(a => a.veb.IsUncheckActionType).Select(a => a.ve))
				{
					visualElement.SetBooleanValue(false);
				}
			}
		}

        /// <summary>
        /// Uses only the first selected pair, so later selections have no effect. It sets Visible
        /// directly, which skips the date and time flags that SetVisible keeps in step.
        /// </summary>
        public void ProcessVisualElementBindForSelectedValuePairsOld(VisualElementViewModel visualElementViewModel)
        {
			foreach (VisualElementViewModel visualElement in VisualElements.Join(visualElementViewModel.VisualElementBinds, ve => ve.XmlId, veb => veb.VisualElementXmlId,
				(ve, veb) => ve))
			{
				visualElement.Visible = false;
			}

			foreach (VisualElementViewModel visualElement in VisualElements.Join(visualElementViewModel.VisualElementBinds, ve => ve.XmlId, veb => veb.VisualElementXmlId,
				(ve, veb) => new { ve, veb })
				.Where(a => a.veb.Match.ToUpper() == GetSelectedValuePairsValue(visualElementViewModel))
				.Where(a => a.veb.IsVisibleActionType)
				.Select(a => a.ve))
			{
				visualElement.Visible = true;
			}
		}


		/// <summary>
		/// Handles multiple selections: a bound element is shown when any selected value matches
		/// one of its visible binds.
		/// </summary>
		public void ProcessVisualElementBindForSelectedValuePairs(VisualElementViewModel visualElementViewModel)
        {
			if (visualElementViewModel.IsListBox || visualElementViewModel.IsFlowListBox || visualElementViewModel.IsPicker || visualElementViewModel.IsAutoComplete)
            {
				//Note: Below sets all things to be visible and not visible according to the initial values.
				SetVisible(
					VisualElements.Join(visualElementViewModel.VisualElementBinds, ve => ve.XmlId, veb => veb.VisualElementXmlId,
						(ve, veb) => ve), false);

                // Every element that any selection makes visible is shown first. Only then does
                // the next loop hide anything, so hidden wins. Example: with A and B selected, an
                // element visible on A and hidden on B ends hidden.
                foreach (ValuePairViewModel selectedValuePair in visualElementViewModel.SelectedValuePairs)
                {
					//Note: Below reveals the things that should appear as a result of this action being performed
                    SetVisible(VisualElements.Join(visualElementViewModel.VisualElementBinds, ve => ve.XmlId, veb => veb.VisualElementXmlId,
                            (ve, veb) => new { ve, veb }).Where(a => a.veb.Match.ToUpper() == selectedValuePair.Value.ToUpper())
							.Where(a => a.veb.IsVisibleActionType).Select(a => a.ve), true); //This is for the VisibleActionType visibility behaviour
                }

                foreach (ValuePairViewModel selectedValuePair in visualElementViewModel.SelectedValuePairs)
                {
                    SetVisible(VisualElements.Join(visualElementViewModel.VisualElementBinds, ve => ve.XmlId, veb => veb.VisualElementXmlId,
                            (ve, veb) => new { ve, veb }).Where(a => a.veb.Match.ToUpper() == selectedValuePair.Value.ToUpper())
                        .Where(a => a.veb.IsHiddenActionType).Select(a => a.ve), false);
                }
            }
        }

        /// <summary>
        /// A null ValuePair yields the empty string instead of throwing, and the result is upper
        /// case to suit the upper-cased Match it is compared with.
        /// </summary>
        private static string GetValuePairValue(VisualElementViewModel visualElementViewModel)
        {
            return visualElementViewModel.ValuePair?.Value.ToUpper() ?? string.Empty;
        }

        private static string GetSelectedValuePairValue(VisualElementViewModel visualElementViewModel)
        {
            return visualElementViewModel.SelectedValuePair?.Value.ToUpper() ?? string.Empty;
        }

        /// <summary>
        /// Takes the first selected pair only, in collection order, and also guards against a null
        /// Value.
        /// </summary>
        private static string GetSelectedValuePairsValue(VisualElementViewModel visualElementViewModel)
        {
            return visualElementViewModel.SelectedValuePairs.FirstOrDefault()?.Value?.ToUpper() ?? string.Empty;
        }

        public void ProcessVisualElementBindForStringValue(VisualElementViewModel visualElementViewModel)
        {
            // Only text boxes react. The whole string must equal Match, ignoring case, so a
            // partial entry matches nothing and leaves its bound targets hidden.
            if (visualElementViewModel.IsTextBox)
            {
                // Process visibility of visual element bind here:
                SetVisible(VisualElements.Join(visualElementViewModel.VisualElementBinds, ve => ve.XmlId, veb => veb.VisualElementXmlId,
                    (ve, veb) => new { ve, veb }).Where(a => a.veb.IsVisibleActionType || a.veb.IsHiddenActionType)
                    .Select(a => a.ve), false);

                SetVisible(VisualElements.Join(visualElementViewModel.VisualElementBinds, ve => ve.XmlId, veb => veb.VisualElementXmlId,
                    (ve, veb) => new { ve, veb }).Where(a => a.veb.Match.ToUpper() == visualElementViewModel.StringValue.ToUpper()).Where(a => a.veb.IsVisibleActionType)
                    .Select(a => a.ve), true);

                SetVisible(VisualElements.Join(visualElementViewModel.VisualElementBinds, ve => ve.XmlId, veb => veb.VisualElementXmlId,
                    (ve, veb) => new { ve, veb }).Where(a => a.veb.Match.ToUpper() == visualElementViewModel.StringValue.ToUpper()).Where(a => a.veb.IsHiddenActionType)
                    .Select(a => a.ve), false);

                foreach (VisualElementViewModel visualElement in VisualElements.Join(visualElementViewModel.VisualElementBinds, ve => ve.XmlId, veb => veb.VisualElementXmlId,
                    (ve, veb) => new { ve, veb }).Where(a => a.veb.Match.ToUpper() == visualElementViewModel.StringValue.ToUpper()).Where(a => a.veb.IsCheckActionType)
                    .Select(a => a.ve))
                {
                    visualElement.SetBooleanValue(true);
                }

                foreach (VisualElementViewModel visualElement in VisualElements.Join(visualElementViewModel.VisualElementBinds, ve => ve.XmlId, veb => veb.VisualElementXmlId,
                    (ve, veb) => new { ve, veb }).Where(a => a.veb.Match.ToUpper() == visualElementViewModel.StringValue.ToUpper()).Where(a => a.veb.IsUncheckActionType)
                    .Select(a => a.ve))
                {
                    visualElement.SetBooleanValue(false);
                }
            }
        }

        /// <summary>
        /// Change notice is raised only when a different reference is assigned; reading
        /// VisualElements may assign the first element by Sequence.
        /// </summary>
        public VisualElementViewModel CurrentVisualElement
        {
            get { return _currentVisualElement; }
            set
            {
                if (_currentVisualElement != value)
                {
                    _currentVisualElement = value;
                    RaisePropertyChanged(nameof(CurrentVisualElement));
                }
            }
        }

        /// <summary>
        /// Fills once from TaskTypeStep.Navigation and then keeps the same instances. Reset leaves
        /// this collection in place, while the visual elements are rebuilt.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<TaskTypeStepNavigationChoiceViewModel> Navigation
        {
            get
            {
                if (_navigation == null)
                {
                    _navigation = new System.Collections.ObjectModel.ObservableCollection<TaskTypeStepNavigationChoiceViewModel>();
                }

                PopulateNavigation();

                return _navigation;
            }

            set
            {
                if (_navigation != value)
                {
                    _navigation = value;
                    // The hook runs after the field holds the new collection and before change
                    // notice, so overrides see the new value and listeners are told only once it
                    // is done.
                    ResetAfterNavigationSet(value);
                    RaisePropertyChanged(nameof(Navigation));
                }
            }
        }

        /// <summary>
        /// Empty here; derived types can override it to react to a newly assigned navigation
        /// collection.
        /// </summary>
        protected virtual void ResetAfterNavigationSet(System.Collections.ObjectModel.ObservableCollection<TaskTypeStepNavigationChoiceViewModel> value)
        {
            
        }


		/// <summary>
		/// Held by the view model itself and not read from TaskTypeStep, so it stays 0 until set.
		/// </summary>
		public int Sequence { get; set; }
        public TaskTypeStep TaskTypeStep { get; set; }

        private void PopulateNavigation()
        {
            if (_navigation.Count == 0 && TaskTypeStep.Navigation != null && TaskTypeStep.Navigation.Count > 0)
            {
                foreach (TaskTypeStepNavigationChoice taskTypeStepNavigationChoice in TaskTypeStep.Navigation)
                {
                    _navigation.Add(CreateTaskTypeStepNavigationChoiceViewModel(taskTypeStepNavigationChoice));
                }
            }
        }

        /// <summary>
        /// Creation is handed to the choice model, passing this step and the service aggregate.
        /// </summary>
        protected virtual TaskTypeStepNavigationChoiceViewModel CreateTaskTypeStepNavigationChoiceViewModel(TaskTypeStepNavigationChoice taskTypeStepNavigationChoice)
        {
            return taskTypeStepNavigationChoice.CreateViewModel(this, AggregateService);
        }

        public bool AddToResponses => TaskTypeStep.AddToResponses;

        /// <summary>
        /// Dropping the cache makes the next read of VisualElements build new view models, with new
        /// event wiring, from TaskTypeStep. The old CurrentVisualElement is then not in the list,
        /// so it moves to the element with the lowest Sequence.
        /// </summary>
        public void Reset()
        {
            _visualElements = null;
        }
        public IEnumerable<VisualElementEditViewModel> VisualElementsForEdit
        {
            // Every element must be a VisualElementEditViewModel, or enumerating this throws
            // InvalidCastException. Each enumeration also reads VisualElements.
            get { return VisualElements.Cast<VisualElementEditViewModel>(); }
        }
        /// <summary>
        /// The Cloneable filter runs before the cast, so only the cloneable elements need to be
        /// VisualElementEditViewModel instances.
        /// </summary>
        public IEnumerable<VisualElementEditViewModel> VisualElementsForClone
        {
            get { return VisualElements.Where(ve => ve.Cloneable).Cast<VisualElementEditViewModel>(); }
        }


        public virtual void Update()
        {

        }
        public virtual bool VisualElementGroup {
            get {
                return TaskTypeStep.VisualElementGroup;
            }
            set { throw new NotImplementedException(); }
        }

        /// <summary>
        /// The step itself is not consulted: on and off labels always come from TermValue defaults
        /// unless a derived type overrides them.
        /// </summary>
        public virtual string TextOn
        {
            get
            {
                return TermValue.DefaultTextOn;
            }
        }
        public virtual string TextOff
            {
            get
            {
                return TermValue.DefaultTextOff;
            }
        }

        public virtual bool Cloneable {
            get {
                return TaskTypeStep.Cloneable;
            }
            set { throw new NotImplementedException(); }
        }

        public virtual bool Removable {
            get {
                return TaskTypeStep.Removable;
            }
            set { throw new NotImplementedException(); }
        }
        public virtual bool ShowInReports {
            get {
                return TaskTypeStep.ShowInReports;
            }
            set { throw new NotImplementedException(); }
        }
    }
}
