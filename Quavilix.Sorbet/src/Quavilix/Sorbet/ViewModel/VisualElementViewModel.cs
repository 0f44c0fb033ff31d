/*
 * Turns one form element from the XML domain model (text box, list, check box, date/time, capture,
 * signature, label or map) into bindable values, commands and validation for the view. Edits reach
 * the setters for StringValue, ValuePair, SelectedValuePair, TextValue and ValuesSource. Each of
 * these calls PopulateChainPrefix, which finds the element whose ChainXmlId equals this one's
 * ChainForwardXmlId, first in this step and then in every step of the task type. It applies this
 * element's or the destination's ChainOperation, then recurses into the destination so a change
 * runs down the whole chain. Validation shares one set of checks: IsValid shows a warning for the
 * first failure, and IsValidWithoutWarning only reports the result. Scanned and NFC input is
 * written only between ExecuteFocused and ExecuteUnfocused, which store and clear the FunctionScan
 * naming the target property.
 */
using System;
using System.Reflection;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using System.Text.RegularExpressions;
using System.Collections.Specialized;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;

using Mango.Domain.Xml;
using Quavilix.Sorbet.Model;
using Quavilix.Sorbet.Service;
using Quavilix.Sorbet.Service.Interfaces;
using Quavilix.Sorbet.Providers;
using Quavilix.Sorbet.ViewModel.Interfaces.Commanders;
using Quavilix.Sorbet.ViewModel.Interfaces.Handlers;
using Quavilix.Sorbet.ViewModel.Interfaces;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NCalc;
using SQLite.Net;
using MangoModel = Quavilix.Sorbet.MangoModel;

namespace Quavilix.Sorbet.ViewModel
{
    /// <summary>
    /// One instance wraps one domain element and serves the many command and handler interfaces
    /// below. Command properties build a new ICommand on every read through CreateCommand, and the
    /// matching CanExecute properties feed them. Most value setters compare old and new values
    /// first, so assigning an unchanged value raises nothing and does not rerun the chain.
    /// </summary>
    public class VisualElementViewModel :
        ExtendedViewModelBase,

