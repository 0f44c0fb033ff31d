/*
 * Builds in code the visual row for one list item: a horizontal layout whose background colour,
 * icon and text are bound to the item's BackgroundColour, Key and Value properties.
 * LoadDataTemplate creates a new ViewCell tree on every call. Every converter and style comes from
 * the application's resource dictionary through GetResource, so those keys must be registered
 * before any row is built.
 */
using Quavilix.Sorbet.ViewModel;
using Quavilix.Sorbet.View;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Quavilix.Sorbet.View.Controls
{
    public partial class ListBoxVisualElementView : Frame
    {
        private sealed partial class ItemTemplateLoader
        {
            internal object LoadDataTemplate()
            {
                var cell = new ViewCell();

                var rowLayout = new StackLayout();
                // BackgroundColour is bound as a string and turned into a colour by the registered
                // converter.
                rowLayout.SetBinding(VisualElement.BackgroundColorProperty,
                    new Binding("BackgroundColour", converter: (IValueConverter)GetResource("StringToColorConverter")));
                rowLayout.Orientation = StackOrientation.Horizontal;

                // The icon box uses the theme colour, with 9 units of padding on UWP and 6
                // elsewhere.
                var iconLayout = new StackLayout
                {
                    BackgroundColor = AppTheme.Color,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.Start,
                    Margin = new Thickness(6, 0, 0, 0),
                    Padding = Device.RuntimePlatform == Device.UWP ? 9 : 6
                };

                var icon = new Image();
                icon.SetBinding(Image.SourceProperty,
                    new Binding("Key", converter: (IValueConverter)GetResource("KeyToImageSourceConverter")));
                iconLayout.Children.Add(icon);
                rowLayout.Children.Add(iconLayout);

                var valueLayout = new StackLayout();

                // The top and bottom lines around the label share one style.
                var topLine = new BoxView
                {
                    Style = (Style)GetResource("ListBoxVisualElementBoxViewStyle")
                };
                valueLayout.Children.Add(topLine);

                var valueLabel = new Label();
                valueLabel.SetBinding(Label.TextProperty, new Binding("Value"));
                valueLabel.VerticalOptions = LayoutOptions.CenterAndExpand;
                // Long values keep their start and end, with the middle cut out.
                valueLabel.LineBreakMode = LineBreakMode.MiddleTruncation;
                valueLabel.Style = (Style)GetResource("ListBoxVisualElementLabelStyle");
                valueLayout.Children.Add(valueLabel);

                var bottomLine = new BoxView
                {
                    Style = (Style)GetResource("ListBoxVisualElementBoxViewStyle")
                };
                valueLayout.Children.Add(bottomLine);

                rowLayout.Children.Add(valueLayout);
                cell.View = rowLayout;
                return cell;
            }

            private static object GetResource(string key)
            {
                // This needs Application.Current to be set, and the lookup fails if the key is
                // missing.
                return Application.Current.Resources[key];
            }
        }
    }
}
