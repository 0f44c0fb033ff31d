/*
 * Builds the cell template for a list box. Each row pairs an icon bound to Key with a caption
 * bound to Value, set between two styled separator lines, and binds its colour and tap command to
 * the item. Styles and the converter come from FindResource, which searches this control's
 * ancestors before the application.
 */
using Quavilix.Sorbet.Model;
using Quavilix.Sorbet.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Quavilix.Sorbet.Service;

namespace Quavilix.Sorbet.View.Controls {
	public partial class ListBoxVisualElementView : Frame {

		private DataTemplate CreateItemTemplate ()
		{
			return new DataTemplate (() => {
				var itemLayout = new StackLayout {
					Orientation = StackOrientation.Horizontal
				};
				// The converter turns the item's colour string into a colour. If the resource is
				// missing, the cast gives null and the binding runs without conversion.
				itemLayout.SetBinding (VisualElement.BackgroundColorProperty,
					new Binding ("BackgroundColour", converter: FindResource ("StringToColorConverter") as IValueConverter));

				var iconHolder = new StackLayout {
					VerticalOptions = LayoutOptions.CenterAndExpand,
					HorizontalOptions = LayoutOptions.End,
					Margin = new Thickness (6, 0, 0, 0)
				};
				var iconBackground = new StackLayout {
					BackgroundColor = AppTheme.Color
				};
				var icon = new Image ();
				icon.SetBinding (Image.SourceProperty, "Key");
				iconBackground.Children.Add (icon);
				iconHolder.Children.Add (iconBackground);
				itemLayout.Children.Add (iconHolder);

				var textLayout = new StackLayout ();
				var tapGesture = new TapGestureRecognizer ();
				// Only the text column carries the gesture, so the bound command fires for taps on
				// the caption area, not on the icon.
				tapGesture.SetBinding (TapGestureRecognizer.CommandProperty, "PerformItemTapped");
				textLayout.GestureRecognizers.Add (tapGesture);

				var topLine = new BoxView {
					Style = FindResource ("ListBoxVisualElementBoxViewStyle") as Style
				};
				textLayout.Children.Add (topLine);

				var caption = new Label {
					VerticalOptions = LayoutOptions.CenterAndExpand,
					LineBreakMode = LineBreakMode.MiddleTruncation,
					Style = FindResource ("ListBoxVisualElementLabelStyle") as Style
				};
				caption.SetBinding (Label.TextProperty, "Value");
				textLayout.Children.Add (caption);

				var bottomLine = new BoxView {
					Style = FindResource ("ListBoxVisualElementBoxViewStyle") as Style
				};
				textLayout.Children.Add (bottomLine);

				itemLayout.Children.Add (textLayout);

				return new ViewCell { View = itemLayout };
			});
		}

		private object FindResource (string key)
		{
			Element element = this;
			// Walks up through Parent and returns the first match found, so a nearer ancestor's
			// resource wins over the same key further up.
			while (element != null) {
				if (element is VisualElement visual && visual.Resources != null && visual.Resources.TryGetValue (key, out var value))
					return value;
				element = element.Parent;
			}
			if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue (key, out var appValue))
				return appValue;
			// Null when no level has the key, so the callers' as-casts then give a null style or
			// converter.
			return null;
		}
	}
}