        IImageCaptureCommander,
        ISignatureCapturer,
        IClearSignatureCommander,
        IValidator,
        IToggleStateCommander,
        IFunctionScanCommander,
        IFocusedCommander,
        IUnfocusedCommander,
        IClearedCommander,
        INfcResultHandler,
        IImageUploadCommander,
        IItemTappedCommander,
        IXmlIdProvider,
        IVideoCaptureCommander,
        IVideoUploadCommander,
        IValuePairSelectedCommander
    {
		/// <summary>
		/// Backing list for ValuePairs. It is built lazily from the domain element's values.
		/// Assigning null (as the filter setters do) makes the next read build a fresh, refiltered
		/// list.
		/// </summary>
		private ObservableCollection<ValuePairViewModel> _valuePairs;
        private ValuePairViewModel _filterValuePair;
		private string _filterStringValue;
		private bool? _booleanValue;
		private DateTime _dateValue;
		private TimeSpan _timeValue;
        /// <summary>
        /// Starts at 0, and its setter has no equality check, so assigning the same index reselects
        /// that pair and reruns the chain.
        /// </summary>
        private int _valuePairIndex;
        private ValuePairViewModel _valuePair;
		/// <summary>
		/// Created on first read of SelectedValuePairs, which also attaches the CollectionChanged
		/// handler that reruns the chain on every add, remove or clear.
		/// </summary>
		private ObservableCollection<ValuePairViewModel> _selectedValuePairs;
		private ObservableCollection<VisualElementBindViewModel> _visualElementBinds;
		/// <summary>
		/// Strokes of the signature, each an array of points. GetXmlSignature serializes these, so
		/// an empty list gives an empty Signature.
		/// </summary>
		private List<Point[]> _lines = new List<Point[]>();
		private List<Point> _points = new List<Point>();
		/// <summary>
		/// Starts true. ExecuteClearSignature sets it to false after resetting the strokes.
		/// </summary>
		private bool _isClear = true;
		/// <summary>
		/// Starts empty rather than null, so the length and regex checks on StringValue work before
		/// any input.
		/// </summary>
		private string _stringValue = string.Empty;
        private string _photoAsBase64String = string.Empty;
        private string _videoAsBase64String = string.Empty;
        private string _videoPath = string.Empty;
		private string _signatureName = string.Empty;
		/// <summary>
		/// The FunctionScan set by ExecuteFocused and cleared by ExecuteUnfocused. While it is
		/// null, ProcessFunctionScan and NFC checkpoint tags write nothing.
		/// </summary>
		private FunctionScan _currentFunctionScan;
        /// <summary>
        /// Cache for StringValueFunctionScan, so every caller receives the same FunctionScan
        /// instance.
        /// </summary>
        private FunctionScan _stringValueFunctionScan;
        private bool _hasFocus;
		private ValuePairViewModel _selectedValuePair;
        /// <summary>
        /// Cleared whenever StringValue changes.
        /// </summary>
        private bool _isDefaultValue = false;
		/// <summary>
		/// Set by CalculateValue when the NCalc expression reports errors, and reset when it
		/// evaluates. A true value makes IsValidWithoutWarning false.
		/// </summary>
		private bool _chainError = false;
		private string _backgroundColor;
		/// <summary>
		/// Stays ManualEntry until ProcessFunctionScan writes a barcode and switches it to Scanned.
		/// </summary>
		private ScanSource _scanSource = ScanSource.ManualEntry;
		private MangoModel.CheckBoxValue _checkBoxValue;
		
        public VisualElementViewModel(
            Mango.Domain.Xml.VisualElement visualElement,
            VisualElementBase visualElementBase,
            IAggregateService aggregateService,
            TaskTypeStepViewModel taskTypeStepViewModel = null)
            : base(aggregateService)
        {
            // TaskTypeStepViewModel may be null because it is optional. The chain lookup, GUID
            // comparisons, signature focus, list height and UWP list type all dereference it.
            VisualElement = visualElement;
            VisualElementBase = visualElementBase;
            TaskTypeStepViewModel = taskTypeStepViewModel;
            // Date and time default to the current moment. The element's own default replaces them
            // below, unless that default is DateTime.MinValue, which stands for no default.
            _dateValue = DateTime.Now.Date;
            _timeValue = DateTime.Now.TimeOfDay;

            var dateTimeVisualElement = VisualElement as DateTimeVisualElement;
            if (dateTimeVisualElement != null && dateTimeVisualElement.DefaultValue != DateTime.MinValue)
            {
                _dateValue = dateTimeVisualElement.DefaultValue.Date;
                _timeValue = dateTimeVisualElement.DefaultValue.TimeOfDay;
            }
            // Only dynamic map elements follow the device position. Other maps keep the
            // coordinates stored on the element.
            if (VisualElement is MapVisualElement && MapMode == Mango.Domain.Xml.MapMode.Dynamic)
            {
                GeoLocationProvider.Updated -= GeoLocationProviderOnUpdated;
                GeoLocationProvider.Updated += GeoLocationProviderOnUpdated;

                // A position of exactly 0,0 is treated as unset and seeded from the provider's
                // current fix. Any stored non-zero coordinate is kept until the next Updated
                // event.
                if (Latitude == 0 && Longitude == 0)
                {
                    Latitude = GeoLocationProvider.Latitude;
                    Longitude = GeoLocationProvider.Longitude;
                }
            }
        }

        /// <summary>
        /// Ignores senders that are not IExtendedGeoLocationProvider. Each accepted update goes
        /// through the Latitude and Longitude setters, which persist the element through
        /// ModelService when a value changes.
        /// </summary>
        private void GeoLocationProviderOnUpdated(object sender, EventArgs e)
        {
            var xSender = sender as IExtendedGeoLocationProvider;
            if (xSender != null)
            {
                Latitude = xSender.Latitude;
                Longitude = xSender.Longitude;
            }
        }

		/// <summary>
		/// Raised only by the public setters. SetBooleanValue and SetCheckBoxValue change the value
		/// without raising these events.
		/// </summary>
		public event Action BooleanValueChanged;
		public event Action ValuePairChanged;
		public event Action SelectedValuePairChanged;
		public event Action StringValueChanged;
		public event Action CheckBoxValueChanged;

		public TaskTypeStepViewModel TaskTypeStepViewModel { get; }
		public VisualElementBase VisualElementBase { get; set; }
		public Mango.Domain.Xml.VisualElement VisualElement { get; set; }

		public virtual string Title
		{
			get { return VisualElement.Title; }
			set { throw new NotImplementedException(); }
		}

		/// <summary>
		/// Identity of the element. GetComparisonValue matches it against a GUID in CompareTo, and
		/// GetDynamicHeight compares it with two fixed list ids.
		/// </summary>
		public Guid XmlId { get { return VisualElement.XmlId; } }

        public virtual bool AllowTap { get; set; } = true;

		/// <summary>
		/// Only text boxes can take scanned input. For every other element type this is false,
		/// which also disables PerformFunctionScan.
		/// </summary>
		public virtual bool AllowScannedInput
		{
			get 
			{
				var visualElement = VisualElement as TextBoxVisualElement;
				return visualElement != null && visualElement.AllowScannedInput;
			}
			set { throw new NotImplementedException(); }
		}

		public bool IsPicker
		{
			get 
			{
				var visualElement = VisualElement as ListVisualElement;
				return visualElement != null && visualElement.Style == ListStyle.ComboBox;
			}
		}

		/// <summary>
		/// Any list style except ComboBox, ColorToggle and AutoComplete counts as a list box, so
		/// FlowListBox elements are list boxes as well.
		/// </summary>
		public bool IsListBox
		{
			get 
			{
				var visualElement = VisualElement as ListVisualElement;
				return visualElement != null
					&& visualElement.Style != ListStyle.ComboBox
					&& visualElement.Style != ListStyle.ColorToggle
                    && visualElement.Style != ListStyle.AutoComplete;
			}
		}

		public bool IsFlowListBox
		{
			get 
			{
				var visualElement = VisualElement as ListVisualElement;
				return visualElement != null && visualElement.Style == ListStyle.FlowListBox;
			}
		}

		public bool IsTextBox
		{
			get { return VisualElement is TextBoxVisualElement; }
		}

		/// <summary>
		/// Pass/fail styles are excluded here. IsPassFailCheckBox and
		/// IsPassFailNotApplicableCheckBox handle those styles and their own validation.
		/// </summary>
		public bool IsCheckBox
		{
			get 
			{
				var visualElement = VisualElement as CheckBoxVisualElement;
				return visualElement != null
					&& (visualElement.Style != CheckBoxStyle.PassFail
					&& visualElement.Style != CheckBoxStyle.PassFailNotApplicable);
			}
		}

		public bool IsDateTime
		{
			get { return VisualElement is DateTimeVisualElement; }
		}

		public bool IsImageCapture
		{
			get { return VisualElement is ImageCaptureVisualElement; }
		}

        public bool IsVideoCapture
        {
            get { return VisualElement is VideoCaptureVisualElement; }
        }

		public bool IsSignature
		{
			get { return VisualElement is SignatureVisualElement; }
		}

		public bool IsColorToggle
		{
			get 
			{
				var visualElement = VisualElement as ListVisualElement;
				return visualElement != null && visualElement.Style == ListStyle.ColorToggle;
			}
		}

		/// <summary>
		/// After storing the value, the setter notifies the view, raises StringValueChanged and
		/// pushes the new text down the chain. It then refreshes IsValidWithoutWarning and clears
		/// IsDefaultValue. BooleanValue, DateValue, TimeValue and CheckBoxValue all route through
		/// here, so each of them also drives the chain.
		/// </summary>
		public string StringValue
		{
			get { return _stringValue; }
			set
			{
				if (value != _stringValue)
				{
					_stringValue = value;
					RaisePropertyChanged("StringValue");

					if (StringValueChanged != null)
					{
						StringValueChanged();
					}

                    PopulateChainPrefix(_stringValue);
                    RaisePropertyChanged(() => IsValidWithoutWarning);
                    IsDefaultValue = false;
				}
			}
		}

		/// <summary>
		/// Does nothing when ChainForwardXmlId is Guid.Empty or no destination is found. inputValue
		/// is the changed value; it is null when called from the recursion or the selection
		/// handler. Any exception, including a null TaskTypeStepViewModel, is handed to Tag and not
		/// rethrown, so a broken link stops the chain quietly.
		/// </summary>
		protected async void PopulateChainPrefix(string inputValue = null)
		{
			try
			{
				if (ChainForwardXmlId != Guid.Empty)
				{
					var visualElementViewModels = TaskTypeStepViewModel.VisualElements;
					// Destinations in the current step are searched first. Only when none matches
					// are all steps of the task type searched, in order, stopping at the first
					// match.
					var destination = visualElementViewModels.FirstOrDefault(vm => vm.ChainXmlId == ChainForwardXmlId);
					if (destination == null)
					{
                        foreach (var taskTypeStepViewModel in TaskTypeStepViewModel.TaskTypeViewModel.TaskTypeSteps)
						{
							visualElementViewModels = taskTypeStepViewModel.VisualElements;
							destination = visualElementViewModels.FirstOrDefault(vm => vm.ChainXmlId == ChainForwardXmlId);
							if (destination != null)
							{
								break;
							}
						}
					}

					if (destination != null)
					{
						// The first switch handles operations where this element computes the
						// destination's value itself. These cases return without recursing
						// further. Filter, ToColor and any operation not listed go on to the
						// destination's own operation below.
						switch (ChainOperation)
						{
							// Uses this element's ConvertValue, so the JSON map in this element's
							// ChainPrefix decides the destination's value. A null input ends the
							// call without touching the destination.
							case ChainOperation.Convert:
                                if (inputValue != null)
                                {
                                    PopulateValue(destination, () =>
                                    {
                                        return ConvertValue(inputValue);
                                    });
                                    return;
                                }
                                return;

							// Writes this element's pairs as a JSON key-to-value object into the
							// destination. The input must be non-null even though
							// GenerateChainPrefix does not read it.
							case ChainOperation.GenerateChainPrefix:
                                if (inputValue != null)
                                {
									PopulateValue(destination, GenerateChainPrefix);
									return;
                                }
                                return;

							// Runs even with null input, which lets the selection-change handler
							// refresh the total.
							case ChainOperation.GenerateBitwiseTotal:
								PopulateValue(destination, GenerateBitwiseTotal);
								return;

							case ChainOperation.GenerateValidationRule:
								PopulateValue(destination, () => GenerateValidationRule());
								return;

							// The destination is written after a one-second delay. The lambda
							// returns true only while this element's step is still the current
							// step of its task type; that result is passed back to
							// DelayedActionService.
							case ChainOperation.OutputElapsedTime:
								DelayedActionService.ProcessDelayedAction(TimeSpan.FromSeconds(1), () =>
								{
									PopulateValue(destination, GenerateElapsedTimeOutput);
									return TaskTypeStepViewModel.TaskTypeViewModel.CurrentTaskTypeStep == TaskTypeStepViewModel;
								});
								return;

							case ChainOperation.Filter:
							case ChainOperation.ToColor:
								break;
						}

						// The second switch lets the destination's own ChainOperation decide how
						// this element's value reaches it. Any operation not listed falls back to
						// the prefix, value and suffix concatenation.
						switch (destination.ChainOperation)
						{
							case ChainOperation.Split:
								PerformSplitChainOperation(destination);
								break;

							case ChainOperation.Output:
								PerformOutputChainOperation(inputValue, destination);
								break;
							
							case ChainOperation.Calculate:
								PerformCalculateChainOperation(inputValue, destination);
								break;

							case ChainOperation.Concatenate:
								PerformConcatenateChainOperation(destination);

								break;

							case ChainOperation.ToBinary:
								PerformToBinaryChainOperation(destination);
								break;

							case ChainOperation.ToColor:
								PerformToColorChainOperation(destination);
								break;

							case ChainOperation.OutputThenConvert:
								PerformOutputThenConvertChainOperation(inputValue, destination);
								break;

							case ChainOperation.Filter:
								PerformFilterChainOperation(destination);
								break;

							default:
								PerformDefaultChainOperation(inputValue, destination);
								break;
						}

						// The destination continues the chain with no input value. Its steps that
						// need input, such as Convert and GenerateChainPrefix, therefore do
						// nothing, while those that read StringValue still run.
						destination.PopulateChainPrefix();
					}
				}
			}
			catch (Exception ex)
			{
				ex.Tag();
			}
		}

		/// <summary>
		/// Subtracts TimeValue from the current clock time and formats the result with the long
		/// time pattern. Example: at 14:30:00 with TimeValue 01:15:00, the output is 13:15:00 in
		/// the current culture.
		/// </summary>
		private string GenerateElapsedTimeOutput()
		{
			var elapsedTimeStart = DateTime.Now;
			elapsedTimeStart = elapsedTimeStart.Subtract(TimeValue);
			return elapsedTimeStart.ToString("T");
		}

		/// <summary>
		/// Acts only when ChainSuffix is set, and prefers StringValue over inputValue. Example:
		/// prefix "A-", value "12" and suffix "-Z" give the destination ChainPrefix "A-12-Z". With
		/// both values empty, the destination is left unchanged.
		/// </summary>
		private void PerformDefaultChainOperation(string inputValue, VisualElementViewModel destination)
		{
			if (!string.IsNullOrEmpty(ChainSuffix))
			{
				if (!string.IsNullOrEmpty(StringValue))
				{
					destination.ChainPrefix = string.Format("{0}{1}{2}", ChainPrefix, StringValue, ChainSuffix);
				}
				else if (!string.IsNullOrEmpty(inputValue))
				{
					destination.ChainPrefix = string.Format("{0}{1}{2}", ChainPrefix, inputValue, ChainSuffix);
				}
			}
		}

		/// <summary>
		/// Copies this element's selection into the destination's filter. Which value is used
		/// depends on the style: the selected pair for list boxes, the current pair for pickers and
		/// autocomplete, the text for text boxes. The destination's filter setters then rebuild its
		/// value list and reselect index 0.
		/// </summary>
		private void PerformFilterChainOperation(VisualElementViewModel destination)
		{
			if (IsListBox)
			{
				if (SelectedValuePair != null)
				{
					destination.FilterValuePair = SelectedValuePair;
				}
			}
			else if (IsPicker)
			{
				if (ValuePair != null)
				{
					destination.FilterValuePair = ValuePair;
				}
			}
			else if (IsTextBox)
			{
				destination.FilterStringValue = StringValue;
			}
            else if (IsAutoComplete)
            {
                if (ValuePair != null)
                {
                    destination.FilterValuePair = ValuePair;
                }
            }
		}

		/// <summary>
		/// A value that parses as a date sets both the destination's DateValue and its text,
		/// formatted with the destination's Format. Any ChainSuffix makes the destination prefix
		/// the value plus suffix, with no leading ChainPrefix.
		/// </summary>
		private void PerformSplitChainOperation(VisualElementViewModel destination)
		{
			DateTime dateTime;
			if (DateTime.TryParse(StringValue, out dateTime))
			{
				destination.DateValue = dateTime;
				destination.StringValue = dateTime.ToString(destination.Format);
			}

			if (!string.IsNullOrEmpty(ChainSuffix))
			{
				destination.ChainPrefix = string.Format("{0}{1}", StringValue, ChainSuffix);
			}
		}

		/// <summary>
		/// Tries each source in turn: a parsable date is formatted with the destination's Format,
		/// then a non-empty StringValue, then inputValue. The last two pass through GetOutput,
		/// which formats numbers and leaves other text as it is.
		/// </summary>
		private void PerformOutputChainOperation(string inputValue, VisualElementViewModel destination)
		{
			DateTime dateTime;
			if (DateTime.TryParse(StringValue, out dateTime))
			{
				destination.StringValue = dateTime.ToString(destination.Format);
			}
			else if (!string.IsNullOrEmpty(StringValue))
			{
				PopulateValue(destination, () => GetOutput(destination, StringValue));
			}
			else if (!string.IsNullOrEmpty(inputValue))
			{
				PopulateValue(destination, () => GetOutput(destination, inputValue));
			}

			if (!string.IsNullOrEmpty(ChainSuffix))
			{
				// The prefix is built from StringValue even when the value above came from
				// inputValue.
				destination.ChainPrefix = string.Format("{0}{1}", StringValue, ChainSuffix);
			}
		}

		/// <summary>
		/// Builds an arithmetic expression in the destination's ChainPrefix and has the destination
		/// evaluate it. Example: prefix "10*", value "3" and an empty suffix give "10*3", which
		/// CalculateValue turns into "30".
		/// </summary>
		private void PerformCalculateChainOperation(string inputValue, VisualElementViewModel destination)
		{
			if (!string.IsNullOrEmpty(StringValue))
			{
				destination.ChainPrefix = string.Format("{0}{1}{2}", ChainPrefix, StringValue, ChainSuffix);
                if (string.IsNullOrEmpty(StringValue))
                {
                    destination.StringValue = string.Empty;
                    return;
                }
				PopulateValue(destination, () => destination.CalculateValue());
			}
			else if (!string.IsNullOrEmpty(inputValue))
			{
				destination.ChainPrefix = string.Format("{0}{1}{2}", ChainPrefix, inputValue, ChainSuffix);
				if (string.IsNullOrEmpty(inputValue))
				{
					destination.StringValue = string.Empty;
					return;
				}
				PopulateValue(destination, () => destination.CalculateValue());
			}
		}

		/// <summary>
		/// The destination's value becomes the concatenated prefix, value and suffix itself. An
		/// empty StringValue clears the destination instead.
		/// </summary>
		private void PerformConcatenateChainOperation(VisualElementViewModel destination)
		{
			destination.ChainPrefix = string.Format("{0}{1}{2}", ChainPrefix, StringValue, ChainSuffix);
			if (string.IsNullOrEmpty(StringValue))
			{
				destination.StringValue = string.Empty;
				return;
			}
			PopulateValue(destination, () => destination.ConcatenateValue());
		}

		/// <summary>
		/// Example: an empty prefix and suffix with value "5" give the destination "101". A
		/// combined string that is not an integer gives an empty value.
		/// </summary>
		private void PerformToBinaryChainOperation(VisualElementViewModel destination)
		{
			destination.ChainPrefix = string.Format("{0}{1}{2}", ChainPrefix, StringValue, ChainSuffix);
			if (string.IsNullOrEmpty(StringValue))
			{
				destination.StringValue = string.Empty;
				return;
			}
			PopulateValue(destination, () => destination.ToBinaryValue());
		}

        /// <summary>
        /// Only label destinations are recolored, and only when ColorService accepts StringValue as
        /// a color. The destination's prefix is updated in every case.
        /// </summary>
        private void PerformToColorChainOperation(VisualElementViewModel destination)
		{
			destination.ChainPrefix = string.Format("{0}{1}{2}", ChainPrefix, StringValue, ChainSuffix);
            if (!string.IsNullOrEmpty(StringValue) && destination.IsLabel && ColorService.IsColor(StringValue))
			{
				destination.BackgroundColor = StringValue;
			}
		}

		/// <summary>
		/// Copies the value unchanged, then looks it up in the destination's own ConvertValue map;
		/// this differs from Convert, which uses this element's map. The result becomes the
		/// destination's BackgroundColor only when ColorService recognises it as a color.
		/// </summary>
		private void PerformOutputThenConvertChainOperation(string inputValue, VisualElementViewModel destination)
		{
			DateTime dateTime;
			if (DateTime.TryParse(StringValue, out dateTime))
			{
				destination.StringValue = dateTime.ToString(destination.Format);
			}
			else if (!string.IsNullOrEmpty(StringValue))
			{
				PopulateValue(destination, () => StringValue);
                var converted = destination.ConvertValue(StringValue);
                if (ColorService.IsColor(converted))
                {
                    destination.BackgroundColor = converted;
                }
			}
			else if (!string.IsNullOrEmpty(inputValue))
			{
				PopulateValue(destination, () => inputValue);
				var converted = destination.ConvertValue(inputValue);
				if (ColorService.IsColor(converted))
				{
					destination.BackgroundColor = converted;
				}
			}

			if (!string.IsNullOrEmpty(ChainSuffix))
			{
				destination.ChainPrefix = string.Format("{0}{1}", StringValue, ChainSuffix);
			}
		}

		/// <summary>
		/// Labels take the value as TextValue and all other elements as StringValue. Both setters
		/// call PopulateChainPrefix again, which is how the value moves further down the chain.
		/// </summary>
		private void PopulateValue(VisualElementViewModel destination, Func<string> func)
		{
			if (destination.IsLabel)
			{
				destination.TextValue = func();
			}
			else
			{
				destination.StringValue = func();
			}
		}

		/// <summary>
		/// A new filter empties ValuePairs and sets the index to 0. Reading ValuePairs inside the
		/// index setter rebuilds the list under the new filter and selects its first entry, which
		/// also reruns this element's chain.
		/// </summary>
		public ValuePairViewModel FilterValuePair
		{
			get { return _filterValuePair; }
			set
			{
				if (_filterValuePair != value)
				{
					_filterValuePair = value;
					RaisePropertyChanged("FilterValuePair");
                    ValuePairs = null;
					ValuePairIndex = 0;
				}
			}
		}

		public string FilterStringValue
		{
			get { return _filterStringValue; }
			set
			{
				if (_filterStringValue != value)
				{
					_filterStringValue = value;
					RaisePropertyChanged("FilterStringValue");
                    ValuePairs = null;
					ValuePairIndex = 0;
				}
			}
		}

		/// <summary>
		/// Null keys are skipped and the first value for a repeated key wins. Example: (A,Red),
		/// (A,Blue), (B,Green) give {"A":"Red","B":"Green"}. An empty list gives an empty string.
		/// ConvertValue reads back the same JSON shape.
		/// </summary>
		private string GenerateChainPrefix()
		{
			var chainPrefix = string.Empty;
			try
			{
				if (ValuePairs != null && ValuePairs.Count > 0)
				{
					var dictionary = new Dictionary<string, string>();
					foreach (var valuePair in ValuePairs)
					{
						if (valuePair.Key != null)
						{
							if (!dictionary.ContainsKey(valuePair.Key))
							{
								dictionary.Add(valuePair.Key, valuePair.Value);
							}
						}
					}

					chainPrefix = JsonConvert.SerializeObject(dictionary);
				}
			}
			catch (Exception ex)
			{
				ex.Tag();
			}
			return chainPrefix;
		}

		/// <summary>
		/// Sums the selected pairs whose keys parse as integers and skips the rest. Example: keys
		/// "1", "4" and "8" give "13". The sum equals a bitwise OR only when the keys are distinct
		/// powers of two. No selection gives an empty string.
		/// </summary>
		private string GenerateBitwiseTotal()
		{
			var chainPrefix = string.Empty;
			try
			{
				if (SelectedValuePairs != null && SelectedValuePairs.Count > 0)
				{
					var bitwiseTotal = 0;
					foreach (var valuePair in SelectedValuePairs)
					{
						int i;
						if (int.TryParse(valuePair.Key, out i))
						{
							bitwiseTotal += i;
						}
					}

					chainPrefix = bitwiseTotal.ToString();
				}
			}
			catch (Exception ex)
			{
				ex.Tag();
			}
			return chainPrefix;
		}

		/// <summary>
		/// Builds a regex that matches the start of the value against any allowed value.
		/// Multi-select lists take the current selection; other lists take every pair of the list
		/// passed in, or of ValuePairs when none is given. Example: Yes and No give "^(Yes|No)".
		/// Values are inserted unescaped, so characters such as "." keep their regex meaning.
		/// </summary>
		public string GenerateValidationRule(IList<ValuePairViewModel> valuePairs = null)
		{
			var validationRule = string.Empty;
			try
			{
				if (valuePairs == null)
				{
					valuePairs = ValuePairs;
				}
				if (valuePairs != null && valuePairs.Count > 0)
				{
					if (MultiSelect)
					{
						if (SelectedValuePairs.Count > 0)
						{
							validationRule = string.Format("^({0})", string.Join("|",
								SelectedValuePairs
								.Select(vm => vm.Value)));
						}
					}
					else
					{
						validationRule = string.Format("^({0})", string.Join("|",
							valuePairs
							.Select(vm => vm.Value)));
					}
				}
			}
			catch (Exception ex)
			{
				ex.Tag();
			}
			return validationRule;
		}

		/// <summary>
		/// With no destination Format, the number uses its default current-culture text.
		/// </summary>
		private static string GetOutput(VisualElementViewModel destination, double stringValueAsDouble)
		{
			if (string.IsNullOrEmpty(destination.Format))
			{
				return stringValueAsDouble.ToString();
			}
			return stringValueAsDouble.ToString(destination.Format);
		}

		/// <summary>
		/// Text that parses as a double is reformatted with the destination's Format. Example:
		/// "3.14159" with Format "0.00" gives "3.14". Text that does not parse is returned
		/// unchanged.
		/// </summary>
		private static string GetOutput(VisualElementViewModel destination, string stringValue)
		{
			double stringValueAsDouble;
			if (double.TryParse(stringValue, out stringValueAsDouble))
			{
				return GetOutput(destination, stringValueAsDouble);
			}

			return stringValue;
		}

		/// <summary>
		/// Evaluates this element's ChainPrefix. A prefix containing the upper-case marker "TO" is
		/// read as time ranges; anything else is an NCalc expression. Numeric results are formatted
		/// with Format when it is set. A parse or evaluation exception goes to Tag, returns an
		/// empty string and leaves ChainError as it was.
		/// </summary>
		public string CalculateValue()
		{
			var output = string.Empty;
			var totalTimeSpan = default(TimeSpan);
			try
			{
				if (!string.IsNullOrEmpty(ChainPrefix))
				{
                    if (ChainPrefix.Contains("TO"))
                    {
                        if (ChainPrefix.Contains("PLUS"))
                        {
                            // Example: "08:00TO12:30PLUS13:00TO17:00" adds 4:30 and 4:00 for a
                            // total of 8:30 before ToFriendlyTime formats it. Ranges that do not
                            // split into exactly two parts are skipped.
                            foreach (var range in ChainPrefix.Split(new[] { "PLUS" }, StringSplitOptions.RemoveEmptyEntries))
                            {
                                var times = range.Split(new[] { "TO" }, StringSplitOptions.RemoveEmptyEntries);
                                if (times.Length == 2)
                                {
                                    var start = TimeSpan.Parse(times[0]);
                                    totalTimeSpan = totalTimeSpan.Add(TimeSpan.Parse(times[1]).Subtract(start));
                                }
                            }
                            output = totalTimeSpan.ToFriendlyTime();
                        }
                        else
                        {
                            var times = ChainPrefix.Split(new[] { "TO" }, StringSplitOptions.RemoveEmptyEntries);
                            if (times.Length == 2)
                            {
                                var start = TimeSpan.Parse(times[0]);
                                output = TimeSpan.Parse(times[1]).Subtract(start).ToFriendlyTime();
                            }
                        }
                    }
                    else
                    {
                        // An expression with syntax errors sets ChainError and leaves the output
                        // empty. Only a successful evaluation clears ChainError.
                        var e = new NCalc.Expression(ChainPrefix);
                        if (!e.HasErrors())
                        {
                            var u = e.Evaluate();

                            double stringValueAsDouble;
                            if (double.TryParse(u.ToString(), out stringValueAsDouble))
                            {
                                output = !string.IsNullOrEmpty(Format)
                                    ? stringValueAsDouble.ToString(Format)
                                    : u.ToString();
                            }
                            else
                            {
                                output = u.ToString();
                            }

                            ChainError = false;
                        }
                        else
                        {
                            ChainError = true;
                        }
                    }
				}
            }
			catch (Exception ex)
			{
				ex.Tag();
			}
			return output;
		}

		/// <summary>
		/// Returns the destination's built prefix as it is, or an empty string when no prefix is
		/// set.
		/// </summary>
		public string ConcatenateValue()
		{
			var output = string.Empty;
			try
			{
				if (!string.IsNullOrEmpty(ChainPrefix))
				{
					output = ChainPrefix;
				}
			}
			catch (Exception ex)
			{
				ex.Tag();
			}
			return output;
		}

		/// <summary>
		/// ChainPrefix holds a JSON object mapping keys to outputs. Keys containing "TO" in any
		/// case are read as inclusive integer ranges. Lookups are case-insensitive and fall back to
		/// a "Default" key. Example: {"1TO3":"Low","Default":"None"} maps "2" to "Low" and "9" to
		/// "None". When both lookups miss, TryGetValue leaves null in the result, not an empty
		/// string.
		/// </summary>
		public string ConvertValue(string stringValue)
		{
			var convertedValue = string.Empty;
			try
			{
				if (!string.IsNullOrEmpty(ChainPrefix))
				{
					var dictionary = JsonConvert.DeserializeObject<Dictionary<string, string>>(ChainPrefix);
					var convertedDictionary = new Dictionary<string, string>();
					foreach (var keyValuePair in dictionary)
					{
                        if (keyValuePair.Key.ToUpper().Contains("TO"))
						{
                            // Splitting on the characters 'T' and 'O' with empty entries removed
                            // turns "1TO3" into "1" and "3". Range keys whose parts are not
                            // integers are dropped.
                            var split = keyValuePair.Key.ToUpper().Split("TO".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
							int lo;
							int hi;
							if (split.Length > 1 && int.TryParse(split[0], out lo) && int.TryParse(split[1], out hi))
							{
								// The upper bound is raised so Enumerable.Range includes it. A
								// range written high to low gives a negative count, and the
								// resulting exception goes to Tag with an empty result.
								hi++;
								foreach (var i in Enumerable.Range(lo, hi - lo))
								{
									if (!convertedDictionary.ContainsKey(i.ToString()))
									{
										convertedDictionary.Add(i.ToString(), keyValuePair.Value);
									}
								}
							}
						}
						else
						{
                            // Plain keys are stored upper-cased, with the first occurrence
                            // winning. This is what lets the upper-cased input match keys written
                            // in any case.
                            if (!convertedDictionary.ContainsKey(keyValuePair.Key.ToUpper()))
                            {
                                convertedDictionary.Add(keyValuePair.Key.ToUpper(), keyValuePair.Value);
                            }
						}
					}

					// Falls back to the original map only when nothing was converted. That map
					// keeps its original key case, so the upper-cased lookup can miss keys written
					// in lower case.
					if (convertedDictionary.Count == 0)
					{
						convertedDictionary = dictionary;
					}

					convertedDictionary?.TryGetValue(stringValue.ToUpper(), out convertedValue);
					if (string.IsNullOrEmpty(convertedValue))
					{
						convertedDictionary?.TryGetValue("Default".ToUpper(), out convertedValue);
					}
                }
			}
			catch (Exception ex)
			{
				ex.Tag();
			}
			return convertedValue;
		}
		
		/// <summary>
		/// Reads ChainPrefix as an int and writes it in base 2. A negative number comes out as its
		/// 32-bit two's complement, so "-1" gives thirty-two ones.
		/// </summary>
		public string ToBinaryValue()
		{
			var output = string.Empty;
			try
			{
				int i;
				if (!string.IsNullOrEmpty(ChainPrefix) && int.TryParse(ChainPrefix, out i))
				{
					output = Convert.ToString(i, 2);
				}
			}
			catch (Exception ex)
			{
				ex.Tag();
			}
			return output;
		}

		/// <summary>
		/// Besides raising BooleanValueChanged, the setter mirrors the value into StringValue as
		/// "True", "False" or an empty string for null, which also reruns the chain and
		/// revalidation.
		/// </summary>
		public bool? BooleanValue
		{
			get { return _booleanValue; }
			set
			{
				if (value != _booleanValue)
				{
					_booleanValue = value;
					RaisePropertyChanged("BooleanValue");

					if (BooleanValueChanged != null)
					{
						BooleanValueChanged();
					}

					StringValue = BooleanValue.ToString();
				}
			}
		}

		/// <summary>
		/// Sets the value and refreshes the toggle image only. It raises no change event, leaves
		/// StringValue alone and does not run the chain.
		/// </summary>
		public void SetBooleanValue(bool value)
		{
			if (value != _booleanValue)
			{
				_booleanValue = value;
				RaisePropertyChanged(() => BooleanValue);
				RaisePropertyChanged(() => ToggleStateCommandImage);
			}
		}

		/// <summary>
		/// Marks the date as chosen for ShouldCreateResponse and mirrors the full current-culture
		/// DateTime text into StringValue.
		/// </summary>
		public DateTime DateValue
		{
			get { return _dateValue; }
			set
			{
				if (value != _dateValue)
				{
					_dateValue = value;
                    DateValueSet = true;
					RaisePropertyChanged("DateValue");
					StringValue = DateValue.ToString();
				}
			}
		}

        public bool DateValueSet { get; set; }

		/// <summary>
		/// Marks the time as chosen and mirrors it into StringValue in TimeSpan's default form, for
		/// example "14:05:00".
		/// </summary>
		public TimeSpan TimeValue
		{
			get { return _timeValue; }
			set
			{
				if (value != _timeValue)
				{
					_timeValue = value;
					TimeValueSet = true;
					RaisePropertyChanged("TimeValue");
					StringValue = TimeValue.ToString();
				}
			}
		}

        public bool TimeValueSet { get; set; }

		/// <summary>
		/// Joins the date part with the hours, minutes and seconds of TimeValue. Milliseconds and
		/// any whole days in TimeValue are dropped, so 1.02:00:00 contributes 02:00:00.
		/// </summary>
		public DateTime DateTimeValue
		{
			get 
			{
				return new DateTime(
					DateValue.Year,
					DateValue.Month,
					DateValue.Day,
					TimeValue.Hours,
					TimeValue.Minutes,
					TimeValue.Seconds);
			}
		}

		public virtual string Prompt
		{
			get { return VisualElement.Prompt; }
			set { throw new NotImplementedException(); }
		}

		/// <summary>
		/// Every read calls PopulateValues, which fills the list only while it is empty. If the
		/// filter leaves nothing, every later read scans the domain values again.
		/// </summary>
		public ObservableCollection<ValuePairViewModel> ValuePairs
		{
			get
			{
				if (_valuePairs == null)
				{
					_valuePairs = new ObservableCollection<ValuePairViewModel>();
				}

				PopulateValues();

				return _valuePairs;
			}
			set
			{
				if (_valuePairs != value)
				{
					_valuePairs = value;
					RaisePropertyChanged("ValuePairs");
				}
			}
		}

		/// <summary>
		/// FilterValuePair takes priority. A pair is kept when its Key passes IsMemberOf against
		/// the filter's Key, or when either key is null. Otherwise a non-empty FilterStringValue
		/// keeps values that start with it, using culture-sensitive comparison. With no filter,
		/// every value is kept in domain order.
		/// </summary>
		private void PopulateValues()
		{
			if (_valuePairs.Count == 0)
			{
				var visualElement = VisualElement as ListVisualElement;
				if (visualElement != null && visualElement.Values != null && visualElement.Values.Count > 0)
				{
					for (var i = 0; i < visualElement.Values.Count; i++ )
					{
						var valuePair = visualElement.Values[i];
                        ValuePairViewModel valuePairViewModel = null;
                        if (FilterValuePair != null)
                        {
                            if (FilterValuePair.Key != null && valuePair.Key != null)
                            {
                                if (valuePair.Key.IsMemberOf(FilterValuePair.Key))
                                {
                                    valuePairViewModel = CreateValuePairViewModel(valuePair, i);
                                    _valuePairs.Add(valuePairViewModel);
                                }
                            }
                            else
                            {
                                valuePairViewModel = CreateValuePairViewModel(valuePair, i);
                                _valuePairs.Add(valuePairViewModel);
                            }
                        }
                        else if (!string.IsNullOrEmpty(FilterStringValue))
						{
                            if (valuePair.Value.StartsWith(FilterStringValue))
                            {
                                valuePairViewModel = CreateValuePairViewModel(valuePair, i);
                                _valuePairs.Add(valuePairViewModel);
                            }
                        }
                        else
                        {
                            valuePairViewModel = CreateValuePairViewModel(valuePair, i);
                            _valuePairs.Add(valuePairViewModel);
                        }
                    }
				}
			}
		}

        /// <summary>
        /// Virtual, so a derived view model can supply its own pair view model for each domain
        /// pair.
        /// </summary>
        protected virtual ValuePairViewModel CreateValuePairViewModel(ValuePair valuePair, int index)
        {
            return valuePair.CreateViewModel(this, AggregateService);
        }

        /// <summary>
        /// Negative values are ignored, so a failed IndexOf (-1) leaves the selection as it was.
        /// Setting the index also sets ValuePair. For list boxes it updates SelectedValuePairs, and
        /// each change to that collection reruns the chain.
        /// </summary>
        public int ValuePairIndex
		{
            get { return _valuePairIndex; }
			set
			{
                if (value > -1)
                {
                    var oldValuePairIndex = _valuePairIndex;

                    _valuePairIndex = value;
                    RaisePropertyChanged(() => ValuePairIndex);

                    if (ValuePairs.Count > 0)
                    {
                        ValuePair = ValuePairs[ValuePairIndex];

                        if (IsListBox)
                        {
                            // In multi-select mode the pair at the old index is removed before the
                            // new one is added. Example: moving from index 0 to 2 swaps pair 0 for
                            // pair 2 and keeps any other selections.
                            if (MultiSelect)
                            {
                                if (oldValuePairIndex < ValuePairs.Count)
                                {
                                    SelectedValuePairs.Remove(ValuePairs[oldValuePairIndex]);
                                }
                            }
                            else
                            {
                                SelectedValuePairs.Clear();
                            }
                            SelectedValuePairs.Add(ValuePairs[ValuePairIndex]);
                        }
                    }
                }
			}
		}

		public Expression<Func<int>> ValuePairIndexExpression 
		{
			get { return () => ValuePairIndex; } 
		}

		/// <summary>
		/// There is no equality check, so every assignment notifies, raises ValuePairChanged and
		/// pushes the pair's Value down the chain. Null only notifies.
		/// </summary>
		public ValuePairViewModel ValuePair
		{
			get { return _valuePair; }
			set
			{
				_valuePair = value;
                RaisePropertyChanged(() => ValuePair);
                if (ValuePairChanged != null)
                {
                    ValuePairChanged.Invoke();
                }
                if (_valuePair != null)
                {
                    PopulateChainPrefix(_valuePair.Value);
                }
			}
		}

        /// <summary>
        /// The getter creates the collection and hooks it to rerun the chain. A collection assigned
        /// through the setter gets no such handler and no property-changed notification.
        /// </summary>
        public ObservableCollection<ValuePairViewModel> SelectedValuePairs
		{
			get
			{
				if (_selectedValuePairs == null)
				{
					_selectedValuePairs = new ObservableCollection<ValuePairViewModel>();
					_selectedValuePairs.CollectionChanged -= SelectedValuePairsOnCollectionChanged;
					_selectedValuePairs.CollectionChanged += SelectedValuePairsOnCollectionChanged;
				}
                
				return _selectedValuePairs;
			}
			set { _selectedValuePairs = value; }
		}

		/// <summary>
		/// Runs the chain with no input. GenerateBitwiseTotal and GenerateValidationRule react to
		/// the new selection, while Convert and GenerateChainPrefix need input and do nothing here.
		/// </summary>
		private void SelectedValuePairsOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			PopulateChainPrefix();
		}

		public string PhotoAsBase64String
		{
			get { return _photoAsBase64String; }
			set
			{
				if (value != _photoAsBase64String)
				{
					_photoAsBase64String = value;
					RaisePropertyChanged("PhotoAsBase64String");
				}
			}
		}

        public string VideoAsBase64String
        {
            get { return _videoAsBase64String; }
            set
            {
                if (value != _videoAsBase64String)
                {
                    _videoAsBase64String = value;
                    RaisePropertyChanged("VideoAsBase64String");
                }
            }
        }

        public string VideoPath
        {
            get { return _videoPath; }
            set
            {
                if (value != _videoPath)
                {
                    _videoPath = value;
                    RaisePropertyChanged("VideoPath");
                }
            }
        }

		public ICommand PerformImageCapture
		{
			get
			{
				return CreateCommand(
					ExecuteImageCapture,
					() => CanExecuteImageCapture);
			}
		}

		public bool CanExecuteImageCapture
		{
			get { return true; }
		}

		/// <summary>
		/// The photo is cleared before capture, so a cancelled or failed capture leaves it empty
		/// rather than showing the previous one. Devices that cannot take photos get an alert and
		/// keep the current photo.
		/// </summary>
		public async void ExecuteImageCapture()
		{
			var isTakePhotoSupported = await CameraService.IsTakePhotoSupported();
			if (isTakePhotoSupported)
			{
				PhotoAsBase64String = string.Empty;
				var serviceResult = await CameraService.TakePhoto();
				if (serviceResult == CameraServiceResult.Success)
				{
					PhotoAsBase64String = CameraService.PhotoAsBase64String;
				}
			}
			else
			{
				SendAlertMessage(
                    NavigationMessageType.TaskType,
					TermValue.ImageCaptureFailureTitle,
					TermValue.ImageCaptureFailureMessage,
                    NotificationType.NotSet);
			}
		}

		public string ImageCaptureCommandText
		{
			get { return TermValue.ImageCaptureCommandText; }
		}

        public List<Point> Points
		{
            get { return _points; }
			set
			{
                if (_points != value)
                {
                    _points = value;
                    RaisePropertyChanged(() => Points);
                }
			}
		}

		public List<Point[]> Lines
		{
			get { return _lines; }
			set
			{
				if (_lines != value)
				{
					_lines = value;
					RaisePropertyChanged(() => Lines);
				}
			}
		}

		public string SignatureName
		{
			get { return _signatureName; }
			set
			{
				if (_signatureName != value)
				{
					_signatureName = value;
					RaisePropertyChanged("SignatureName");
				}
			}
		}

		public bool IsClear
		{
			get { return _isClear; }
			set
			{
				if (_isClear != value)
				{
					_isClear = value;
					RaisePropertyChanged(() => IsClear);
				}
			}
		}

		/// <summary>
		/// Each non-empty stroke becomes one segment of "x,y" pairs joined by "|". Coordinates go
		/// through Math.Round, which rounds halves to even. Example: (10.4,20.6) and (11.5,21) give
		/// "10,21|12,21". The trailing separator is removed before the segment is stored.
		/// </summary>
		public XmlSignature GetXmlSignature()
		{
			var xmlSignature = new XmlSignature { Segments = new List<XmlSegment>() };

			foreach (var line in _lines)
			{
				if (line.Any())
				{
					var xmlSegment = new XmlSegment();
					var stringBuilder = new StringBuilder();
					foreach (var point in line)
					{
						stringBuilder.Append(Math.Round(point.X) + ",");
						stringBuilder.Append(Math.Round(point.Y) + "|");
					}
					stringBuilder.Remove(stringBuilder.Length - 1, 1);
					xmlSegment.Line = stringBuilder.ToString();
					xmlSignature.Segments.Add(xmlSegment);
				}
			}
			xmlSignature.SignatureType = 3;
			return xmlSignature;
		}

		/// <summary>
		/// Empty when there are no strokes, otherwise the serialized XML signature.
		/// AllValidationRulesPass matches SignatureValidationRule against this text.
		/// </summary>
		public string Signature
		{
			get
			{
				var xmlSignature = GetXmlSignature();
				return xmlSignature.Segments.Count == 0
					? string.Empty
					: xmlSignature.Serialize();
			}
		}

		public ICommand PerformClearSignature
		{
			get
			{
				return CreateCommand(
					ExecuteClearSignature,
					() => CanExecuteClearSignature);
			}
		}

		public bool CanExecuteClearSignature
		{
			get { return true; }
		}

		/// <summary>
		/// Assigning new lists raises change notifications so the drawing surface resets.
		/// Afterwards the signature has no segments, so Signature is empty.
		/// </summary>
		public void ExecuteClearSignature()
		{
            Points = new List<Point>();
			Lines = new List<Point[]>();
			IsClear = false;
		}

		public string ClearSignatureCommandText
		{
			get { return TermValue.ClearSignatureCommandText; }
		}

		public virtual string ValidationRule
		{
			get { return VisualElement.ValidationRule; }
			set { throw new NotImplementedException(); }
		}

		public virtual string ValidationError
		{
			get { return VisualElement.ValidationError; }
			set { throw new NotImplementedException(); }
		}

		public string SignatureValidationRule
		{
			get 
			{
				var visualElement = VisualElement as SignatureVisualElement;
				return visualElement == null
					? string.Empty
					: visualElement.SignatureValidationRule;
			}
		}

		public string SignatureValidationError
		{
			get 
			{
				var visualElement = VisualElement as SignatureVisualElement;
				return visualElement == null
					? string.Empty
					: visualElement.SignatureValidationError;
			}
		}

		/// <summary>
		/// Non-text elements report -1. Every check treats a limit as active only when it is above
		/// 0, so 0 and -1 both mean unlimited.
		/// </summary>
		public virtual int MaxLength
		{
			get { 
				var visualElement = VisualElement as TextBoxVisualElement;
				if (visualElement != null)
				{
					return visualElement.MaxLength;
				}
				return -1;
			}
			set { throw new NotImplementedException(); }
		}

		/// <summary>
		/// Null when there is no limit. Text that does not parse is written as 0.
		/// </summary>
		public virtual string MaxLengthAsString
		{
			get { return MaxLength > 0 ? MaxLength.ToString() : null; }
			set 
			{
				int i;
				MaxLength = int.TryParse(value, out i) ? i : 0;
			}
		}

		public TextRestriction Restriction
		{
			get 
			{
				var visualElement = VisualElement as TextBoxVisualElement;
				return visualElement == null
					? TextRestriction.None
					: visualElement.Restriction;
			}
		}

		/// <summary>
		/// The checks run in a fixed order and stop at the first failure, so only that failure's
		/// warning is shown. The keyboard is dismissed only when a text box passes every check.
		/// </summary>
		public virtual bool IsValid()
		{
			if (!AllValidationRulesPass())
				return false;

			if (!MaxLengthRestrictionMet())
				return false;

			if (!PassFailCheckBoxRestrictionMet())
				return false;

			if (!PassFailNotApplicableCheckBoxRestrictionMet())
				return false;

			if (!AllDateTimeValidationPass())
			{
				return false;
			}

			if (!MinimumMaximumRestrictionMet())
				return false;

			if (IsTextBox)
			{
				KeyboardService.DismissKeyboard();
			}

			return true;
		}

		/// <summary>
		/// Runs only for date/time elements with CompareTo1 set. The second comparison is checked
		/// only after the first passes. Without CompareTo2 or an offset, its value stays
		/// DateTime.MinValue, which CompareValue counts as a pass.
		/// </summary>
		private bool AllDateTimeValidationPass(bool includeWarning = true)
		{
			var visualElement = VisualElement as DateTimeVisualElement;
			if (visualElement != null && !string.IsNullOrEmpty(visualElement.CompareTo1))
			{
				var comparisonValue1 = GetComparisonValue(visualElement.CompareTo1, visualElement.CompareOffset1, visualElement);
				if (!CompareValue(visualElement.Comparator1, comparisonValue1, visualElement.Type))
				{
					if (includeWarning)
					{
						ProcessWarning(visualElement.Type, comparisonValue1, visualElement.CompareTo1, visualElement.Comparator1, visualElement.CompareOffset1);
					}
					return false;
				}
				var comparisonValue2 = GetComparisonValue(visualElement.CompareTo2, visualElement.CompareOffset2, visualElement);
				if (!CompareValue(visualElement.Comparator2, comparisonValue2, visualElement.Type))
				{
					if (includeWarning)
					{
						ProcessWarning(visualElement.Type, comparisonValue2, visualElement.CompareTo2, visualElement.Comparator2, visualElement.CompareOffset2);
					}
					return false;
				}
			}
			return true;
		}

		private void ProcessWarning(DateTimePickerType dateTimePickerType, DateTime comparisonValue, string compareTo, ComparatorType comparatorType, string compareOffset)
		{
			var warning = CreateWarning(dateTimePickerType, comparisonValue, compareTo, comparatorType, compareOffset);
			ProcessWarning(new Exception(warning), NavigationMessageType.TaskType);
		}

		/// <summary>
		/// Builds the message from the picker type, comparator, comparison target and optional
		/// offset. Example: Date, ge, "TODAY" and no offset give "Date Picker : Enter Date - must
		/// be greater than or equal to Today's Date". When the target is not NOW or TODAY, the
		/// compared moment is printed as dd-MM-yyyy HH:mm and the type word is left out.
		/// </summary>
		public string CreateWarning(DateTimePickerType dateTimePickerType, DateTime comparisonValue, string compareTo, ComparatorType comparatorType, string compareOffset)
		{
			var pickerType = "Date Time Picker";
			var entryType = "Enter Date and Time";
			var comparatorAsString = "equal to";
			var currentItem = "current";
			var dateTimePickerTypeAsString = "Date/Time";
			var timeSpanString = "0 days";
			var dateTimeNow = "now";
			var plusMinus = "plus/minus";

			switch (dateTimePickerType)
			{
				case DateTimePickerType.DateTime:
					pickerType = "Date Time Picker";
					entryType = "Enter Date and Time";
					dateTimePickerTypeAsString = "Date/Time";
					break;
				case DateTimePickerType.Date:
					pickerType = "Date Picker";
					entryType = "Enter Date";
					dateTimePickerTypeAsString = "Date";
					break;
				case DateTimePickerType.Time:
					pickerType = "Time Picker";
					entryType = "Enter Time";
					dateTimePickerTypeAsString = "Time";
					break;
			}

			switch (comparatorType)
			{
				case ComparatorType.eq:
					comparatorAsString = "equal to";
					break;
				case ComparatorType.ge:
					comparatorAsString = "greater than or equal to";
					break;
				case ComparatorType.gt:
					comparatorAsString = "greater than";
					break;
				case ComparatorType.le:
					comparatorAsString = "less than or equal to";
					break;
				case ComparatorType.lt:
					comparatorAsString = "less than";
					break;
			}

			switch (compareTo.ToUpper())
			{
				case "NOW":
					currentItem = "the current";
					dateTimeNow = "now";
					break;

				case "TODAY":
					currentItem = "Today's";
					dateTimeNow = "today";
					break;

				default:
					currentItem = comparisonValue.ToString("dd-MM-yyyy HH:mm");
					dateTimePickerTypeAsString = string.Empty;
					break;
			}

            if (!string.IsNullOrEmpty(compareOffset))
            {
                var timeSpan = compareOffset.GetTimeSpan();
                timeSpanString = timeSpan.TimeSpanAsValidationErrorMessageElement;
                // Any offset operation other than Subtract is described as "plus".
                switch (timeSpan.CompareOffsetOperation)
                {
                    case CompareOffsetOperation.Add:
                        plusMinus = "plus";
                        break;

                    case CompareOffsetOperation.Subtract:
                        plusMinus = "minus";
                        break;

                    default:
                        plusMinus = "plus";
                        break;
                } 
            }

			return string.IsNullOrEmpty(compareOffset)
                ? string.IsNullOrEmpty(dateTimePickerTypeAsString)
                    ? string.Format("{0} : {1} - must be {2} {3}", pickerType, entryType, comparatorAsString, currentItem)
                    : string.Format("{0} : {1} - must be {2} {3} {4}", pickerType, entryType, comparatorAsString, currentItem, dateTimePickerTypeAsString)
                : string.IsNullOrEmpty(dateTimePickerTypeAsString)
                    ? string.Format("{0} : {1} - {2} from {3} - must be {4} {5} {6} {2}", pickerType, entryType, timeSpanString, dateTimeNow, comparatorAsString, currentItem, plusMinus)
                    : string.Format("{0} : {1} - {2} from {3} - must be {4} {5} {6} {7} {2}", pickerType, entryType, timeSpanString, dateTimeNow, comparatorAsString, currentItem, dateTimePickerTypeAsString, plusMinus);
		}

		/// <summary>
		/// Date pickers compare only calendar dates and time pickers only times of day. Every other
		/// type compares the whole DateTimeValue.
		/// </summary>
		private bool Compare(DateTimePickerType dateTimePickerType, DateTime comparisonValue, Func<DateTime, DateTime, bool> dateFunc, Func<TimeSpan, TimeSpan, bool> timeFunc, Func<DateTime, DateTime, bool> dateTimeFunc)
		{
			switch (dateTimePickerType)
			{
				case DateTimePickerType.Date:
					return dateFunc(DateTimeValue.Date, comparisonValue.Date);
				case DateTimePickerType.Time:
					return timeFunc(DateTimeValue.TimeOfDay, comparisonValue.TimeOfDay);
				default:
					return dateTimeFunc(DateTimeValue, comparisonValue);
			}
		}

		/// <summary>
		/// A comparison value of DateTime.MinValue, meaning no target, passes. So does any
		/// comparator not listed here.
		/// </summary>
		private bool CompareValue(ComparatorType comparatorType, DateTime comparisonValue, DateTimePickerType dateTimePickerType)
		{
			if (comparisonValue != DateTime.MinValue)
			{
				switch (comparatorType)
				{
					case ComparatorType.eq:
						return Compare(dateTimePickerType, comparisonValue, (d1, d2) => d1 == d2, (t1, t2) => t1 == t2, (dt1, dt2) => dt1 == dt2);

					case ComparatorType.ge:
						return Compare(dateTimePickerType, comparisonValue, (d1, d2) => d1 >= d2, (t1, t2) => t1 >= t2, (dt1, dt2) => dt1 >= dt2);

					case ComparatorType.gt:
						return Compare(dateTimePickerType, comparisonValue, (d1, d2) => d1 > d2, (t1, t2) => t1 > t2, (dt1, dt2) => dt1 > dt2);

					case ComparatorType.le:
						return Compare(dateTimePickerType, comparisonValue, (d1, d2) => d1 <= d2, (t1, t2) => t1 <= t2, (dt1, dt2) => dt1 <= dt2);

					case ComparatorType.lt:
						return Compare(dateTimePickerType, comparisonValue, (d1, d2) => d1 < d2, (t1, t2) => t1 < t2, (dt1, dt2) => dt1 < dt2);
				}
			}
			return true;
		}

        /// <summary>
        /// NOW, TODAY and DEFAULT are matched in any case. Any other text is tried as the XmlId of
        /// an element in any step; if several match, the last one wins. Text that is not a known
        /// keyword or GUID leaves MinValue. Example: TODAY with an offset that subtracts one day
        /// gives yesterday at midnight.
        /// </summary>
        private DateTime GetComparisonValue(string compareTo, string compareOffset, DateTimeVisualElement dateTimeVisualElement)
		{
			var comparisonValue = DateTime.MinValue;

            if (!string.IsNullOrEmpty(compareTo))
            {
                switch (compareTo.ToUpper())
                {
                    case "NOW":
                        comparisonValue = DateTime.Now;
                        break;

                    case "TODAY":
                        var now = DateTime.Now;
                        comparisonValue = now.Date;
                        break;

                    case "DEFAULT":
                        comparisonValue = dateTimeVisualElement.DefaultValue;
                        break;

                    default:
                        var guid = Guid.Empty;
                        if (Guid.TryParse(compareTo, out guid))
                        {
                            foreach (var taskTypeStepViewModel in TaskTypeStepViewModel.TaskTypeViewModel.TaskTypeSteps)
                            {
                                var visualElementViewModel = taskTypeStepViewModel.VisualElements.FirstOrDefault(vm => vm.XmlId == guid);
                                if (visualElementViewModel != null)
                                {
                                    comparisonValue = visualElementViewModel.DateTimeValue;
                                }
                            }
                        }
                        break;
                }
            }

            if (!string.IsNullOrEmpty(compareOffset))
            {
                var timeSpan = compareOffset.GetTimeSpan();
                switch (timeSpan.CompareOffsetOperation)
                {
                    case CompareOffsetOperation.Add:
                        comparisonValue = comparisonValue.Add(timeSpan.TimeSpan);
                        break;

                    case CompareOffsetOperation.Subtract:
                        comparisonValue = comparisonValue.Subtract(timeSpan.TimeSpan);
                        break;
                }
            }

			return comparisonValue; 
		}

		/// <summary>
		/// A pass/fail check box fails until the user has chosen pass or fail.
		/// </summary>
		private bool PassFailCheckBoxRestrictionMet(bool includeWarning = true)
		{
            if (IsPassFailCheckBox && !BooleanValue.HasValue)
            {
                if (includeWarning)
                {
                    var exception = new Exception(TermValue.PassFailCheckBoxValueError);
                    ProcessWarning(exception, NavigationMessageType.TaskType);
                }
                return false;
            }
			return true;
		}

		/// <summary>
		/// A pass/fail/not-applicable check box fails while its value is still NotSet.
		/// </summary>
		private bool PassFailNotApplicableCheckBoxRestrictionMet(bool includeWarning = true)
		{
			if (IsPassFailNotApplicableCheckBox && CheckBoxValue == MangoModel.CheckBoxValue.NotSet)
            {
                if (includeWarning)
                {
                    var exception = new Exception(TermValue.PassFailCheckBoxValueError);
                    ProcessWarning(exception, NavigationMessageType.TaskType);
                }
                return false;
			}
			return true;
		}

		/// <summary>
		/// Example: MaxLength 5 and the text "abcdef" fail with the MaxLengthError message
		/// formatted with 5.
		/// </summary>
		private bool MaxLengthRestrictionMet(bool includeWarning = true)
		{
			if (MaxLength > 0 && StringValue.Length > MaxLength)
			{
				if (includeWarning)
				{
					var exception = new Exception(string.Format(TermValue.MaxLengthError, MaxLength));
					ProcessWarning(exception, NavigationMessageType.TaskType);
				}
				return false;
			}
			return true;
		}

		/// <summary>
		/// ValidationRule is applied to whatever value suits the element type, and only the first
		/// matching branch runs. The SignatureValidationRule check below runs on its own, in
		/// addition to that.
		/// </summary>
		private bool AllValidationRulesPass(bool includeWarning = true)
		{
			if (!string.IsNullOrEmpty(ValidationRule))
			{
				if (IsTextBox)
				{
					// A pattern that throws here goes to Tag and the check counts as passed. The
					// picker, list, signature and image branches have no such catch.
					try
					{
						if (!Regex.IsMatch(StringValue, ValidationRule))
						{
							if (includeWarning)
							{
                                ProcessWarning(TermValue.ValidationErrorTitle, new Exception(ValidationError), NavigationMessageType.TaskType);
							}
							return false;
						}
					}
					catch (Exception ex)
					{
						ex.Tag();
					}
				}
				else if (IsPicker || IsColorToggle || IsAutoComplete)
				{
					// Pickers, color toggles and autocomplete lists with nothing chosen pass.
					if (ValuePair != null && !Regex.IsMatch(ValuePair.Value, ValidationRule))
					{
						if (includeWarning)
						{
							ProcessWarning(TermValue.ValidationErrorTitle, new Exception(ValidationError), NavigationMessageType.TaskType);
						}
						return false;
					}
				}
				else if (IsListBox)
				{
					// Only the first selected pair is checked. With no selection the empty string
					// is matched instead, so a rule such as "^(Yes|No)" fails on an empty list
					// box.
					var value = string.Empty;
					if (SelectedValuePairs.Count > 0)
					{
						var valuePair = SelectedValuePairs[0];
						if (valuePair != null)
						{
							value = valuePair.Value;
						}
					}
					if (!Regex.IsMatch(value, ValidationRule))
					{
						if (includeWarning)
						{
							ProcessWarning(TermValue.ValidationErrorTitle, new Exception(ValidationError), NavigationMessageType.TaskType);
						}
						return false;
					}
				}
				else if (IsSignature)
				{
					if (!Regex.IsMatch(SignatureName, ValidationRule))
					{
						if (includeWarning)
						{
							ProcessWarning(TermValue.ValidationErrorTitle, new Exception(ValidationError), NavigationMessageType.TaskType);
						}
						return false;
					}
				}
				else if (IsImageCapture)
				{
					if (!Regex.IsMatch(PhotoAsBase64String, ValidationRule))
					{
						if (includeWarning)
						{
							ProcessWarning(TermValue.ValidationErrorTitle, new Exception(ValidationError), NavigationMessageType.TaskType);
						}
						return false;
					}
				}
				else if (IsCheckBox)
				{
					try
					{
                        // Both sides are upper-cased, so the rule "true" matches a checked box
                        // ("TRUE"). An unset value is matched as an empty string.
                        if (!Regex.IsMatch(BooleanValue.ToString().ToUpper(), ValidationRule.ToUpper()))
						{
							if (includeWarning)
							{
								ProcessWarning(TermValue.ValidationErrorTitle, new Exception(ValidationError), NavigationMessageType.TaskType);
							}
							return false;
						}
					}
					catch (Exception ex)
					{
						ex.Tag();
					}
				}
				else if (IsPassFailCheckBox || IsPassFailNotApplicableCheckBox)
				{
					try
					{
						// Pass/fail elements with no BooleanValue skip this rule. Not-applicable
						// check boxes store their state in CheckBoxValue, so this check reads
						// BooleanValue only.
						if (BooleanValue != null)
						{
                            if (!Regex.IsMatch(BooleanValue.ToString().ToUpper(), ValidationRule.ToUpper()))
							{
								if (includeWarning)
								{
									ProcessWarning(TermValue.ValidationErrorTitle, new Exception(ValidationError), NavigationMessageType.TaskType);
								}
								return false;
							}
						}
					}
					catch (Exception ex)
					{
						ex.Tag();
					}
				}
			}

			if (!string.IsNullOrEmpty(SignatureValidationRule) && IsSignature)
			{
				if (!Regex.IsMatch(Signature, SignatureValidationRule))
				{
					if (includeWarning)
					{
						ProcessWarning(TermValue.ValidationErrorTitle, new Exception(SignatureValidationError), NavigationMessageType.TaskType);
					}
					return false;
				}
			}

			return true;
		}

		public bool IsValidCompleted { get; set; }

		/// <summary>
		/// A change is written to the domain element and to the stored VisualElementBase, notifies
		/// Visible and CanShow, and then persists the base through ModelService. Exceptions go to
		/// Tag.
		/// </summary>
		public virtual bool Visible
		{
			get { return VisualElement.Visible; }
			set
			{
				try
				{
                    if (VisualElement.Visible != value)
                    {
                        VisualElement.Visible = value;
                        if (VisualElementBase != null)
                        {
                            VisualElementBase.Visible = value;
                        }
                        RaisePropertyChanged("Visible");
                        RaisePropertyChanged(() => CanShow);
                        
                        if (VisualElementBase != null)
                        {
                            ModelService.Update(VisualElementBase);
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
		/// Virtual so derived view models can add conditions beyond Visible.
		/// </summary>
		public virtual bool CanShow
		{
			get { return Visible; }
		}

		public virtual Guid ChainForwardXmlId
		{
			get { return VisualElement.ChainForwardXmlId; }
			set { throw new NotImplementedException(); }
		}

		public virtual Guid ChainXmlId
		{
			get { return VisualElement.ChainXmlId; }
			set { throw new NotImplementedException(); }
		}

		/// <summary>
		/// Compares only the checkbox, date/time, image, signature, picker, text, list box and
		/// autocomplete flags. Two elements that differ only in video, label, map or color-toggle
		/// kind count as the same type.
		/// </summary>
		public bool AreSameType(VisualElementViewModel item)
		{
			return item.IsCheckBox == IsCheckBox
				&& item.IsDateTime == IsDateTime
				&& item.IsImageCapture == IsImageCapture
				&& item.IsSignature == IsSignature
				&& item.IsPicker == IsPicker
				&& item.IsTextBox == IsTextBox
				&& item.IsListBox == IsListBox
                && item.IsAutoComplete == IsAutoComplete;
		}

		/// <summary>
		/// Built lazily from the domain element's binds, in the same way as ValuePairs.
		/// </summary>
		public ObservableCollection<VisualElementBindViewModel> VisualElementBinds
		{
			get
			{
				if (_visualElementBinds == null)
				{
					_visualElementBinds = new ObservableCollection<VisualElementBindViewModel>();
				}

				PopulateVisualElementBinds();

				return _visualElementBinds;
			}
			set
			{
				if (_visualElementBinds != value)
				{
					_visualElementBinds = value;
					RaisePropertyChanged("VisualElementBinds");
				}
			}
		}

        protected virtual void PopulateVisualElementBinds()
		{
			if (_visualElementBinds.Count == 0)
			{
				if (VisualElement.VisualElementBinds != null)
				{
					foreach (var visualElementBind in VisualElement.VisualElementBinds)
					{
                        _visualElementBinds.Add(CreateVisualElementBindViewModel(visualElementBind));
					}
				}
			}
		}

        protected virtual VisualElementBindViewModel CreateVisualElementBindViewModel(VisualElementBind visualElementBind)
        {
            return visualElementBind.CreateViewModel(this, AggregateService);
        }

		public virtual string TextOn
		{
			get { return TermValue.DefaultTextOn; }
		}

		public virtual string TextOff
		{
			get { return TermValue.DefaultTextOff; }
		}

		public bool IsPassFailCheckBox
		{
			get 
			{ 
				var visualElement = VisualElement as CheckBoxVisualElement;
				return visualElement != null
					&& (visualElement.Style == CheckBoxStyle.PassFail);
			}
		}

		public bool IsPassFailNotApplicableCheckBox
		{
			get
			{
				var visualElement = VisualElement as CheckBoxVisualElement;
				return visualElement != null
					&& (visualElement.Style == CheckBoxStyle.PassFailNotApplicable);
			}
		}

		public virtual bool MultiLine
		{
			get 
			{
				var visualElement = VisualElement as TextBoxVisualElement;
				return visualElement != null && visualElement.MultiLine;
			}
			set { throw new NotImplementedException(); }
		}

		public virtual bool MultiSelect
		{
			get 
			{
				var visualElement = VisualElement as ListVisualElement;
				return visualElement != null && visualElement.MultiSelect;
			}
			set { throw new NotImplementedException(); }
		}

		public ICommand PerformToggleState
		{
			get
			{
				return CreateCommand(
					ExecuteToggleState,
					() => CanExecuteToggleState);
			}
		}

		public bool CanExecuteToggleState
		{
			get { return true; }
		}

		/// <summary>
		/// Pass/fail cycles unset, then true, false, true. Color toggles step through the pairs and
		/// wrap to index 0 after the last one. Not-applicable check boxes cycle NotSet, True,
		/// False, NotApplicable, True, and never return to NotSet. Every change goes through the
		/// public setters, so StringValue and the chain update.
		/// </summary>
		public void ExecuteToggleState()
		{
			if (IsPassFailCheckBox)
			{
				BooleanValue = !BooleanValue.HasValue
					? true
					: !BooleanValue;
				RaisePropertyChanged(() => ToggleStateCommandImage);
			}
			else if (IsColorToggle)
			{
				if (ValuePairs.Count > 0)
				{
                    if (ValuePairIndex < ValuePairs.Count -1)
					{
                        ValuePairIndex++;
					}
					else
					{
						ValuePairIndex = 0;
					}
				}
			}
			else if (IsPassFailNotApplicableCheckBox)
			{
				switch (CheckBoxValue)
				{
					case MangoModel.CheckBoxValue.NotSet:
						CheckBoxValue = MangoModel.CheckBoxValue.True;
						break;
					case MangoModel.CheckBoxValue.True:
						CheckBoxValue = MangoModel.CheckBoxValue.False;
						break;
					case MangoModel.CheckBoxValue.False:
						CheckBoxValue = MangoModel.CheckBoxValue.NotApplicable;
						break;
					case MangoModel.CheckBoxValue.NotApplicable:
						CheckBoxValue = MangoModel.CheckBoxValue.True;
						break;
				}
				RaisePropertyChanged(() => ToggleStateCommandImage);
			}
		}

		/// <summary>
		/// Fills the Mask pattern with the lower-case state name, for example "true", "notset" or
		/// "notapplicable". Elements that have no toggle get an empty string.
		/// </summary>
		public string ToggleStateCommandImage
		{
			get
			{
				if (IsPassFailCheckBox)
				{
					return string
						.Format(Images.CommandImage.Mask, BooleanValue.HasValue
                        ? BooleanValue.Value.ToString().ToLower()
						: "notset");
				}
				if (IsPassFailNotApplicableCheckBox)
				{
					return string
						.Format(Images.CommandImage.Mask, CheckBoxValue.ToString().ToLower());
				}
				if (IsColorToggle)
				{
					return Images.CommandImage.ColorToggle;
				}
				return string.Empty;
			}
		}

		public ICommand PerformFunctionScan
		{
            get { return this.CreateCommand<FunctionScan>(ExecuteFunctionScan, barcode => CanExecuteFunctionScan); }
		}

		public bool CanExecuteFunctionScan
		{
			// Disabled when the element's default value is a binding, even if scanned input is
			// allowed.
			get { return AllowScannedInput && IsEnabled; }
		}

		/// <summary>
		/// Focuses with the given FunctionScan so the scanner handler is attached, waits for one
		/// scan and writes any barcode through ProcessFunctionScan. It then unfocuses, which
		/// detaches the handler and clears the FunctionScan.
		/// </summary>
		public async void ExecuteFunctionScan(FunctionScan functionScan)
		{
			if (CanExecuteFunctionScan)
			{
				ExecuteFocused(functionScan);

				var scanResult = await ScannerService.Scan();
				if (scanResult != null && !string.IsNullOrEmpty(scanResult.Barcode))
				{
					AnalyticsService.TagEvent(scanResult.Barcode, true);
					ProcessFunctionScan(scanResult);
				}

				ExecuteUnfocused(functionScan);
			}
		}

		/// <summary>
		/// Only property-access expressions work: the body is cast to MemberExpression and the
		/// member to PropertyInfo, and a failed cast goes to Tag. The barcode is truncated with
		/// MaxLength before the write, and ScanSource is set to Scanned first.
		/// </summary>
		private void ProcessFunctionScan(ScanResult scanResult)
		{
			try
			{
				if (CanExecuteFunctionScan && scanResult != null && !string.IsNullOrEmpty(scanResult.Barcode))
				{
					if (_currentFunctionScan != null)
					{
						ScanSource = ScanSource.Scanned;
						var memberInfo = ((MemberExpression)_currentFunctionScan.Expression.Body).Member;
						var propertyInfo = (PropertyInfo)memberInfo;

						var value = scanResult.Barcode.Truncate(MaxLength);

						propertyInfo.SetValue(this, value, null);
					}
				}
			}
			catch (Exception ex)
			{
				ex.Tag();
			}
		}

		public ICommand PerformFocused
		{
            get { return this.CreateCommand<FunctionScan>(ExecuteFocused, barcode => CanExecuteFocused); }
		}

		public bool CanExecuteFocused
		{
			get { return true; }
		}

        /// <summary>
        /// The elements hidden while a signature is focused, kept so ExecuteUnfocused can show
        /// exactly those again.
        /// </summary>
        public List<VisualElementViewModel> CurrentVisibleNonSignatureVisualElements { get; set; } = new List<VisualElementViewModel>();
		/// <summary>
		/// A focused signature hides the other visible non-signature elements of its step. Any
		/// other element raises the detach event through ViewModelLocator, stores the FunctionScan
		/// and attaches its own scan handler, so scans reach only the focused element.
		/// </summary>
		public void ExecuteFocused(FunctionScan functionScan)
		{
			if (IsSignature)
			{
				CurrentVisibleNonSignatureVisualElements = TaskTypeStepViewModel.VisualElements
					.Where(ve => ve.Visible && !ve.IsSignature)
					.ToList();
				foreach (var visualElementViewModel in CurrentVisibleNonSignatureVisualElements)
				{
					visualElementViewModel.Visible = false;
				}
			}
			else
			{
				ViewModelLocator.Current.RaiseDetachScanEventHandlerEvent();
				_currentFunctionScan = functionScan;
				if (ScannerService != null)
				{
					ScannerService.AttachScanEventHandler(ProcessFunctionScan);
				}
			}
		}

		public ICommand PerformUnfocused
		{
            get { return this.CreateCommand<FunctionScan>(ExecuteUnfocused, barcode => CanExecuteUnfocused); }
		}

		public bool CanExecuteUnfocused
		{
			get { return true; }
		}

		/// <summary>
		/// Reverses ExecuteFocused. A signature shows the elements it hid. Any other element drops
		/// its FunctionScan and handler, raises the attach event and refreshes
		/// IsValidWithoutWarning.
		/// </summary>
		public virtual void ExecuteUnfocused(FunctionScan functionScan)
		{
			if (IsSignature)
			{
				foreach (var visualElementViewModel in CurrentVisibleNonSignatureVisualElements)
				{
					visualElementViewModel.Visible = true;
				}
				CurrentVisibleNonSignatureVisualElements = new List<VisualElementViewModel>();
			}
			else
			{
				_currentFunctionScan = null;

				if (ScannerService != null)
				{
					ScannerService.DetachScanEventHandler(ProcessFunctionScan);
				}

				ViewModelLocator.Current.RaiseAttachScanEventHandlerEvent();

				RaisePropertyChanged(() => IsValidWithoutWarning);
			}
		}

        /// <summary>
        /// Its expression is a plain access of StringValue, which is the shape ProcessFunctionScan
        /// needs in order to write a barcode into StringValue.
        /// </summary>
        public FunctionScan StringValueFunctionScan => _stringValueFunctionScan ?? (_stringValueFunctionScan = new FunctionScan
        {
            Expression = () => StringValue
        });

		/// <summary>
		/// CreateBlankResponse always creates a response. Text boxes and labels need text.
		/// Date/time elements need a chosen date or time; a DateTime picker counts as both types,
		/// so either one is enough. Image capture needs a photo, and every other type returns true.
		/// </summary>
		public bool ShouldCreateResponse
		{
			get
			{
				if (VisualElement.CreateBlankResponse)
				{
					return true;
				}
				if (VisualElement is TextBoxVisualElement)
				{
					return !string.IsNullOrEmpty(StringValue);
				}
				if (VisualElement is LabelVisualElement)
				{
					return !string.IsNullOrEmpty(TextValue);
				}
				var isImageCapture = IsImageCapture;
				if (IsDateTime)
				{
					if (IsDatePickerType && DateValueSet)
					{
						return true;
					}
					if (IsTimePickerType && TimeValueSet)
					{
						return true;
					}
					if (IsDatePickerType && IsTimePickerType && DateValueSet && TimeValueSet)
					{
						return true;
					}
					return false;
				}
				return !isImageCapture || !string.IsNullOrEmpty(PhotoAsBase64String);
			}
		}

        /// <summary>
        /// The same checks as IsValid, in the same order, without warnings or keyboard dismissal. A
        /// failed chain calculation also makes the element invalid.
        /// </summary>
        public virtual bool IsValidWithoutWarning
        {
            get
            {
                if (!AllValidationRulesPass(false))
                    return false;

                if (!MaxLengthRestrictionMet(false))
                    return false;

                if (!PassFailCheckBoxRestrictionMet(false))
                    return false;

                if (!PassFailNotApplicableCheckBoxRestrictionMet(false))
                    return false;

                if (!AllDateTimeValidationPass(false))
                    return false;

                if (!MinimumMaximumRestrictionMet(false))
					return false;

				if (ChainError)
					return false;

                return true;
            }
        }

        public ICommand PerformCleared
        {
            get
            {
                return CreateCommand(
                    ExecuteCleared,
                    () => CanExecuteCleared);
            }
        }

        public bool CanExecuteCleared
        {
            get { return true; }
        }

        public void ExecuteCleared()
        {
            RaisePropertyChanged(() => IsValidWithoutWarning);
        }

		/// <summary>
		/// Returns at most one check, chosen by the text restriction. None and any unlisted
		/// restriction give an empty list.
		/// </summary>
		public IEnumerable<Func<string, bool>> ValidationFuncs
		{
			get
			{
				var validationFuncs = new List<Func<string, bool>>();
				switch (Restriction)
				{
					case TextRestriction.Alpha:
						validationFuncs.Add(value => value.IsAlphaValue());
						break;

					case TextRestriction.Alphanumeric:
						validationFuncs.Add(value => value.IsAlphanumericValue());
						break;
					case TextRestriction.Decimal:
						validationFuncs.Add(value => value.IsDecimalValue());
						break;
					case TextRestriction.ExtendedAlphanumeric:
						validationFuncs.Add(value => value.IsExtendedAlphanumericValue());
						break;
					case TextRestriction.Integer:
						validationFuncs.Add(value => value.IsIntegerValue());
                        break;
                    case TextRestriction.IntegerOrScannedAlphanumeric:
						validationFuncs.Add(value => value.IsIntegerOrScannedAlphanumericValue());
						break;
				}
				return validationFuncs;
			}
		}

        public string ImageCaptureCommandImage
        {
            get { return Images.CommandImage.ImageCapture; }
        }

		/// <summary>
		/// DateTime pickers count as both date and time types, here and in IsTimePickerType.
		/// </summary>
		public bool IsDatePickerType
		{
			get 
			{
				var visualElement = VisualElement as DateTimeVisualElement;
				return visualElement != null
					&& (visualElement.Type == DateTimePickerType.Date
						|| visualElement.Type == DateTimePickerType.DateTime);
			}
		}

		public bool IsTimePickerType
		{
			get 
			{
				var visualElement = VisualElement as DateTimeVisualElement;
				return visualElement != null
					&& (visualElement.Type == DateTimePickerType.Time
						|| visualElement.Type == DateTimePickerType.DateTime);
			}
		}

		/// <summary>
		/// A payload without a checkpoint tag gives an alert on the task list. A tag's code is fed
		/// through ProcessFunctionScan only while a FunctionScan is active. Exceptions go to Tag.
		/// </summary>
		public void HandleNfcResult(NfcResult nfcResult)
		{
			try
			{
				var checkPointTag = PayloadService.GetCheckpointTag(nfcResult.Payload);
				if (checkPointTag != null)
				{
					ProcessCheckpointTag(checkPointTag);
				}
				else
				{
					SendAlertMessage(
                        NavigationMessageType.TaskList,
						TermValue.ScanCheckpointTagTitle,
						TermValue.ScanCheckpointTagPrompt,
						NotificationType.NotSet);
				}
			}
			catch (Exception ex)
			{
				ex.Tag();
			}
		}

		private void ProcessCheckpointTag(CheckpointTag checkPointTag)
		{
			if (_currentFunctionScan != null && !string.IsNullOrEmpty(checkPointTag.Code))
			{
				ProcessFunctionScan(new ScanResult(checkPointTag.Code));
			}
		}

		/// <summary>
		/// Flow lists with multi-select use 4 columns on UWP and 3 elsewhere. Every other list uses
		/// one column.
		/// </summary>
		public int ListBoxVisualElementListViewColumnCount
		{
 			get 
			{ 
				if (ListViewType == ListViewType.MultiSelectFlow)
				{
					if (ClientDevice.OS == OS.UWP)
					{
						return 4;
					}
					return 3;
				}
				return 1;
			}
		}

		/// <summary>
		/// Returns -1 when the list is the only element of its step. Windows Phone caps the height
		/// at 194, and other platforms not listed get a fixed 134.
		/// </summary>
		public double ListBoxVisualElementListViewHeight
		{
 			get
			{
				switch (ClientDevice.OS)
				{
					case OS.WindowsPhone:
					case OS.iOS:
					case OS.Android:
					case OS.UWP:
						var height = GetDynamicHeight();
						if (ClientDevice.OS == OS.WindowsPhone)
						{
							var winPhoneStandardHeight = Math.Min(height, 194);
                            return this.TaskTypeStepViewModel.VisualElements.Count == 1
								? -1
								: winPhoneStandardHeight;
						}
                        return this.TaskTypeStepViewModel.VisualElements.Count == 1
							? -1
							: height;
					default:
                        return 134;
				}
			}
		}

		/// <summary>
		/// The height is the number of rows times the row height. Example: 7 pairs in a
		/// multi-select flow list on Android give 3 columns at 64, so ceil(7/3) = 3 rows and a
		/// height of 192.
		/// </summary>
		private double GetDynamicHeight()
		{
			var rowHeight = 48.5;
			// The two fixed list ids use taller rows. Multi-select rows on Android and UWP then
			// override the height again.
			if (XmlId == Constants.VisualElementMainListVisualElementXmlId
				|| XmlId == Constants.VisualElementSubListVisualElementXmlId)
			{
				rowHeight = 64;
			}
			switch (ListViewType)
			{
				case ListViewType.MultiSelect:
				case ListViewType.MultiSelectFlow:
					switch (ClientDevice.OS)
					{
						case OS.Android:
							rowHeight = 64;
							break;
						case OS.UWP:
							rowHeight = 96;
							break;
					}
					break;
			}
			return Math.Ceiling((double)ValuePairs.Count / ListBoxVisualElementListViewColumnCount) * rowHeight;
		}

        public bool HasFocus
        {
            get { return _hasFocus; }
            set
            {
                if (_hasFocus != value)
                {
                    _hasFocus = value;
                    RaisePropertyChanged("HasFocus");
                }
            }
        }
        
		public double DatePickerWidthRequest
		{
			get
			{
				switch (ClientDevice.OS)
				{
					case OS.WindowsPhone:
						return 170;
					default:
						return -1;
				}
			}
		}

		public double TimePickerWidthRequest
		{
			get
			{
				switch (ClientDevice.OS)
				{
					case OS.WindowsPhone:
						return 110;
					default:
						return -1;
				}
			}
		}

		public virtual string DefaultValue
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
				throw new NotImplementedException();
			}
		}

		public virtual bool DefaultBooleanValue
		{
			get
			{
				var checkBoxVisualElement = VisualElement as CheckBoxVisualElement;
				return checkBoxVisualElement != null && checkBoxVisualElement.DefaultValue;
			}
			set
			{
				throw new NotImplementedException();
			}
		}

        public ValuePairViewModel DefaultValuePair
        {
            get
            {
                var listVisualElement = VisualElement as ListVisualElement;
                if (listVisualElement?.DefaultValue != null)
                {
                    return listVisualElement.DefaultValue.CreateViewModel(this, AggregateService);
                }
                return null;
            }
        }

        public virtual string Format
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
                throw new NotImplementedException();
            }
        }

		/// <summary>
		/// A default value that is a binding makes the element read-only and blocks scanning.
		/// </summary>
		public bool IsEnabled
		{
			get { return !DefaultValue.IsBinding(); }
		}

		/// <summary>
		/// Resolves a binding default against this element through the ResolveBinding extension.
		/// </summary>
		public string GetDefaultValue()
		{
			return DefaultValue.ResolveBinding(this);
		}

		public ICommand PerformImageUpload
		{
			get
			{
				return CreateCommand(
					ExecuteImageUpload,
					() => CanExecuteImageUpload);
			}
		}

		public bool CanExecuteImageUpload
		{
			get { return true; }
		}

		/// <summary>
		/// The photo is cleared before the picker opens, so cancelling leaves it empty.
		/// </summary>
		public async void ExecuteImageUpload()
		{
            PhotoAsBase64String = string.Empty;
            var imageGalleryServiceResult = await ImageGalleryService.PickPhoto();
            if (imageGalleryServiceResult == ImageGalleryServiceResult.Success)
            {
                PhotoAsBase64String = ImageGalleryService.PhotoAsBase64String;
            }
        }

		public string ImageUploadCommandText
		{
			get { return TermValue.ImageUploadCommandText; }
		}

        public string ImageUploadCommandImage
        {
            get { return Images.CommandImage.ImageUpload; }
        }

		public virtual bool AddToResponses
		{
			get { return VisualElement.AddToResponses; }
			set { throw new NotImplementedException(); }
		}

		public ICommand PerformItemTapped
		{
			get
			{
                return this.CreateCommand<object>(ExecuteItemTapped, item => CanExecuteItemTapped);
			}
		}

		public bool CanExecuteItemTapped
		{
			get { return true; }
		}

		/// <summary>
		/// Passes the tap to the tapped pair's own handler. Items that are not ValuePairViewModel
		/// are ignored.
		/// </summary>
		public void ExecuteItemTapped(object item)
		{
            var viewModel = item as ValuePairViewModel;
            if (viewModel != null)
            {
                viewModel.ExecuteItemTapped(viewModel);
            }
		}

		/// <summary>
		/// Chosen by platform, multi-select and flow style. On UWP, a task type whose XmlId equals
		/// Constants.AddTaskTypeXmlId gets the designer standard view for single-select lists.
		/// </summary>
		public ListViewType ListViewType
		{
			get 
			{ 
				switch (ClientDevice.OS)
				{
					case OS.WindowsPhone:
						return !MultiSelect
							? ListViewType.WinPhoneStandard
							: ListViewType.MultiSelect;

					case OS.iOS:
						return !MultiSelect
							? ListViewType.iOSStandard
							: ListViewType.MultiSelect;

					case OS.UWP:
                        if (TaskTypeStepViewModel.TaskTypeViewModel.XmlId == Constants.AddTaskTypeXmlId)
                        {
                            return !IsFlowListBox
                                ? !MultiSelect
									? ListViewType.UWPStandardForDesigner
									: ListViewType.MultiSelect
								: !MultiSelect
									? ListViewType.UWPStandardForDesigner
									: ListViewType.MultiSelectFlow;
                        }
                        return !IsFlowListBox
							? !MultiSelect
									? ListViewType.UWPStandard
									: ListViewType.MultiSelect
							: !MultiSelect
								? ListViewType.UWPStandard
								: ListViewType.MultiSelectFlow;

					default:
                        return !IsFlowListBox
							? !MultiSelect
									? ListViewType.Standard
									: ListViewType.MultiSelect
							: !MultiSelect
								? ListViewType.Standard
                                : ListViewType.MultiSelectFlow;
				}
			}
		}

		/// <summary>
		/// Unlike ValuePair, repeating the same pair here does nothing. A new non-null pair pushes
		/// its Value down the chain.
		/// </summary>
		public ValuePairViewModel SelectedValuePair
        {
            get { return _selectedValuePair; }
            set
            {
				if (value != _selectedValuePair)
                {
                    _selectedValuePair = value;
                    RaisePropertyChanged("SelectedValuePair");
					if (SelectedValuePairChanged != null)
					{
						SelectedValuePairChanged();
					}
                    if (_selectedValuePair != null)
                    {
                        PopulateChainPrefix(_selectedValuePair.Value);
                    }
                }
			}
		}

        public string RemoveInvertedCommandImage
		{
			get { return Images.CommandImage.RemoveInverted; }
		}

		public ScanSource ScanSource
		{
			get { return _scanSource; }
			set
			{
				if (_scanSource != value)
				{
					_scanSource = value;
					RaisePropertyChanged("ScanSource");
				}
			}
		}

		public virtual bool Track 
		{
			get { return VisualElement.Track; }
			set { throw new NotImplementedException(); }
		}

		public virtual bool Parenthesise
		{
			get { return VisualElement.Parenthesise; }
			set { throw new NotImplementedException(); }
		}

		/// <summary>
		/// Writes straight to the domain element and raises no property change. The chain
		/// operations set it on their destination before asking it to calculate or convert.
		/// </summary>
		public virtual string ChainPrefix
		{
			get { return VisualElement.ChainPrefix; }
			set
			{
                if (VisualElement.ChainPrefix != value)
                {
                    VisualElement.ChainPrefix = value;
                }
			}
		}

		public virtual string ChainSuffix
		{
			get { return VisualElement.ChainSuffix; }
			set { throw new NotImplementedException(); }
		}

		public virtual ChainOperation ChainOperation
		{
			get { return VisualElement.ChainOperation; }
			set { throw new NotImplementedException(); }
		}

		/// <summary>
		/// True when both the title and the prompt are empty or at most 30 characters. Example: a
		/// 31-character title gives false.
		/// </summary>
		public bool ShortTitle
		{
			get
			{
				const int maxCharacters = 30;
				var validTitle = false;
				var validPrompt = false;

				if (!string.IsNullOrEmpty(Title))
				{
					if (Title.Length <= maxCharacters)
					{
						validTitle = true;
					}
				}
				else
				{
					validTitle = true;
				}

                
				if (!string.IsNullOrEmpty(Prompt))
				{ 
					if (Prompt.Length <= maxCharacters)
					{
						validPrompt = true;
                    }
				}
				else
				{
					validPrompt = true;
				}

				return validTitle && validPrompt;
			}
		}

		/// <summary>
		/// Non-list elements and non-positive minimums both report 0, which the count check treats
		/// as no minimum.
		/// </summary>
		public virtual int MinCount
		{
			get 
			{
				var visualElement = VisualElement as ListVisualElement;
				return visualElement != null && visualElement.MinCount > 0 ? visualElement.MinCount : 0;
			}
			set { throw new NotImplementedException(); }
		}

		public virtual string MinCountAsString
		{
			get { return MinCount > 0 ? MinCount.ToString() : null; }
			set
			{
				int i;
				MinCount = int.TryParse(value, out i) ? i : 0;
			}
		}

		public virtual int MaxCount
		{
			get
			{
				var visualElement = VisualElement as ListVisualElement;
				return visualElement != null && visualElement.MaxCount > 0 ? visualElement.MaxCount : 0;
			}
			set { throw new NotImplementedException(); }
		}

		public virtual string MaxCountAsString
		{
			get { return MaxCount > 0 ? MaxCount.ToString() : null; }
			set
			{
				int i;
				MaxCount = int.TryParse(value, out i) ? i : 0;
			}
		}

		/// <summary>
		/// Applies only to list boxes, flow lists included. Example: MinCount 2 with one selected
		/// pair fails with the MinCountError message.
		/// </summary>
		private bool MinimumMaximumRestrictionMet(bool includeWarning = true)
		{
			if (IsListBox || IsFlowListBox)
			{
				if (MinCount > 0 && SelectedValuePairs.Count < MinCount)
				{
					if (includeWarning)
					{
						var exception = new Exception(string.Format(TermValue.MinCountError, MinCount));
						ProcessWarning(exception, NavigationMessageType.TaskType);
					}
					return false;
				}
				if (MaxCount > 0 && SelectedValuePairs.Count > MaxCount)
				{
					if (includeWarning)
					{
						var exception = new Exception(string.Format(TermValue.MaxCountError, MaxCount));
						ProcessWarning(exception, NavigationMessageType.TaskType);
					}
					return false;
				}
			}
			return true;
		}

		public void RaiseIsValidWithoutWarningPropertyChanged()
		{
			RaisePropertyChanged(() => IsValidWithoutWarning);
		}

		public virtual CheckBoxStyle CheckBoxStyle
		{
			get
			{
				var visualElement = VisualElement as CheckBoxVisualElement;
				return visualElement != null
					? visualElement.Style
					: CheckBoxStyle.Check;
			}
			set { throw new NotImplementedException(); }
		}

		public virtual ListStyle ListStyle
		{
			get
			{
				var visualElement = VisualElement as ListVisualElement;
				return visualElement != null
					? visualElement.Style
					: ListStyle.ListBox;
			}
			set { throw new NotImplementedException(); }
		}

		public DateTimePickerType DateTimePickerType
		{
			get
			{
				var visualElement = VisualElement as DateTimeVisualElement;
				return visualElement != null
					? visualElement.Type
					: DateTimePickerType.DateTime;
			}
			set { throw new NotImplementedException(); }
		}

		public override string ToString()
		{
			return Title;
		}

		public virtual int Sequence
		{
			get { return VisualElement.Sequence; }
			set { throw new NotImplementedException(); }
		}

        public bool Rendered
        {
            get
            {
                return VisualElementBase != null && VisualElementBase.Rendered;
            }
            set
            {
                if (VisualElementBase != null && VisualElementBase.Rendered != value)
                {
                    VisualElementBase.Rendered = value;
                    ModelService.Update(VisualElementBase);
                }
            }
        }

        /// <summary>
        /// A no-op here, so derived view models can override it.
        /// </summary>
        public virtual void Update()
        {
        }

        public bool IsDefaultValue
        {
            get { return _isDefaultValue; }
            set
            {
                if (_isDefaultValue != value)
                {
                    _isDefaultValue = value;
                    RaisePropertyChanged("IsDefaultValue");
                }
            }
        }

		public virtual bool CreateBlankResponse
		{
			get { return VisualElement.CreateBlankResponse; }
			set { throw new NotImplementedException(); }
		}

		/// <summary>
		/// A change refreshes IsValidWithoutWarning, which returns false while this flag is set.
		/// </summary>
		public bool ChainError
		{
			get { return _chainError; }
			set
			{
				if (_chainError != value)
				{
					_chainError = value;
					RaisePropertyChanged(() => IsValidWithoutWarning);
				}
			}
		}

		/// <summary>
		/// Only labels hold text here. Other elements read an empty string and ignore writes. A new
		/// label text is pushed down the chain.
		/// </summary>
		public virtual string TextValue 
		{
			get 
			{
				var visualElement = VisualElement as LabelVisualElement;
				return visualElement != null
					? visualElement.TextValue
					: string.Empty; 
			}
			set 
			{
				var visualElement = VisualElement as LabelVisualElement;
				if (visualElement != null && visualElement.TextValue != value)
				{
					visualElement.TextValue = value;
					RaisePropertyChanged("TextValue");
                    PopulateChainPrefix(visualElement.TextValue);
				}	
			}
		}

		public bool IsLabel
		{
			get { return VisualElement is LabelVisualElement; }
		}

		/// <summary>
		/// Also notifies TextColor, which ColorService derives from the background.
		/// </summary>
		public string BackgroundColor
		{
			get { return _backgroundColor; }
			set
			{
				if (_backgroundColor != value)
				{
					_backgroundColor = value;
					RaisePropertyChanged("BackgroundColor");
					RaisePropertyChanged(() => TextColor);
				}
			}
		}

		/// <summary>
		/// The designer placeholder title gets its fixed color. Any ColorService exception goes to
		/// Tag and returns the fixed color string.
		/// </summary>
		public string TextColor
		{
			get
			{
				try
				{
					if (Title == TermValue.DefaultSmartFormDesignerText)
					{
						return TermValue.DefaultSmartFormDesignerTextColor;
					}
                    return ColorService.GetTextColor(BackgroundColor);
                }
				catch (Exception ex)
				{
					ex.Tag();
					return "#FFFFFFFF";
				}
			}
		}

		public string SignatureAsBase64String { get; set; }

		public virtual string ReportText
		{
			get { return VisualElement.ReportText; }
			set { throw new NotImplementedException(); }
		}

		/// <summary>
		/// Parsed case-insensitively from ReportText. Missing or unknown text gives Title.
		/// Enum.TryParse also accepts numeric strings.
		/// </summary>
		public virtual MangoModel.ReportTextType ReportTextType
		{
			get
			{
                return Enum.TryParse<MangoModel.ReportTextType>(ReportText, true, out var result)
                    ? result
                    : MangoModel.ReportTextType.Title;
			}
			set { throw new NotImplementedException(); }
		}

        public ICommand PerformVideoCapture
        {
            get
            {
                return CreateCommand(
                    ExecuteVideoCapture,
                    () => CanExecuteVideoCapture);
            }
        }

        public bool CanExecuteVideoCapture
        {
            get { return true; }
        }

        /// <summary>
        /// Both the data and the path are cleared before recording and set together on success, so
        /// they never describe different videos.
        /// </summary>
        public async void ExecuteVideoCapture()
        {
            var isTakeVideoSupported = await CameraService.IsTakeVideoSupported();
            if (isTakeVideoSupported)
            {
                VideoAsBase64String = string.Empty;
                VideoPath = string.Empty;
                var serviceResult = await CameraService.TakeVideo();
                if (serviceResult == CameraServiceResult.Success)
                {
                    VideoAsBase64String = CameraService.VideoAsBase64String;
                    VideoPath = CameraService.VideoPath;
                }
            }
            else
            {
                SendAlertMessage(
                    NavigationMessageType.TaskType,
                    TermValue.VideoCaptureFailureTitle,
                    TermValue.VideoCaptureFailureMessage,
                    NotificationType.NotSet);
            }
        }

        public string VideoCaptureCommandText
        {
            get { return TermValue.VideoCaptureCommandText; }
        }

        public string VideoCaptureCommandImage
        {
            get { return Images.CommandImage.VideoCapture; }
        }

        public ICommand PerformVideoUpload
        {
            get
            {
                return CreateCommand(
                    ExecuteVideoUpload,
                    () => CanExecuteVideoUpload);
            }
        }

        public bool CanExecuteVideoUpload
        {
            get { return true; }
        }

        /// <summary>
        /// Clears both video fields before the gallery opens, so cancelling leaves them empty.
        /// </summary>
        public async void ExecuteVideoUpload()
        {
            VideoAsBase64String = string.Empty;
            VideoPath = string.Empty;
            var videoGalleryServiceResult = await VideoGalleryService.PickVideo();
            if (videoGalleryServiceResult == VideoGalleryServiceResult.Success)
            {
                VideoAsBase64String = VideoGalleryService.VideoAsBase64String;
                VideoPath = VideoGalleryService.VideoPath;
            }
        }

        public string VideoUploadCommandText
        {
            get { return TermValue.VideoUploadCommandText; }
        }

        public string VideoUploadCommandImage
        {
            get { return Images.CommandImage.VideoUpload; }
        }

        /// <summary>
        /// Mirrors the enum name into StringValue, for example "NotApplicable", which also runs the
        /// chain.
        /// </summary>
        public MangoModel.CheckBoxValue CheckBoxValue
        {
            get { return _checkBoxValue; }
            set
            {
                if (value != _checkBoxValue)
                {
                    _checkBoxValue = value;
                    RaisePropertyChanged("CheckBoxValue");
                    if (CheckBoxValueChanged != null)
                    {
                        CheckBoxValueChanged();
                    }

                    StringValue = CheckBoxValue.ToString();
                }
            }
        }

        /// <summary>
        /// Sets the value quietly: no CheckBoxValueChanged, no StringValue update and no chain run.
        /// </summary>
        public void SetCheckBoxValue(MangoModel.CheckBoxValue value)
        {
            if (value != _checkBoxValue)
            {
                _checkBoxValue = value;
                RaisePropertyChanged(() => CheckBoxValue);
                RaisePropertyChanged(() => ToggleStateCommandImage);
            }
        }

        public virtual string ValuesSource
        {
            get
            {
                var visualElement = VisualElement as ListVisualElement;
                if (visualElement != null)
                {
                    return visualElement.ValuesSource;
                }
                return string.Empty;
            }
            // Only list elements accept a new source. Each change is pushed down the chain as
            // input.
            set
            {
                var visualElement = VisualElement as ListVisualElement;
                if (visualElement != null && visualElement.ValuesSource != value)
                {
                    visualElement.ValuesSource = value;
                    RaisePropertyChanged("ValuesSource");
                    PopulateChainPrefix(visualElement.ValuesSource);
                }
            }
        }

        public virtual string LookupKey
        {
            get { return VisualElement.LookupKey; }
            set { throw new NotImplementedException(); }
        }

        public virtual bool Cloneable
        {
            get { return false; }
        }

        public ICommand PerformValuePairSelected
        {
            get
            {
                return this.CreateCommand<ValuePairViewModel>(ExecuteValuePairSelected, valuePairViewModel => CanExecuteValuePairSelected);
            }
        }

        public bool CanExecuteValuePairSelected
        {
            get { return true; }
        }

        /// <summary>
        /// IndexOf returns -1 for a pair not in the list, and the index setter ignores negative
        /// values.
        /// </summary>
        public void ExecuteValuePairSelected(ValuePairViewModel valuePairViewModel)
        {
            ValuePairIndex = ValuePairs.IndexOf(valuePairViewModel);
        }

        /// <summary>
        /// Selects the first pair whose Value matches exactly. When none matches, the selection
        /// stays as it was.
        /// </summary>
        public void SelectValuePairBasedOnValue(string value)
        {
            var valuePairViewModel = ValuePairs.FirstOrDefault(vp => vp.Value == value);
            if (valuePairViewModel != null)
            {
                ValuePairIndex = ValuePairs.IndexOf(valuePairViewModel);
            }
        }

        public bool IsAutoComplete
        {
            get
            {
                var visualElement = VisualElement as ListVisualElement;
                return visualElement != null && visualElement.Style == ListStyle.AutoComplete;
            }
        }

        public bool IsMap
        {
            get { return VisualElement is MapVisualElement; }
        }

        public virtual double Latitude
        {
            get
            {
                var visualElement = VisualElement as MapVisualElement;
                if (visualElement != null)
                {
                    return visualElement.Latitude;
                }
                return 0;
            }
            // Changes are mirrored to VisualElementBase and persisted through ModelService on
            // every update, including each update from the geolocation provider.
            set
            {
                var visualElement = VisualElement as MapVisualElement;
                if (visualElement != null && value != visualElement.Latitude)
                {
                    visualElement.Latitude = value;
                    VisualElementBase.Latitude = value;
                    RaisePropertyChanged("Latitude");
                    ModelService.Update(VisualElementBase);
                }
            }
        }

        public virtual double Longitude
        {
            get
            {
                var visualElement = VisualElement as MapVisualElement;
                if (visualElement != null)
                {
                    return visualElement.Longitude;
                }
                return 0;
            }
            set
            {
                var visualElement = VisualElement as MapVisualElement;
                if (visualElement != null && value != visualElement.Longitude)
                {
                    visualElement.Longitude = value;
                    VisualElementBase.Longitude = value;
					RaisePropertyChanged("Longitude");
                    ModelService.Update(VisualElementBase);
                }
            }
        }

        public virtual MapMode MapMode
        {
            get
            {
                var visualElement = VisualElement as MapVisualElement;
                if (visualElement != null)
                {
                    return visualElement.MapMode;
                }
                return MapMode.NotSet;
            }
            set { throw new NotImplementedException(); }
        }
    }
}
