// Stand-in for Telerik UI for Xamarin's RadAutoCompleteView: a text box that, as the user types,
// offers the ItemsSource items whose TextSearchPath text contains the typed text, and raises
// SuggestionItemSelected when one is picked. Built from an Entry and a suggestion area.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Telerik.XamarinForms.Input.AutoComplete;
using Xamarin.Forms;

namespace Telerik.XamarinForms.Input
{
    public class RadAutoCompleteView : ContentView
    {
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(RadAutoCompleteView), null,
                propertyChanged: (bindable, oldValue, newValue) => ((RadAutoCompleteView)bindable).UpdateSuggestions());

        public static readonly BindableProperty WatermarkProperty =
            BindableProperty.Create(nameof(Watermark), typeof(string), typeof(RadAutoCompleteView), null,
                propertyChanged: (bindable, oldValue, newValue) => ((RadAutoCompleteView)bindable)._entry.Placeholder = (string)newValue);

        public static readonly BindableProperty TextSearchPathProperty =
            BindableProperty.Create(nameof(TextSearchPath), typeof(string), typeof(RadAutoCompleteView), null,
                propertyChanged: (bindable, oldValue, newValue) => ((RadAutoCompleteView)bindable).UpdateSuggestions());

        public static readonly BindableProperty SuggestionViewHeightProperty =
            BindableProperty.Create(nameof(SuggestionViewHeight), typeof(double), typeof(RadAutoCompleteView), -1d,
                propertyChanged: (bindable, oldValue, newValue) => ((RadAutoCompleteView)bindable)._suggestionHost.HeightRequest = (double)newValue);

        public static readonly BindableProperty SuggestionViewTemplateProperty =
            BindableProperty.Create(nameof(SuggestionViewTemplate), typeof(DataTemplate), typeof(RadAutoCompleteView), null,
                propertyChanged: (bindable, oldValue, newValue) => ((RadAutoCompleteView)bindable).CreateSuggestionView());

        private readonly Entry _entry = new Entry();
        private readonly ContentView _suggestionHost = new ContentView { IsVisible = false };
        private IList<object> _filteredItems = new List<object>();
        private bool _settingText;

        public RadAutoCompleteView()
        {
            _entry.TextChanged += EntryOnTextChanged;
            _entry.Focused += (sender, e) => SetValue(IsFocusedPropertyKey, true);
            _entry.Unfocused += (sender, e) => SetValue(IsFocusedPropertyKey, false);

            Content = new StackLayout { Spacing = 0, Children = { _entry, _suggestionHost } };
            CreateSuggestionView();
        }

        public event EventHandler<SuggestionItemSelectedEventArgs> SuggestionItemSelected;

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public string Watermark
        {
            get => (string)GetValue(WatermarkProperty);
            set => SetValue(WatermarkProperty, value);
        }

        /// <summary>
        /// The name of the item property whose text is searched and shown.
        /// </summary>
        public string TextSearchPath
        {
            get => (string)GetValue(TextSearchPathProperty);
            set => SetValue(TextSearchPathProperty, value);
        }

        public double SuggestionViewHeight
        {
            get => (double)GetValue(SuggestionViewHeightProperty);
            set => SetValue(SuggestionViewHeightProperty, value);
        }

        /// <summary>
        /// The view that lists the suggestions (it reads them from FilteredItems); without one a
        /// plain list of the items' texts is shown.
        /// </summary>
        public DataTemplate SuggestionViewTemplate
        {
            get => (DataTemplate)GetValue(SuggestionViewTemplateProperty);
            set => SetValue(SuggestionViewTemplateProperty, value);
        }

        /// <summary>
        /// The text typed so far.
        /// </summary>
        public string SearchText => _entry.Text ?? string.Empty;

        /// <summary>
        /// The items offered for the text typed so far.
        /// </summary>
        public IList<object> FilteredItems
        {
            get => _filteredItems;
            private set
            {
                _filteredItems = value;
                OnPropertyChanged();
            }
        }

        public void HideSuggestions()
        {
            _suggestionHost.IsVisible = false;
        }

        /// <summary>
        /// Takes item as the choice: its text goes into the text box, the suggestions close, and
        /// SuggestionItemSelected is raised.
        /// </summary>
        private void SelectItem(object item)
        {
            _settingText = true;
            try
            {
                _entry.Text = GetItemText(item);
            }
            finally
            {
                _settingText = false;
            }

            HideSuggestions();
            SuggestionItemSelected?.Invoke(this, new SuggestionItemSelectedEventArgs(item));
        }

        private void EntryOnTextChanged(object sender, TextChangedEventArgs e)
        {
            if (!_settingText)
            {
                UpdateSuggestions();
            }
        }

        private void UpdateSuggestions()
        {
            var searchText = SearchText;
            if (searchText.Length == 0)
            {
                FilteredItems = new List<object>();
                HideSuggestions();
                return;
            }

            // Every item whose text contains the typed text anywhere, ignoring case, is offered
            // here; this stub has no CompletionMode, while Telerik's RadAutoCompleteView matches
            // only text that starts with the typed text unless CompletionMode is set to Contains.
            FilteredItems = (ItemsSource?.Cast<object>() ?? Enumerable.Empty<object>())
                .Where(item => GetItemText(item).IndexOf(searchText, StringComparison.CurrentCultureIgnoreCase) >= 0)
                .ToList();
            _suggestionHost.IsVisible = FilteredItems.Count > 0;
        }

        private string GetItemText(object item)
        {
            if (item == null)
            {
                return string.Empty;
            }

            if (string.IsNullOrEmpty(TextSearchPath))
            {
                return item.ToString();
            }

            var value = item.GetType().GetRuntimeProperty(TextSearchPath)?.GetValue(item);
            return value?.ToString() ?? string.Empty;
        }

        private void CreateSuggestionView()
        {
            if (SuggestionViewTemplate != null)
            {
                var content = SuggestionViewTemplate.CreateContent();
                _suggestionHost.Content = content as View ?? (content as ViewCell)?.View;
                return;
            }

            var list = new ListView { ItemTemplate = new DataTemplate(typeof(TextCell)) };
            list.ItemTemplate.SetBinding(TextCell.TextProperty, new Binding(".", converter: new ItemTextConverter(this)));
            list.SetBinding(ListView.ItemsSourceProperty, new Binding(nameof(FilteredItems), source: this));
            list.ItemTapped += (sender, e) => SelectItem(e.Item);
            _suggestionHost.Content = list;
        }

        private class ItemTextConverter : IValueConverter
        {
            private readonly RadAutoCompleteView _owner;

            public ItemTextConverter(RadAutoCompleteView owner)
            {
                _owner = owner;
            }

            public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                return _owner.GetItemText(value);
            }

            public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                throw new NotSupportedException();
            }
        }
    }
}
