/*
 * Builds the row template for a list in which each row is a vertical stack with a data-bound
 * background colour, tap command and text label between two styled box views. The styles and the
 * colour converter are found by searching resource dictionaries from this control up through its
 * parents, then in the application's resources.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Quavilix.Sorbet.View.Controls
{
    public partial class ListBoxVisualElementView : Frame
    {
        private DataTemplate CreateListItemTemplate()
        {
            // The factory runs once for each cell created, so every resource lookup below repeats
            // per row rather than once per template.
            return new DataTemplate(() =>
            {
                var itemLayout = new StackLayout();
                // The item's BackgroundColour value passes through the converter before it is
                // applied as a colour.
                itemLayout.SetBinding(VisualElement.BackgroundColorProperty,
                    new Binding("BackgroundColour", converter: (IValueConverter)LookupResource("StringToColorConverter")));

                var tapGesture = new TapGestureRecognizer();
                tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, "PerformItemTapped");
                itemLayout.GestureRecognizers.Add(tapGesture);

                var topBox = new BoxView
                {
                    Style = (Style)LookupResource("ListBoxVisualElementBoxViewStyle")
                };
                itemLayout.Children.Add(topBox);

                var valueLabel = new Label
                {
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    LineBreakMode = LineBreakMode.MiddleTruncation
                };
                valueLabel.SetBinding(Label.TextProperty, "Value");
                valueLabel.Style = (Style)LookupResource("ListBoxVisualElementLabelStyle");
                itemLayout.Children.Add(valueLabel);

                var bottomBox = new BoxView
                {
                    Style = (Style)LookupResource("ListBoxVisualElementBoxViewStyle")
                };
                itemLayout.Children.Add(bottomBox);

                return new ViewCell { View = itemLayout };
            });
        }

        private object LookupResource(string key)
        {
            // The nearest ancestor holding the key wins, so a control's own resources override its
            // parents' and the application's.
            for (Element element = this; element != null; element = element.Parent)
            {
                if (element is VisualElement visual && visual.Resources != null && visual.Resources.TryGetValue(key, out var value))
                {
                    return value;
                }
            }

            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out var applicationValue))
            {
                return applicationValue;
            }

            // A missing key throws here, so the failure appears when a row is built, not when the
            // template is created.
            throw new KeyNotFoundException($"Resource '{key}' was not found.");
        }
    }
}
