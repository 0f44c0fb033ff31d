/*
 * Builds, in code, the list cell that shows one document on this tabbed page. The cell is a
 * four-row, three-column grid holding a file-type image, name and description labels, a confirm
 * button, a notes entry and a divider line. Each of these takes its values and tap commands from
 * bindings without an explicit source, so each path resolves against the item the cell is bound
 * to. Colours and converters come from GetResource, which checks the page's own resources before
 * the application's.
 */
using System;
using Xamarin.Forms;
using Quavilix.Sorbet.View.Controls;
using Quavilix.Sorbet.View.Interfaces;

namespace Quavilix.Sorbet.View
{
    public partial class SmartDocsView : TidyTabbedPage, IToolbarPopulator
    {
        /// <summary>
        /// Each call builds a new ViewCell and control tree, so nothing is shared between cells.
        /// The result is returned typed as object.
        /// </summary>
        private object LoadDocumentTemplate()
        {
            var viewCell = new ViewCell();

            // Rows 0 and 1 hold the name and description beside the image, and row 2 holds the
            // notes entry. Row 3 holds a divider of fixed height 1. Columns 0 and 2 size to the
            // image and confirm button, and column 1 takes the remaining width.
            var grid = new Grid
            {
                RowSpacing = 0,
                BackgroundColor = (Color)GetResource("ListViewItemBackgroundColor"),
                RowDefinitions =
                {
                    new RowDefinition
                    {
                        // ConvertFromInvariantString parses the same text XAML uses. "Auto" sizes
                        // the row to its content, "*" takes the leftover space, and "1" is an
                        // absolute size of one unit.
                        Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("Auto"),
                    },
                    new RowDefinition
                    {
                        Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("Auto"),
                    },
                    new RowDefinition
                    {
                        Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("Auto"),
                    },
                    new RowDefinition
                    {
                        Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("1"),
                    },
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition
                    {
                        Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("Auto"),
                    },
                    new ColumnDefinition
                    {
                        Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("*"),
                    },
                    new ColumnDefinition
                    {
                        Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("Auto"),
                    },
                },
            };
            // The whole row's opacity follows the item's IsFake value through the named converter,
            // so flagged items can be drawn differently without changing their content.
            grid.SetBinding(VisualElement.OpacityProperty, new Binding
            {
                Path = "IsFake",
                Converter = (IValueConverter)GetResource("BooleanToInvertedOpacityConverter"),
            });

            // A tap anywhere on the grid runs PerformItemTapped. The image and confirm button add
            // their own recognizers bound to PerformOpen and PerformConfirm.
            var itemTapped = new TapGestureRecognizer();
            itemTapped.SetBinding(TapGestureRecognizer.CommandProperty, new Binding
            {
                Path = "PerformItemTapped",
            });
            grid.GestureRecognizers.Add(itemTapped);

            var fileTypeImage = new TargetPlatformImage
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
            };
            Grid.SetColumn(fileTypeImage, 0);
            // Spanning rows 0 and 1 lets the icon sit beside both labels instead of stretching
            // only the name row.
            Grid.SetRowSpan(fileTypeImage, 2);
            fileTypeImage.SetBinding(VisualElement.BackgroundColorProperty, new Binding
            {
                Path = "BackgroundColour",
                Converter = (IValueConverter)GetResource("StringToColorConverter"),
            });
            fileTypeImage.SetBinding(TargetPlatformImage.SourceProperty, new Binding
            {
                Path = "FileType",
                Converter = (IValueConverter)GetResource("FileTypeToImageConverter"),
            });
            var openTapped = new TapGestureRecognizer();
            openTapped.SetBinding(TapGestureRecognizer.CommandProperty, new Binding
            {
                Path = "PerformOpen",
            });
            fileTypeImage.GestureRecognizers.Add(openTapped);
            grid.Children.Add(fileTypeImage);

