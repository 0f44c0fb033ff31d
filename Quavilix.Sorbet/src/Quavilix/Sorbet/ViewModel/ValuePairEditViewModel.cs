/*
 * Editable view of a single key/value pair on a visual element's edit screen. Key and value
 * changes are written straight into the underlying ValuePair and saved through
 * ModelService.Update. The remove and clone commands delegate to the owning
 * VisualElementEditViewModel, which holds the list of pairs. The IncludeInValidationRule flag ties
 * each pair back to its parent: changing it rebuilds the parent's validation rule from every pair
 * whose flag is set.
 */
using Mango.Domain.Xml;
using Quavilix.Sorbet.Service;
using Quavilix.Sorbet.Service.Interfaces;
using static Quavilix.Sorbet.ViewModel.Images;
using Quavilix.Sorbet.ViewModel.Interfaces.Commanders;
using System.Linq;
using System.Windows.Input;

namespace Quavilix.Sorbet.ViewModel
{
	public class ValuePairEditViewModel : ValuePairViewModel, IRemoveCommander, ICloneCommander
	{
		public VisualElementEditViewModel VisualElementEditViewModel { get; }

		public ValuePairEditViewModel(ValuePair valuePair, VisualElementEditViewModel visualElementEditViewModel,
			IAggregateService aggregateService) : base(valuePair, visualElementEditViewModel, aggregateService)
		{
			VisualElementEditViewModel = visualElementEditViewModel;
		}

		#region IRemove
		public ICommand PerformRemove => CreateCommand(ExecuteRemove, () => CanExecuteRemove);

		/// <summary>
		/// Removal is offered only while the parent holds more than one pair. With three pairs, any
		/// of them can be removed until one remains, and that last pair cannot be removed through
		/// this command.
		/// </summary>
		public bool CanExecuteRemove => VisualElementEditViewModel.ValuePairs.Count > 1;

		/// <summary>
		/// Shows a confirmation alert. Only the confirm callback removes the pair; the cancel
		/// callback does nothing.
		/// </summary>
		public void ExecuteRemove() =>
			SendAlertMessage(TermValue.RemoveAreYouSureTitle, TermValue.RemoveAreYouSureMessage,
				() => ExecuteRemoveWithoutPrompt(),
				() => { });

		public void ExecuteRemoveWithoutPrompt(bool performUpdate = true)
		{
			VisualElementEditViewModel.RemoveValuePair(this);
		}

		public string RemoveCommandText => TermValue.RemoveCommandText;

		public string RemoveCommandImage => CommandImage.Remove;
		#endregion

		#region Key
		public override string Key
		{
			get { return ValuePair.Key; }
			set
			{
				// The equality check skips the write, the notification and the database update
				// when the binding sets the same text again.
				if (ValuePair.Key != value)
				{
					ValuePair.Key = value;
					RaisePropertyChanged(nameof(Key));
					ModelService.Update(ValuePair);
				}
			}
		}
		#endregion Key

		#region Value
		public override string Value
		{
			get { return ValuePair.Value; }
			set
			{
				if (ValuePair.Value != value)
				{
					ValuePair.Value = value;
					RaisePropertyChanged(nameof(Value));
					ModelService.Update(ValuePair);
				}
			}
		}
		#endregion Value

		#region ICloneCommander
		public ICommand PerformClone => CreateCommand(ExecuteClone, () => CanExecuteClone);

		public bool CanExecuteClone => true;

		public void ExecuteClone()
		{
			// Adds a new pair to the parent with this pair's current key and value, so the copy is
			// equal to this pair under Equals.
			VisualElementEditViewModel.AddValuePair(this.Key, this.Value);
		}

		public string CloneCommandText => TermValue.CloneCommandText;

		public string CloneCommandImage => CommandImage.Clone;
		#endregion

		public override string TextOn
		{
			// Overrides the base default toggle labels with empty text.
			get { return string.Empty; }
		}

		public override string TextOff
		{
			get { return string.Empty; }
		}

		#region IncludeInValidationRule

		private bool _includeInValidationRule;

		public bool IncludeInValidationRule
		{
			get { return _includeInValidationRule; }
			set
			{
				if (_includeInValidationRule != value)
				{
					// The flag is stored before the rule is regenerated, so the filter over
					// ValuePairsForEdit already counts this pair's new state.
					SetIncludeInValidationRule(value);
					///If we are to change this then we change the rule of the VEVM as well
					VisualElementEditViewModel.ValidationRule =
						VisualElementEditViewModel.GenerateValidationRule(
							VisualElementEditViewModel.ValuePairsForEdit
								.Where(vm => vm.IncludeInValidationRule).ToList());
				}
			}
		}

		/// <summary>
		/// Sets and announces the flag without regenerating the parent's validation rule, unlike
		/// the property setter.
		/// </summary>
		public void SetIncludeInValidationRule(bool value)
		{
			_includeInValidationRule = value;
			this.RaisePropertyChanged(() => this.IncludeInValidationRule);
		}

		#endregion IncludeInValidationRule
	}
}
