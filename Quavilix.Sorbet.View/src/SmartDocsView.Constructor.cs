/*
 * Sets up the page and gives its result list a row template built in code. The constructor loads
 * the markup first, then assigns the template. The template's factory runs for each cell the list
 * creates. Each cell is a grid whose children bind to the item's properties, and several of those
 * bindings pass through converters that FindResource looks up by key. Page resources win over
 * application resources for the same key. Taps on the row, its icon and its confirm image go to
 * separate commands on the item.
 */
using Quavilix.Sorbet.View;
using Quavilix.Sorbet.View.Controls;
using Quavilix.Sorbet.View.Interfaces;
using Xamarin.Forms;

namespace Quavilix.Sorbet.View
{
    public partial class SmartDocsView : TidyTabbedPage, IToolbarPopulator
    {
        public SmartDocsView ()
		{
			InitializeComponent ();

            // LoadDataTemplate uses ListResults and the page resources, so it runs after
            // InitializeComponent.
            LoadDataTemplate();
		}

        private object FindResource(string key)
        {
            // The page dictionary is checked first, so a key defined there shadows the same key at
            // application level. The application indexer is used with no check, so a key found in
            // neither dictionary fails there rather than yielding null.
            if (this.Resources != null && this.Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current.Resources[key];
        }

        private IValueConverter GetConverter(string key)
        {
            // A resource that is not an IValueConverter makes this cast throw.
            return (IValueConverter)FindResource(key);
        }

        private void LoadDataTemplate()
        {
            // The factory runs once for each cell the list creates, so converters and the spacer
            // colour are looked up again for every cell.
            this.ListResults.ItemTemplate = new DataTemplate(() =>
            {
                var root = new Grid { RowSpacing = 0 };
                // The whole row's opacity follows IsFake through the inverted-opacity converter.
                root.SetBinding(VisualElement.OpacityProperty, new Binding("IsFake", converter: GetConverter("BooleanToInvertedOpacityConverter")));
                // The first three auto-height rows hold the name, the description and the notes.
                // The fourth row is one unit high and holds the separator line.
                root.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                root.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto});
                root.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                root.RowDefinitions.Add(new RowDefinition { Height = 1 });
                // There are three columns: the icon, the stretching text column and the confirm
                // area at the end.
                root.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                root.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                root.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                // This recogniser covers the whole row. The icon and the confirm image carry their
                // own recognisers with separate commands.
                var itemTapped = new TapGestureRecognizer();
                itemTapped.SetBinding(TapGestureRecognizer.CommandProperty, "PerformItemTapped");
                root.GestureRecognizers.Add(itemTapped);

                var imageIcon = new Controls.TargetPlatformImage { VerticalOptions = LayoutOptions.FillAndExpand, HorizontalOptions = LayoutOptions.CenterAndExpand };
                Grid.SetColumn(imageIcon, 0);
                // The icon spans rows 0 and 1, so it sits beside both the name and the
                // description.
                Grid.SetRowSpan(imageIcon, 2);
                imageIcon.SetBinding(VisualElement.BackgroundColorProperty, new Binding("BackgroundColour", converter: GetConverter("StringToColorConverter")));
                imageIcon.SetBinding(TargetPlatformImage.SourceProperty, new Binding("FileType", converter: GetConverter("FileTypeToImageConverter")));
                var openTapped = new TapGestureRecognizer();
                openTapped.SetBinding(TapGestureRecognizer.CommandProperty, "PerformOpen");
                imageIcon.GestureRecognizers.Add(openTapped);

                root.Children.Add(imageIcon);

                var lblName = new Label { Font = Fonts.LargeFont, VerticalOptions = LayoutOptions.CenterAndExpand, LineBreakMode = LineBreakMode.WordWrap };
                Grid.SetRow(lblName, 0);
                Grid.SetColumn(lblName, 1);
                lblName.SetBinding(Label.TextProperty, "Name");
                // The label is hidden when the converter turns Name into false. Its auto-height
                // row then has no visible content.
                lblName.SetBinding(VisualElement.IsVisibleProperty, new Binding("Name", converter: GetConverter("PopulatedStringToBooleanConverter")));
                lblName.FontAttributes = FontAttributes.Bold;

                root.Children.Add(lblName);

                var lblDescription = new Label { VerticalOptions = LayoutOptions.CenterAndExpand, LineBreakMode = LineBreakMode.WordWrap, Font = Fonts.MediumFont };
                Grid.SetRow(lblDescription, 1);
                Grid.SetColumn(lblDescription, 1);
                lblDescription.SetBinding(Label.TextProperty, "Description");
                lblDescription.SetBinding(VisualElement.IsVisibleProperty, new Binding("Description", converter: GetConverter("PopulatedStringToBooleanConverter")));

                root.Children.Add(lblDescription);

                var layout = new StackLayout { VerticalOptions = LayoutOptions.FillAndExpand, HorizontalOptions = LayoutOptions.EndAndExpand };
                Grid.SetRow(layout, 0);
                Grid.SetRowSpan(layout, 2);
                Grid.SetColumn(layout, 2);
                // The background and the opacity both depend on PreviouslyConfirmed, and each
                // converter receives "0.5" as its parameter.
                layout.SetBinding(VisualElement.BackgroundColorProperty, new Binding("PreviouslyConfirmed", converter: GetConverter("BooleanToInvertedOpacityAppThemeColorConverter"), converterParameter: "0.5"));
                layout.SetBinding(VisualElement.OpacityProperty, new Binding("PreviouslyConfirmed", converter: GetConverter("BooleanToInvertedOpacityConverter"), converterParameter: "0.5"));
                var confirmImage = new TargetPlatformImage();
                confirmImage.SetBinding(TargetPlatformImage.SourceProperty, "ConfirmCommandImage");
                var confirmTapped = new TapGestureRecognizer();
                confirmTapped.SetBinding(TapGestureRecognizer.CommandProperty, "PerformConfirm");
                confirmImage.GestureRecognizers.Add(confirmTapped);
                layout.Children.Add(confirmImage);

                root.Children.Add(layout);

                // The notes entry spans all three columns under the text. Its visibility comes
                // straight from ShowNotes, with no converter.
                var txtNotes = new ClearableEntry();
                Grid.SetRow(txtNotes, 2);
                Grid.SetColumn(txtNotes, 0);
                Grid.SetColumnSpan(txtNotes, 3);
                txtNotes.SetBinding(ClearableEntry.EntryTextProperty, "Notes");
                txtNotes.SetBinding(ClearableEntry.EntryPlaceholderProperty, "NotesPlaceholder");
                txtNotes.SetBinding(VisualElement.IsVisibleProperty, "ShowNotes");

                root.Children.Add(txtNotes);

                // The cast requires the SpacerLineColor resource to be a Color. Any other type
                // throws while the cell is being built.
                var spacer = new BoxView { BackgroundColor = (Color)FindResource("SpacerLineColor") };
                Grid.SetRow(spacer, 3);
                Grid.SetColumn(spacer, 0);
                Grid.SetColumnSpan(spacer, 3);

                root.Children.Add(spacer);

                return new ViewCell { View = root };
            });
        }
    }
}