            var nameLabel = new Label
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                LineBreakMode = LineBreakMode.WordWrap,
                FontAttributes = (FontAttributes)new FontAttributesConverter().ConvertFromInvariantString("Bold"),
                HeightRequest = 100,
            };
            Grid.SetRow(nameLabel, 0);
            Grid.SetColumn(nameLabel, 1);
            nameLabel.SetBinding(Label.TextProperty, new Binding
            {
                Path = "Name",
            });
            nameLabel.SetValue(Label.FontProperty, Fonts.LargeFont);
            // Visibility is bound to the same Name path through a converter. When the label is
            // hidden, the Auto height of row 0 lets that row shrink.
            nameLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding
            {
                Path = "Name",
                Converter = (IValueConverter)GetResource("PopulatedStringToBooleanConverter"),
            });
            grid.Children.Add(nameLabel);

            var descriptionLabel = new Label
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                LineBreakMode = LineBreakMode.WordWrap,
                HeightRequest = 120,
            };
            Grid.SetRow(descriptionLabel, 1);
            Grid.SetColumn(descriptionLabel, 1);
            descriptionLabel.SetBinding(Label.TextProperty, new Binding
            {
                Path = "Description",
            });
            descriptionLabel.SetValue(Label.FontProperty, Fonts.MediumFont);
            // The description uses the same visibility pattern on row 1, so either label can be
            // hidden independently of the other.
            descriptionLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding
            {
                Path = "Description",
                Converter = (IValueConverter)GetResource("PopulatedStringToBooleanConverter"),
            });
            grid.Children.Add(descriptionLabel);

            var confirmLayout = new StackLayout
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
            };
            Grid.SetRow(confirmLayout, 0);
            Grid.SetRowSpan(confirmLayout, 2);
            Grid.SetColumn(confirmLayout, 2);
            // The string "0.5" is passed as ConverterParameter, and the converter combines it with
            // PreviouslyConfirmed to produce the background colour behind the confirm image.
            confirmLayout.SetBinding(VisualElement.BackgroundColorProperty, new Binding
            {
                Path = "PreviouslyConfirmed",
                Converter = (IValueConverter)GetResource("BooleanToInvertedOpacityAppThemeColorConverter"),
                ConverterParameter = "0.5",
            });
            var confirmImage = new TargetPlatformImage();
            confirmImage.SetBinding(TargetPlatformImage.SourceProperty, new Binding
            {
                Path = "ConfirmCommandImage",
            });
            var confirmTapped = new TapGestureRecognizer();
            confirmTapped.SetBinding(TapGestureRecognizer.CommandProperty, new Binding
            {
                Path = "PerformConfirm",
            });
            confirmImage.GestureRecognizers.Add(confirmTapped);
            confirmLayout.Children.Add(confirmImage);
            grid.Children.Add(confirmLayout);

            // The entry spans all three columns of row 2. It binds ClearableEntry's own EntryText
            // and EntryPlaceholder properties, and ShowNotes decides whether it is visible.
            var notesEntry = new ClearableEntry();
            Grid.SetRow(notesEntry, 2);
            Grid.SetColumn(notesEntry, 0);
            Grid.SetColumnSpan(notesEntry, 3);
            notesEntry.SetBinding(ClearableEntry.EntryTextProperty, new Binding
            {
                Path = "Notes",
            });
            notesEntry.SetBinding(ClearableEntry.EntryPlaceholderProperty, new Binding
            {
                Path = "NotesPlaceholder",
            });
            notesEntry.SetBinding(VisualElement.IsVisibleProperty, new Binding
            {
                Path = "ShowNotes",
            });
            grid.Children.Add(notesEntry);

            // No height is requested here, so the divider's thickness comes from row 3's fixed
            // height of 1. Spanning three columns makes the line run the full width.
            var spacerLine = new BoxView
            {
                BackgroundColor = (Color)GetResource("SpacerLineColor"),
            };
            Grid.SetRow(spacerLine, 3);
            Grid.SetColumn(spacerLine, 0);
            Grid.SetColumnSpan(spacerLine, 3);
            grid.Children.Add(spacerLine);

            // The grid becomes the cell's only view. The controls are wired through bindings
            // alone, so they need no further references after this point.
            viewCell.View = grid;

            return viewCell;
        }

        /// <summary>
        /// Resolves a resource key, preferring this page's dictionary. For example, a key defined
        /// only at application level misses here and is found by the fallback.
        /// </summary>
        private object GetResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;

            // The ResourceDictionary indexer throws KeyNotFoundException when the key exists in
            // neither dictionary, so every key used above must be defined somewhere.
            return Application.Current.Resources[key];
        }
    }
}
