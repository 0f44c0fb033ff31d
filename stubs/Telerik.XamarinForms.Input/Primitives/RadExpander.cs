// Stand-in for Telerik UI for Xamarin's RadExpander and ExpanderHeader: a header that opens and
// closes the content below it when tapped. Built from Xamarin.Forms layouts.
using Xamarin.Forms;

namespace Telerik.XamarinForms.Primitives
{
    public class RadExpander : StackLayout
    {
        public static readonly BindableProperty IsExpandedProperty =
            BindableProperty.Create(nameof(IsExpanded), typeof(bool), typeof(RadExpander), false,
                propertyChanged: (bindable, oldValue, newValue) => ((RadExpander)bindable).UpdateExpanded());

        private readonly ContentView _contentHost = new ContentView { IsVisible = false };
        private readonly TapGestureRecognizer _headerTap = new TapGestureRecognizer();
        private ExpanderHeader _header;

        public RadExpander()
        {
            Spacing = 0;
            _headerTap.Tapped += (sender, e) => IsExpanded = !IsExpanded;
            Children.Add(_contentHost);
        }

        public bool IsExpanded
        {
            get => (bool)GetValue(IsExpandedProperty);
            set => SetValue(IsExpandedProperty, value);
        }

        /// <summary>
        /// Tapping the header opens or closes the content.
        /// </summary>
        public ExpanderHeader Header
        {
            get => _header;
            set
            {
                if (_header != null)
                {
                    _header.GestureRecognizers.Remove(_headerTap);
                    Children.Remove(_header);
                }

                _header = value;

                if (_header != null)
                {
                    _header.GestureRecognizers.Add(_headerTap);
                    Children.Insert(0, _header);
                }

                UpdateExpanded();
            }
        }

        /// <summary>
        /// Shown only while the expander is open.
        /// </summary>
        public View Content
        {
            get => _contentHost.Content;
            set => _contentHost.Content = value;
        }

        private void UpdateExpanded()
        {
            // In this stub the content appears or disappears at once, while Telerik's RadExpander
            // animates opening and closing by default.
            _contentHost.IsVisible = IsExpanded;
            _header?.SetExpanded(IsExpanded);
        }
    }

    /// <summary>
    /// An indicator (IndicatorText, turned a quarter while open) followed by Content.
    /// </summary>
    public class ExpanderHeader : Grid
    {
        private readonly Label _indicator = new Label { VerticalOptions = LayoutOptions.Center };
        private View _content;

        public ExpanderHeader()
        {
            ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            Children.Add(_indicator, 0, 0);
        }

        public Color IndicatorColor
        {
            get => _indicator.TextColor;
            set => _indicator.TextColor = value;
        }

        public double IndicatorFontSize
        {
            get => _indicator.FontSize;
            set => _indicator.FontSize = value;
        }

        public string IndicatorText
        {
            get => _indicator.Text;
            set => _indicator.Text = value;
        }

        public View Content
        {
            get => _content;
            set
            {
                if (_content != null)
                {
                    Children.Remove(_content);
                }

                _content = value;

                if (_content != null)
                {
                    Children.Add(_content, 1, 0);
                }
            }
        }

        internal void SetExpanded(bool isExpanded)
        {
            _indicator.Rotation = isExpanded ? 90 : 0;
        }
    }
}
