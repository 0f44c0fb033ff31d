/*
 * Builds, in code, the list cell for one roster item of the RostersView page: a six-row,
 * three-column Grid whose child views bind to properties of the item's binding context.
 * LoadDataTemplate places a type icon on the left, detail, status and notes rows in the middle and
 * a toggle-state button on the right, then wraps the grid in a ViewCell. Helpers build the
 * repeated pieces: detail labels, the IsFake-driven opacity binding, tap recognizers bound to
 * command paths, and resource lookups. Resources are looked up by key in the page's dictionary
 * first, then in the application's.
 */
using Xamarin.Forms;

namespace Quavilix.Sorbet.View
{
    public partial class RostersView : TabbedPage
    {
        /// <summary>
        /// Holds the owning page only so that FindResource can search its Resources before the
        /// application-wide ones.
        /// </summary>
        private sealed class RosterItemTemplate
        {
            private readonly RostersView page;

            internal RosterItemTemplate(RostersView page)
            {
                this.page = page;
            }

            /// <summary>
            /// Each call builds a new Grid and returns it wrapped in a ViewCell, so no views are
            /// shared between cells. Every binding here resolves against the cell's binding
            /// context, the roster item.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var grid = new Grid
                {
                    Padding = new Thickness(5, 15, 5, 15),
                    RowSpacing = 3,
                    BackgroundColor = (Color)FindResource("ListViewItemBackgroundColor")
                };
                // A tap anywhere on the cell runs the PerformRosterTapped command. The notes area
                // and the toggle image add their own recognizers for their own commands.
                grid.GestureRecognizers.Add(Tap("PerformRosterTapped"));

                // Rows 0 to 3 hold details, row 4 the status and row 5 the notes. Columns are auto
                // for the icon, star for the middle text and auto for the toggle.
                for (var row = 0; row < 6; row++)
                {
                    grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                }
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

                // Roster type icon and optional label
                var typeStack = new StackLayout
                {
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.CenterAndExpand
                };
                Grid.SetRow(typeStack, 0);
                Grid.SetColumn(typeStack, 0);
                // The icon spans rows 0 to 4, so row 5 of column 0 stays empty beside the notes.
                Grid.SetRowSpan(typeStack, 5);

