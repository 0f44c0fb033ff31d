/*
 * Builds, in code, the header view for each group of a grouped list: a three-column grid with an
 * expand arrow, the group's key as text, and an alarm icon. Bindings resolve against the group
 * header's binding context, and converters and colours come through LookupResource.
 */
using Xamarin.Forms;


namespace Quavilix.Sorbet.View
{
    /// <summary>
    /// Interaction logic for RunSheetView.xaml
    /// </summary>
    public partial class RunSheetView : TabbedPage
    {
		private object LoadListViewGroupHeaderTemplate ()
		{
			// The outer columns size to their content, and the middle column takes the remaining
			// width.
			var grid = new Grid
			{
				ColumnDefinitions =
				{
					new ColumnDefinition { Width = GridLength.Auto },
					new ColumnDefinition (),
					new ColumnDefinition { Width = GridLength.Auto },
				},
			};

			var expanderLabel = new Label
			{
				Text = "▸",
				FontSize = 48,
				VerticalOptions = LayoutOptions.Center,
				TextColor = AppTheme.Color,
			};
			// Swaps the arrow to ▾ while the bound IsExpanded value matches "True".
			var expandedTrigger = new DataTrigger (typeof (Label))
			{
				Binding = new Binding ("IsExpanded"),
				Value = "True",
			};
			expandedTrigger.Setters.Add (new Setter
			{
				Property = Label.TextProperty,
				Value = "▾",
			});
			expanderLabel.Triggers.Add (expandedTrigger);
			grid.Children.Add (expanderLabel);

			var headerLabel = new Label
			{
				HorizontalOptions = LayoutOptions.Start,
				VerticalOptions = LayoutOptions.Center,
				FontSize = Device.GetNamedSize (NamedSize.Large, typeof (Label)),
			};
			headerLabel.SetBinding (Label.TextProperty, new Binding ("Key",
				converter: (IValueConverter)LookupResource ("GroupKeyToStringConverter")));
			// Binding to "." passes the whole group context to the converter, with the alarm
			// colour as its parameter.
			headerLabel.SetBinding (Label.TextColorProperty, new Binding (".",
				converter: (IValueConverter)LookupResource ("GroupHeaderContextToContainsAlarmInstructionToColorConverter"),
				converterParameter: LookupResource ("AlarmInstructionColor")));
			Grid.SetColumn (headerLabel, 1);
			grid.Children.Add (headerLabel);

			var alarmLayout = new StackLayout
			{
				BackgroundColor = (Color)LookupResource ("AlarmInstructionColor"),
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.Center,
			};
			Grid.SetColumn (alarmLayout, 2);
			// Shown only when the converter reports an alarm instruction in the group.
			alarmLayout.SetBinding (VisualElement.IsVisibleProperty, new Binding (".",
				converter: (IValueConverter)LookupResource ("GroupHeaderContextToContainsAlarmInstructionConverter")));
			alarmLayout.Children.Add (new Image
			{
				Source = Images.AlarmInstructionIcon,
			});
			grid.Children.Add (alarmLayout);

			return grid;
		}

		private object LookupResource (string key)
		{
			// Page resources take precedence, and the application dictionary is the fallback.
			if (Resources != null && Resources.TryGetValue (key, out var value))
				return value;
			return Application.Current.Resources[key];
		}
	}
}
