/*
 * Builds the list box's row template in code: a stack layout with a converted background colour
 * binding, a bound tap command and a centred value label between two styled boxes. Styles and the
 * converter come from FindStaticResource.
 */
using Xamarin.Forms;

namespace Quavilix.Sorbet.View.Controls {
    public partial class ListBoxVisualElementView : Frame {

        private ViewCell LoadDataTemplate() {
            ViewCell cell = new ViewCell();
            StackLayout layout = new StackLayout();
            // If no resource matches the key, the cast yields null and the binding has no
            // converter.
            layout.SetBinding(VisualElement.BackgroundColorProperty,
                new Binding("BackgroundColour", converter: (IValueConverter)FindStaticResource("StringToColorConverter")));

            TapGestureRecognizer tapGesture = new TapGestureRecognizer();
            // The command path resolves against each row's binding context, so every item supplies
            // its own tap command.
            tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, "PerformItemTapped");
            layout.GestureRecognizers.Add(tapGesture);

            BoxView topBox = new BoxView();
            topBox.Style = (Style)FindStaticResource("ListBoxVisualElementBoxViewStyle");
            layout.Children.Add(topBox);

            Label valueLabel = new Label();
            valueLabel.SetBinding(Label.TextProperty, "Value");
            valueLabel.VerticalOptions = LayoutOptions.CenterAndExpand;
            valueLabel.LineBreakMode = LineBreakMode.MiddleTruncation;
            valueLabel.Style = (Style)FindStaticResource("ListBoxVisualElementLabelStyle");
            layout.Children.Add(valueLabel);

            BoxView bottomBox = new BoxView();
            bottomBox.Style = (Style)FindStaticResource("ListBoxVisualElementBoxViewStyle");
            layout.Children.Add(bottomBox);

            cell.View = layout;
            return cell;
        }

        /// <summary>
        /// Checks this control's resources first, then the application's, and returns null when
        /// neither holds the key.
        /// </summary>
        private object FindStaticResource(string key) {
            object value;
            if (Resources != null && Resources.TryGetValue(key, out value))
                return value;
            if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            return null;
        }
    }
}