                var downloadStack = new StackLayout
                {
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                // The icon's backdrop colour follows DownloadStatus. The backdrop is hidden
                // whenever IsFake is true.
                downloadStack.SetBinding(VisualElement.BackgroundColorProperty,
                    new Binding("DownloadStatus", converter: Converter("RosterDownloadStatusToBackgroundColorConverter")));
                downloadStack.SetBinding(VisualElement.IsVisibleProperty,
                    new Binding("IsFake", converter: Converter("BooleanToInvertedBooleanConverter")));

                var typeImage = new Image
                {
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.CenterAndExpand
                };
                typeImage.SetBinding(Image.SourceProperty, "RosterTypeImage");
                // Passes IsFake through a converter to set the icon's opacity.
                typeImage.SetBinding(VisualElement.OpacityProperty, FakeOpacity());
                downloadStack.Children.Add(typeImage);
                typeStack.Children.Add(downloadStack);

                var sinLabel = new Label
                {
                    Font = Fonts.SmallFont,
                    TextColor = (Color)FindResource("TextColor"),
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    LineBreakMode = LineBreakMode.WordWrap
                };
                sinLabel.SetBinding(Label.TextProperty, "LocationSin");
                // Whether the LocationSin text shows depends on the item's Type, passed through a
                // converter.
                sinLabel.SetBinding(VisualElement.IsVisibleProperty,
                    new Binding("Type", converter: Converter("RosterTypeToBooleanConverter")));
                sinLabel.SetBinding(VisualElement.OpacityProperty, FakeOpacity());
                typeStack.Children.Add(sinLabel);
                grid.Children.Add(typeStack);

                // Roster details
                grid.Children.Add(DetailLabel("LocationName", Fonts.LargeFont, LayoutOptions.Start, 0));
                // Shared styling comes from DetailLabel, so only the bound path, font, vertical
                // alignment and row differ. For example, LocationTown goes in row 1 and is aligned
                // to the bottom.
                grid.Children.Add(DetailLabel("LocationTown", Fonts.SmallFont, LayoutOptions.End, 1));
                grid.Children.Add(DetailLabel("ServiceNameText", Fonts.SmallFont, LayoutOptions.End, 2));
                grid.Children.Add(DetailLabel("DateTimeDurationText", Fonts.SmallFont, LayoutOptions.End, 3));

                var statusLabel = new Label
                {
                    Font = Fonts.SmallFont,
                    VerticalOptions = LayoutOptions.End
                };
                Grid.SetRow(statusLabel, 4);
                Grid.SetColumn(statusLabel, 1);
                statusLabel.SetBinding(Label.TextProperty, "RosterStatusText");
                // Both the text colour and the background colour come from the same Status value,
                // through two different converters.
                statusLabel.SetBinding(Label.TextColorProperty,
                    new Binding("Status", converter: Converter("RosterStatusToTextColorConverter")));
                statusLabel.SetBinding(VisualElement.OpacityProperty, FakeOpacity());
                statusLabel.SetBinding(VisualElement.BackgroundColorProperty,
                    new Binding("Status", converter: Converter("RosterStatusToBackgroundColorConverter")));
                grid.Children.Add(statusLabel);

                // Notes
                var notesStack = new StackLayout();
                Grid.SetRow(notesStack, 5);
                Grid.SetColumn(notesStack, 1);
                notesStack.SetBinding(VisualElement.OpacityProperty, FakeOpacity());
                // Taps on the notes area run PerformDisplayNotes.
                notesStack.GestureRecognizers.Add(Tap("PerformDisplayNotes"));

                var noteLabel = new Label
                {
                    Font = Fonts.SmallFont,
                    TextColor = (Color)FindResource("TextColor"),
                    LineBreakMode = LineBreakMode.TailTruncation,
                    VerticalOptions = LayoutOptions.End,
                    FontAttributes = FontAttributes.Bold
                };
                noteLabel.SetBinding(Label.TextProperty, "NoteTitle");
                notesStack.Children.Add(noteLabel);
                grid.Children.Add(notesStack);

                // Toggle state button
                var toggleStack = new StackLayout
                {
                    BackgroundColor = AppTheme.Color,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                Grid.SetRow(toggleStack, 0);
                Grid.SetColumn(toggleStack, 2);
                // The toggle spans all six rows, the full height of the cell.
                Grid.SetRowSpan(toggleStack, 6);
                toggleStack.SetBinding(VisualElement.IsVisibleProperty,
                    new Binding("IsFake", converter: Converter("BooleanToInvertedBooleanConverter")));
                // Opacity comes from CanExecuteToggleState. The converter receives the parameter
                // as the string "0.5", not as a number.
                toggleStack.SetBinding(VisualElement.OpacityProperty,
                    new Binding("CanExecuteToggleState", converter: Converter("BooleanToOpacityConverter"), converterParameter: "0.5"));

                var toggleImage = new Image
                {
                    StyleId = "ToggleStateCommandImage"
                };
                toggleImage.SetBinding(Image.SourceProperty, "ToggleStateCommandImage");
                // The recognizer sits on the image, not on toggleStack, so only taps on the image
                // itself run PerformToggleState.
                toggleImage.GestureRecognizers.Add(Tap("PerformToggleState"));
                toggleStack.Children.Add(toggleImage);
                grid.Children.Add(toggleStack);

                return new ViewCell { View = grid };
            }

            /// <summary>
            /// Builds a middle-column text label bound to path, with its row and vertical alignment
            /// supplied by the caller. It is faded by the same IsFake rule as the other views.
            /// </summary>
            private Label DetailLabel(string path, Font font, LayoutOptions verticalOptions, int row)
            {
                var label = new Label
                {
                    Font = font,
                    TextColor = (Color)FindResource("TextColor"),
                    VerticalOptions = verticalOptions
                };
                Grid.SetRow(label, row);
                Grid.SetColumn(label, 1);
                label.SetBinding(Label.TextProperty, path);
                label.SetBinding(VisualElement.OpacityProperty, FakeOpacity());
                return label;
            }

            /// <summary>
            /// Returns a new Binding on each call, so each view gets its own instance rather than
            /// sharing one.
            /// </summary>
            private Binding FakeOpacity()
            {
                return new Binding("IsFake", converter: Converter("BooleanToInvertedOpacityConverter"));
            }

            /// <summary>
            /// Static because it needs no resources. It only binds Command to commandPath on the
            /// binding context.
            /// </summary>
            private static TapGestureRecognizer Tap(string commandPath)
            {
                var tap = new TapGestureRecognizer();
                tap.SetBinding(TapGestureRecognizer.CommandProperty, commandPath);
                return tap;
            }

            private IValueConverter Converter(string key)
            {
                // The direct cast throws if the resource under key is not an IValueConverter.
                return (IValueConverter)FindResource(key);
            }

            private object FindResource(string key)
            {
                object value;
                // The null-conditional test falls through to the application dictionary when page
                // or its Resources is null, or when the key is absent there.
                if (page?.Resources != null && page.Resources.TryGetValue(key, out value))
                {
                    return value;
                }
                // Lookup of a key found in neither dictionary is left to the application
                // dictionary's indexer.
                return Application.Current.Resources[key];
            }
        }
    }
}
