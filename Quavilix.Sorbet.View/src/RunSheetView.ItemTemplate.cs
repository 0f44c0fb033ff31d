/*
 * Builds the visual for one run-sheet row in code: a single-column grid of seven auto-height rows
 * holding three caption and value label pairs, then a row of action buttons. Text, commands,
 * opacity and visibility all come from bindings on the row's item. Fonts, colors, styles and
 * converters are looked up in the application resources by key. The template factory runs as soon
 * as it is created, so the method returns a finished cell rather than a reusable template.
 */
using Quavilix.Sorbet.MangoModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Quavilix.Sorbet.View
{
	public partial class RunSheetView : TabbedPage
	{
        /// <summary>
        /// Builds one run-sheet list cell; each item binds to its own visit object, so every
        /// binding path below names a property on that item.
        /// </summary>
        private object LoadListViewItemTemplate()
        {
            // Calling CreateContent on the new template runs the factory immediately, so the
            // result is the ListViewTemplateCell itself, and each call to this method builds a
            // fresh cell.
            return new DataTemplate(() =>
            {
                var cell = new Telerik.XamarinForms.DataControls.ListView.ListViewTemplateCell();

                // Only the left edge is padded, by 16 units; the top, right and bottom edges stay
                // at zero.
                var grid = new Grid { Padding = new Thickness(16.0, 0, 0, 0) };
                // Seven auto-height rows, indexed 0 to 6: rows 0, 2 and 4 hold captions, rows 1, 3
                // and 5 hold their values, and row 6 holds the buttons. A new child needs a
                // matching row added here.
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

                // Captions use the small named size and the SubTextColor resource. Each resource
                // key must exist and hold the cast type, or building the cell throws.
                var labelDescription = new Label
                {
                    FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                    TextColor = (Color)Application.Current.Resources["SubTextColor"],
                };
                labelDescription.SetBinding(Label.TextProperty, "DescriptionLabelText");
                grid.Children.Add(labelDescription, 0, 0);

                // Value labels use the medium size and TextColor, so each value stands out from
                // the caption in the row above it.
                var buttonDescription = new Label

                {
                    FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                    TextColor = (Color)Application.Current.Resources["TextColor"]
                };
                buttonDescription.SetBinding(Label.TextProperty, "DescriptionText");
                grid.Children.Add(buttonDescription, 0, 1);

                var labelAddress = new Label
                {
                    FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                    TextColor = (Color)Application.Current.Resources["SubTextColor"],
                };
                labelAddress.SetBinding(Label.TextProperty, "AddressLabelText");
                grid.Children.Add(labelAddress, 0, 2);

                var buttonAddress = new Label
                {
                    FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                    TextColor = (Color)Application.Current.Resources["TextColor"],
                };
                buttonAddress.SetBinding(Label.TextProperty, "AddressText");
                grid.Children.Add(buttonAddress, 0, 3);

                var labelType = new Label
                {
                    FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                    TextColor = (Color)Application.Current.Resources["SubTextColor"],
                };
                labelType.SetBinding(Label.TextProperty, "VisitTypeLabelText");
                grid.Children.Add(labelType, 0, 4);

                var buttonType = new Label
                {
                    FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                    TextColor = (Color)Application.Current.Resources["TextColor"],
                };
                buttonType.SetBinding(Label.TextProperty, "VisitTypeText");
                grid.Children.Add(buttonType, 0, 5);

                // CenterAndExpand centers the buttons horizontally within row 6.
                var buttons = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.CenterAndExpand };
                // The opacity of the whole button row follows IsFake through the inverted
                // converter. The opacity bindings on each button below apply on top of this.
                buttons.SetBinding(VisualElement.OpacityProperty, "IsFake",
                    converter: (IValueConverter)Application.Current.Resources["BooleanToInvertedOpacityConverter"]);


                var navigateButton = new Button { Style = (Style)Application.Current.Resources["NonGroupButtonStyle"], IsVisible = true };
                navigateButton.SetBinding(Button.TextProperty, "NavigateCommandText");
                navigateButton.SetBinding(Button.CommandProperty, "PerformNavigate");
                // The navigate button stays visible and keeps its command bound; only its opacity
                // tracks CanExecuteNavigate, with "0.5" passed to the converter as its parameter.
                navigateButton.SetBinding(VisualElement.OpacityProperty, new Binding("CanExecuteNavigate",
                    converter: (IValueConverter)Application.Current.Resources["BooleanToOpacityConverter"], converterParameter: "0.5"));
                // Each of the three buttons requests a width of 100 units.
                navigateButton.WidthRequest = 100;
                buttons.Children.Add(navigateButton);

                var callPatientButton = new Button() { Style = (Style)Application.Current.Resources["NonGroupButtonStyle"], IsVisible = true };
                callPatientButton.SetBinding(Button.TextProperty, "CallCommandText");
                callPatientButton.SetBinding(Button.CommandProperty, "PerformCall");
                callPatientButton.SetBinding(VisualElement.OpacityProperty, new Binding("CanExecuteCall",
                    converter: (IValueConverter)Application.Current.Resources["BooleanToOpacityConverter"], converterParameter: "0.5"));
                callPatientButton.WidthRequest = 100;
                buttons.Children.Add(callPatientButton);

                var startJobButton = new Button() { Style = (Style)Application.Current.Resources["NonGroupButtonStyle"] };
                startJobButton.SetBinding(Button.TextProperty, "StartRunSheetJobCommandText");
                startJobButton.SetBinding(Button.CommandProperty, "PerformStartRunSheetJob");
                // Unlike the other two buttons, start-job is hidden outright, because IsVisible
                // binds directly to the boolean CanExecuteStartRunSheetJob.
                startJobButton.SetBinding(VisualElement.IsVisibleProperty, "CanExecuteStartRunSheetJob");
                startJobButton.WidthRequest = 100;
                buttons.Children.Add(startJobButton);

                // The buttons go into the last row, index 6, and the filled grid becomes the
                // cell's view.
                grid.Children.Add(buttons, 0, 6);
                cell.View = grid;
                return cell;
            }).CreateContent();
        }
	}
}
