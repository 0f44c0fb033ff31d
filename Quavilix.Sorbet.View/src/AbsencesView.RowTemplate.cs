/*
 * Builds in code the cell for one absence row: a ViewCell around a five-row, two-column grid whose
 * image and labels bind to properties of the row's binding context. LoadDataTemplate first
 * resolves two converters and the text colour through FindResource, which checks the page's
 * resources before the application's. It then assembles the grid, using CreateDateGrid for the
 * from and to lines and CreateLabel for every label. Each element bound to IsFake runs it through
 * the same inverted-opacity converter.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Quavilix.Sorbet.View {
    public partial class AbsencesView : TabbedPage {

        internal object LoadDataTemplate() {
            // These are resolved once and shared by every binding below; a resource of another
            // type makes these casts throw.
            var invertedOpacityConverter = (IValueConverter)FindResource("BooleanToInvertedOpacityConverter");
            var populatedStringConverter = (IValueConverter)FindResource("PopulatedStringToBooleanConverter");
            var textColor = (Color)FindResource("TextColor");

            var grid = new Grid {
                Padding = new Thickness(5, 15, 5, 15),
                RowSpacing = 3
            };

            var tapGestureRecognizer = new TapGestureRecognizer();
            // The command path is resolved against each row's own binding context, so every row
            // invokes its own item's command.
            tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, "PerformAbsenceTapped");
            grid.GestureRecognizers.Add(tapGestureRecognizer);

            // Five auto-height rows hold, in order, the from line, to line, status, description
            // and status detail.
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            // Column 0 is sized to the image; column 1 takes all remaining width.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            var imageLayout = new StackLayout {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetRow(imageLayout, 0);
            Grid.SetColumn(imageLayout, 0);
            // The image spans rows 0 to 2, beside the from, to and status lines; rows 3 and 4
            // leave column 0 empty.
            Grid.SetRowSpan(imageLayout, 3);

            var absenceTypeImage = new Image {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            absenceTypeImage.SetBinding(Image.SourceProperty, "AbsenceTypeImage");
            // IsFake entries are shown at the opacity the converter returns for true, the same as
            // every other element bound to it.
            absenceTypeImage.SetBinding(VisualElement.OpacityProperty, "IsFake", converter: invertedOpacityConverter);
            imageLayout.Children.Add(absenceTypeImage);
            grid.Children.Add(imageLayout);

            var fromGrid = CreateDateGrid("FromPrefixText", "FromText", textColor, invertedOpacityConverter);
            Grid.SetRow(fromGrid, 0);
            Grid.SetColumn(fromGrid, 1);
            grid.Children.Add(fromGrid);

            var toGrid = CreateDateGrid("ToPrefixText", "ToText", textColor, invertedOpacityConverter);
            Grid.SetRow(toGrid, 1);
            Grid.SetColumn(toGrid, 1);
            grid.Children.Add(toGrid);

            var statusLabel = CreateLabel("AbsenceStatusText", textColor, LayoutOptions.End);
            Grid.SetRow(statusLabel, 2);
            Grid.SetColumn(statusLabel, 1);
            statusLabel.SetBinding(VisualElement.OpacityProperty, "IsFake", converter: invertedOpacityConverter);
            grid.Children.Add(statusLabel);

            var descriptionLabel = CreateLabel("DescriptionText", textColor, LayoutOptions.End);
            Grid.SetRow(descriptionLabel, 3);
            Grid.SetColumn(descriptionLabel, 1);
            // The description label's visibility comes from its own text, through the
            // populated-string converter.
            descriptionLabel.SetBinding(VisualElement.IsVisibleProperty, "DescriptionText", converter: populatedStringConverter);
            descriptionLabel.SetBinding(VisualElement.OpacityProperty, "IsFake", converter: invertedOpacityConverter);
            grid.Children.Add(descriptionLabel);

            var statusDetailLabel = CreateLabel("AbsenceStatusDetailText", textColor, LayoutOptions.End);
            Grid.SetRow(statusDetailLabel, 4);
            Grid.SetColumn(statusDetailLabel, 1);
            // Same pattern as the description: the detail label is visible or hidden according to
            // its text.
            statusDetailLabel.SetBinding(VisualElement.IsVisibleProperty, "AbsenceStatusDetailText", converter: populatedStringConverter);
            statusDetailLabel.SetBinding(VisualElement.OpacityProperty, "IsFake", converter: invertedOpacityConverter);
            grid.Children.Add(statusDetailLabel);

            var cell = new ViewCell();
            // The grid is the ViewCell's whole content, and the cell is returned as a plain
            // object.
            cell.View = grid;
            return cell;
        }

        /// <summary>
        /// Puts a prefix and a value side by side in one row, splitting the width 1:2. For example,
        /// 300 units of width give 100 to the prefix and 200 to the date. Opacity is bound on this
        /// inner grid, so both labels dim together.
        /// </summary>
        private Grid CreateDateGrid(string prefixPath, string textPath, Color textColor, IValueConverter invertedOpacityConverter) {
            var dateGrid = new Grid();
            dateGrid.SetBinding(VisualElement.OpacityProperty, "IsFake", converter: invertedOpacityConverter);
            dateGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            dateGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            dateGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });

            var prefixLabel = CreateLabel(prefixPath, textColor, LayoutOptions.Start);
            Grid.SetRow(prefixLabel, 0);
            Grid.SetColumn(prefixLabel, 0);
            dateGrid.Children.Add(prefixLabel);

            var textLabel = CreateLabel(textPath, textColor, LayoutOptions.Start);
            Grid.SetRow(textLabel, 0);
            Grid.SetColumn(textLabel, 1);
            dateGrid.Children.Add(textLabel);

            return dateGrid;
        }

        /// <summary>
        /// The text is bound to the given path, with a shared medium font and the resolved colour.
        /// The outer rows pass End for verticalOptions; the date grids pass Start.
        /// </summary>
        private static Label CreateLabel(string textPath, Color textColor, LayoutOptions verticalOptions) {
            var label = new Label();
            label.SetBinding(Label.TextProperty, textPath);
            label.Font = Fonts.MediumFont;
            label.TextColor = textColor;
            label.VerticalOptions = verticalOptions;
            return label;
        }

        private object FindResource(string key) {
            object value;
            // Page resources are checked first, so a page-level key overrides an application-level
            // one with the same name.
            if (Resources != null && Resources.TryGetValue(key, out value)) {
                return value;
            }
            // A key found in neither dictionary fails here rather than returning null.
            return Application.Current.Resources[key];
        }
    }
}
