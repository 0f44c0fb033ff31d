/*
 * Builds, in code, the list cell that shows one document item on this tabbed page. The cell is a
 * grid with a file icon, a name and a description, a confirm button, a notes editor and a
 * separator line. Each visual property and tap command is bound by property name to the item set
 * as the cell's BindingContext. Converters and the spacer colour come from FindResource, which
 * lets page resources take precedence over application resources.
 */
using Quavilix.Sorbet.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Quavilix.Sorbet.View.Controls;
using Quavilix.Sorbet.View.Interfaces;

namespace Quavilix.Sorbet.View
{
    public partial class SmartDocsView : TidyTabbedPage,  IToolbarPopulator
    {
        /// <summary>
        /// Checks the page's own Resources first and only then falls back to the application-wide
        /// dictionary, so a page-level entry overrides an app-level entry with the same key. The
        /// cast throws InvalidCastException if the stored value is not a T.
        /// </summary>
        private T FindResource<T>(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return (T)value;
            return (T)Application.Current.Resources[key];
        }

        /// <summary>
        /// Returns a new ViewCell with its own grid and recognizers on each call. No binding
        /// context is set here, so every binding below resolves against whatever item the cell is
        /// later given.
        /// </summary>
        private ViewCell LoadDocumentCell()
        {
            var cell = new ViewCell();

            var grid = new Grid();
            grid.SetBinding(VisualElement.OpacityProperty,
                new Binding("IsFake", converter: FindResource<IValueConverter>("BooleanToInvertedOpacityConverter")));
            // Rows 0 to 2 size to their content: name, description and notes. Row 3 is fixed at
            // one unit high for the separator. The columns are icon, flexible text area and
            // confirm button.
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            // This tap covers the whole grid and binds to PerformItemTapped. The icon and the
            // confirm image add their own recognizers for PerformOpen and PerformConfirm.
            var itemTap = new TapGestureRecognizer();
            itemTap.SetBinding(TapGestureRecognizer.CommandProperty, "PerformItemTapped");
            grid.GestureRecognizers.Add(itemTap);

            var fileImage = new TargetPlatformImage
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetColumn(fileImage, 0);
            // The row defaults to 0, and spanning two rows keeps the icon beside both the name and
            // the description.
            Grid.SetRowSpan(fileImage, 2);
            fileImage.SetBinding(VisualElement.BackgroundColorProperty,
                new Binding("BackgroundColour", converter: FindResource<IValueConverter>("StringToColorConverter")));
            fileImage.SetBinding(TargetPlatformImage.SourceProperty,
                new Binding("FileType", converter: FindResource<IValueConverter>("FileTypeToImageConverter")));
            var openTap = new TapGestureRecognizer();
            openTap.SetBinding(TapGestureRecognizer.CommandProperty, "PerformOpen");
            fileImage.GestureRecognizers.Add(openTap);
            grid.Children.Add(fileImage);

            var nameLabel = new Label
            {
                Font = Fonts.LargeFont,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                LineBreakMode = LineBreakMode.WordWrap,
                FontAttributes = FontAttributes.Bold
            };
            Grid.SetRow(nameLabel, 0);
            Grid.SetColumn(nameLabel, 1);
            nameLabel.SetBinding(Label.TextProperty, "Name");
            // Visibility is driven by the same Name property as the text, passed through
            // PopulatedStringToBooleanConverter.
            nameLabel.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("Name", converter: FindResource<IValueConverter>("PopulatedStringToBooleanConverter")));
            grid.Children.Add(nameLabel);

            var descriptionLabel = new Label
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                LineBreakMode = LineBreakMode.WordWrap,
                Font = Fonts.MediumFont
            };
            Grid.SetRow(descriptionLabel, 1);
            Grid.SetColumn(descriptionLabel, 1);
            descriptionLabel.SetBinding(Label.TextProperty, "Description");
            // This follows the same pattern as the name label, keyed on Description.
            descriptionLabel.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("Description", converter: FindResource<IValueConverter>("PopulatedStringToBooleanConverter")));
            grid.Children.Add(descriptionLabel);

            var confirmLayout = new StackLayout
            {
                BackgroundColor = AppTheme.Color,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.EndAndExpand
            };
            Grid.SetRow(confirmLayout, 0);
            Grid.SetRowSpan(confirmLayout, 2);
            Grid.SetColumn(confirmLayout, 2);
            // This uses the same converter as the grid's IsFake binding, but here it also passes
            // the parameter "0.5" as a string.
            confirmLayout.SetBinding(VisualElement.OpacityProperty,
                new Binding("PreviouslyConfirmed",
                    converter: FindResource<IValueConverter>("BooleanToInvertedOpacityConverter"),
                    converterParameter: "0.5"));
            var confirmImage = new Image();
            confirmImage.SetBinding(Image.SourceProperty, "ConfirmCommandImage");
            var confirmTap = new TapGestureRecognizer();
            confirmTap.SetBinding(TapGestureRecognizer.CommandProperty, "PerformConfirm");
            confirmImage.GestureRecognizers.Add(confirmTap);
            confirmLayout.Children.Add(confirmImage);
            grid.Children.Add(confirmLayout);

            var notesEditor = new ClearableEditor
            {
                HeightRequest = 50d
            };
            Grid.SetRow(notesEditor, 2);
            Grid.SetColumn(notesEditor, 0);
            // Row 2 spans all three columns, so the notes editor sits under the icon, the text and
            // the confirm button, and ShowNotes controls whether it is shown.
            Grid.SetColumnSpan(notesEditor, 3);
            notesEditor.SetBinding(ClearableEditor.EditorTextProperty, "Notes");
            notesEditor.SetBinding(VisualElement.IsVisibleProperty, "ShowNotes");
            grid.Children.Add(notesEditor);

            var spacer = new BoxView
            {
                BackgroundColor = FindResource<Color>("SpacerLineColor")
            };
            // The BoxView sits in the one-unit-high row 3 across every column, so it draws a thin
            // line in SpacerLineColor at the bottom of each cell.
            Grid.SetRow(spacer, 3);
            Grid.SetColumn(spacer, 0);
            Grid.SetColumnSpan(spacer, 3);
            grid.Children.Add(spacer);

            cell.View = grid;
            return cell;
        }
    }
}
