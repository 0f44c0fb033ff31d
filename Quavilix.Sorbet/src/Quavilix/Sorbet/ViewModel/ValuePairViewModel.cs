/*
 * Read-only view of a key/value pair that handles selection for its parent VisualElementViewModel.
 * A tap runs ExecuteItemTapped, which first clears conflicting selections among the parent's
 * ValuePairs and then flips this pair's IsSelected. The IsSelected setter in turn updates the
 * parent's chosen ValuePair or its SelectedValuePairs list, and then asks the parent to refresh
 * its validity. ProcessSelection and IsSelectedImage vary their output by ClientDevice.OS. The Key
 * and Value setters are empty here, so only a subclass can change the model through them.
 */
using Mango.Domain.Xml;
using Quavilix.Sorbet.Model;
using Quavilix.Sorbet.Service;
using Quavilix.Sorbet.Service.Interfaces;
using static Quavilix.Sorbet.ViewModel.Images;
using Quavilix.Sorbet.ViewModel.Interfaces.Commanders;
using Quavilix.Sorbet.ViewModel.Interfaces.Handlers;
using System;
using System.Windows.Input;

namespace Quavilix.Sorbet.ViewModel
{
	public class ValuePairViewModel : ExtendedViewModelBase, ISelectable, IEquatable<ValuePairViewModel>, IItemTappedCommander
	{
		public ValuePair ValuePair { get; }
		public VisualElementViewModel VisualElementViewModel { get; }

		public ValuePairViewModel(ValuePair valuePair, VisualElementViewModel visualElementViewModel,
			IAggregateService aggregateService) : base(aggregateService)
		{
			ValuePair = valuePair;
			VisualElementViewModel = visualElementViewModel;
		}

		#region Key

		public virtual string Key
		{
			get { return ValuePair.Key; }
			set { }
		}

		#endregion Key

		#region Value

		public virtual string Value
		{
			get { return ValuePair.Value; }
			set { }
		}

		#endregion Value

		/// <summary>
		/// Returns the Value text, not the key.
		/// </summary>
		public override string ToString()
		{
			return Value;
		}

		public void ProcessSelection()
		{
			// A selection change announces a new BackgroundColour only on the listed platforms; on
			// any other OS this call does nothing.
			switch (ClientDevice.OS)
			{
				case OS.Android:
				case OS.iOS:
				case OS.Windows8:
				case OS.WindowsPhone:
					RaisePropertyChanged(() => BackgroundColour);
					break;
			}
		}

		#region IsSelected

		private bool _isSelected;

		public bool IsSelected
		{
			get { return _isSelected; }
			set
			{
				if (value != _isSelected)
				{
					_isSelected = value;
					RaisePropertyChanged(nameof(IsSelected));
					// The parent bookkeeping runs only when the value actually changes. It runs
					// after the IsSelected notification and before the image notification.
					SetParentValuePair(value);
					this.RaisePropertyChanged(() => IsSelectedImage);
				}
			}
		}

		private void SetParentValuePair(bool value)
		{
			// Picker and auto-complete elements record this pair as their single chosen ValuePair
			// when it is selected. Deselecting leaves that reference as it was.
			if (value && VisualElementViewModel != null)
			{
				if (VisualElementViewModel.IsPicker)
				{
					VisualElementViewModel.ValuePair = this;
				}
				else if (VisualElementViewModel.IsAutoComplete)
				{
					VisualElementViewModel.ValuePair = this;
				}
			}

			if (VisualElementViewModel != null && VisualElementViewModel.IsListBox)
			{
				// A multi-select list box drops this pair and re-adds it only if it is selected,
				// so selecting it again does not add it twice. A single-select list box is emptied
				// first, so selecting leaves exactly this pair in the list and deselecting leaves
				// the list empty.
				if (VisualElementViewModel.MultiSelect)
				{
					VisualElementViewModel.SelectedValuePairs.Remove(this);
				}
				else
				{
					VisualElementViewModel.SelectedValuePairs.Clear();
				}

				if (value)
				{
					VisualElementViewModel.SelectedValuePairs.Add(this);
				}
			}

			VisualElementViewModel?.RaiseIsValidWithoutWarningPropertyChanged();
		}

		#endregion IsSelected

		public string BackgroundColour
		{
			get { return IsSelected ? TermValue.SelectedBackgroundColour : TermValue.UnselectedBackgroundColour; }
		}

		public bool Equals(ValuePairViewModel other)
		{
			// Two pairs are equal when both the key and the value text match; the parent element
			// is not compared.
			return Key == other.Key && Value == other.Value;
		}

		public ICommand PerformItemTapped => CreateCommand<object>(ExecuteItemTapped,
			(object item) => CanExecuteItemTapped);

		public bool CanExecuteItemTapped => true;

		public void ExecuteItemTapped(object item)
		{
			if (GetCanProcessSelection(item))
			{
				if (VisualElementViewModel != null)
				{
					// In single-select mode every pair of the parent, this one included, is
					// deselected before the flip below. So a tap always ends with this pair
					// selected, and tapping an already selected pair does not clear it.
					if (!VisualElementViewModel.MultiSelect)
					{
						///Unselect everything that is covered by this rule
						foreach (ValuePairViewModel valuePairViewModel in VisualElementViewModel.ValuePairs)
						{
							valuePairViewModel.IsSelected = false;
							valuePairViewModel.ProcessSelection();
						}
					}
					else
					{
						///Unselect anything incompatible
						foreach (ValuePairViewModel valuePairViewModel in VisualElementViewModel
							.ValuePairs)
						{
							///Check if the key is not null and handle
							if (Key != null && valuePairViewModel.Key != null)
							{
								///If there is anything incompatible selected then unselect it
								if (valuePairViewModel.Key != Key &&
								    (valuePairViewModel.Key.IsMemberOf(Key) ||
								     Key.IsMemberOf(valuePairViewModel.Key)))
								{
									if (valuePairViewModel.IsSelected)
									{
										valuePairViewModel.IsSelected = false;
										valuePairViewModel.ProcessSelection();
									}
								}
							}
							else
								///Is it an empty element? i.e. is the Key null or empty string
								if (!string.IsNullOrEmpty(Key) &&
								    !string.IsNullOrEmpty(valuePairViewModel.Key) &&
								    Key != valuePairViewModel.Key)
								{
									valuePairViewModel.IsSelected = false;
									valuePairViewModel.ProcessSelection();
								}
						}
					}
				}

				// After the clearing loop this pair's own flag flips. In multi-select a pair that
				// was selected survives the loop, because its key equals its own, so the flip
				// turns it off.
				IsSelected = !IsSelected;

				ProcessSelection();
			}
		}

		private bool GetCanProcessSelection(object item)
		{
			return true;
		}

		/// <summary>
		/// The mask format is filled with "true" when selected and "notset" otherwise, never
		/// "false". Windows Phone uses the Mask48 variant of the mask.
		/// </summary>
		public string IsSelectedImage =>
			 ClientDevice.OS == OS.WindowsPhone ?
                                                  string.Format(CommandImage.Mask48, IsSelected ? IsSelected.ToString().ToLower() : "notset")
                                                  : string.Format(CommandImage.Mask, IsSelected ? IsSelected.ToString().ToLower() : "notset");

		/// <summary>
		/// KeyFocused and ValueFocused raise a change only when the value differs from the stored
		/// one.
		/// </summary>
		public bool KeyFocused
		{
			get
			{
				return _keyFocused;
			}

			set
			{
				if (_keyFocused != value)
				{
					_keyFocused = value;
					RaisePropertyChanged(nameof(KeyFocused));
				}
			}
		}

		private bool _keyFocused;

		public bool ValueFocused
		{
			get
			{
				return _valueFocused;
			}

			set
			{
				if (_valueFocused != value)
				{
					_valueFocused = value;
					RaisePropertyChanged(nameof(ValueFocused));
				}
			}
		}

		private bool _valueFocused;

		/// <summary>
		/// Plain auto-property with no change notification.
		/// </summary>
		public int TabIndex { get; set; }

		public virtual string TextOn
		{
			// Default toggle labels; the edit subclass overrides both with empty text.
			get { return TermValue.DefaultTextOn; }
		}

		public virtual string TextOff
		{
			get { return TermValue.DefaultTextOff; }
		}
	}
}
