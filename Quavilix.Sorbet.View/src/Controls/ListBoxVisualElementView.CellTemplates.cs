/*
 * Builds the item visuals for ListBoxVisualElementView: either a plain text cell, or a two-column
 * row with the item's Value text and a tappable selection image, wrapped in a ViewCell or returned
 * as a bare Grid. Each LoadDataTemplate call creates fresh controls and binds them by property
 * name to the item's binding context (Value, IsSelectedImage, PerformItemTapped). Row background
 * colours come from FindStaticResource, which searches parentValues before the application
 * resources, so parentValues must be set before LoadDataTemplate runs for local overrides to
 * apply.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Quavilix.Sorbet.View.Controls
{
    public partial class ListBoxVisualElementView : Frame
    {
        void __InitComponentRuntime()
        {
            this.LoadFromXaml(typeof(ListBoxVisualElementView));
        }

        /// <summary>
        /// Scans parentValues in array order and returns the first match, so earlier elements
        /// override later ones. Entries that are not VisualElements, or that have no Resources, are
        /// skipped. If parentValues is null or nothing matches, the key is read from
        /// Application.Current.Resources.
        /// </summary>
        private static object FindStaticResource(object[] parentValues, string key)
        {
            if (parentValues != null)
            {
                foreach (var element in parentValues)
                {
                    if (element is VisualElement visual && visual.Resources != null && visual.Resources.TryGetValue(key, out var value))
                        return value;
                }
            }
            return Application.Current.Resources[key];
        }

        sealed class ValueTextCellTemplate
        {
            /// <summary>
            /// Resource scope searched by FindStaticResource. It stays null unless whoever creates
            /// the template assigns it.
            /// </summary>
            internal object[] parentValues;
            internal Quavilix.Sorbet.View.Controls.ListBoxVisualElementView root;
            public ValueTextCellTemplate()
            {
            }
            internal object LoadDataTemplate()
            {
                var textCell = new TextCell();
                // Bound by name to the item's Value property, so an item without that property
                // shows empty text.
                textCell.SetBinding(TextCell.TextProperty, "Value");
                textCell.TextColor = Color.Black;
                return textCell;
            }
        }

        sealed class SelectableViewCellTemplate
        {
            internal object[] parentValues;
            internal Quavilix.Sorbet.View.Controls.ListBoxVisualElementView root;
            public SelectableViewCellTemplate()
            {
            }
            internal object LoadDataTemplate()
            {
                // The looked-up resource is cast to Color, so a resource of any other type throws
                // InvalidCastException here. UWP rows get no margin, while other platforms indent
                // 15 units on the left.
                var grid = new Grid
                {
                    BackgroundColor = (Color)FindStaticResource(parentValues, "ListViewItemBackgroundColor"),
                    Margin = Device.RuntimePlatform == Device.UWP ? new Thickness(0) : new Thickness(15, 0, 0, 0)
                };
                // Column 0 stretches over the remaining width for the value text, and column 1 is
                // sized to the selection image.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

                var valueLabel = new Label();
                valueLabel.SetBinding(Label.TextProperty, "Value");
                var valueLayout = new StackLayout { VerticalOptions = LayoutOptions.CenterAndExpand };
                valueLayout.Children.Add(valueLabel);
                // Added without Grid.SetColumn, so it sits in column 0.
                grid.Children.Add(valueLayout);

                var selectionLayout = new StackLayout
                {
                    BackgroundColor = AppTheme.Color,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.EndAndExpand
                };
                Grid.SetColumn(selectionLayout, 1);
                var selectionImage = new TargetPlatformImage { VerticalOptions = LayoutOptions.Center };
                selectionImage.SetBinding(TargetPlatformImage.SourceProperty, "IsSelectedImage");
                var tapGesture = new TapGestureRecognizer();
                // The command is resolved on the item, so tapping the image runs that item's
                // PerformItemTapped. Taps elsewhere on the row are not handled by this recognizer.
                tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, "PerformItemTapped");
                selectionImage.GestureRecognizers.Add(tapGesture);
                selectionLayout.Children.Add(selectionImage);
                grid.Children.Add(selectionLayout);

                // Wrapping the grid in a ViewCell lets the row be used where a Cell is required.
                return new ViewCell { View = grid };
            }
        }

        sealed class SelectableGridTemplate
        {
            internal object[] parentValues;
            internal Quavilix.Sorbet.View.Controls.ListBoxVisualElementView root;
            public SelectableGridTemplate()
            {
            }
            /// <summary>
            /// Builds the same row as SelectableViewCellTemplate but returns the Grid itself
            /// instead of a ViewCell, so it fits where a View is expected. Layout changes must be
            /// made in both classes to keep them alike.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var grid = new Grid
                {
                    BackgroundColor = (Color)FindStaticResource(parentValues, "ListViewItemBackgroundColor"),
                    Margin = Device.RuntimePlatform == Device.UWP ? new Thickness(0) : new Thickness(15, 0, 0, 0)
                };
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

                var valueLabel = new Label();
                valueLabel.SetBinding(Label.TextProperty, "Value");
                var valueLayout = new StackLayout { VerticalOptions = LayoutOptions.CenterAndExpand };
                valueLayout.Children.Add(valueLabel);
                grid.Children.Add(valueLayout);

                var selectionLayout = new StackLayout
                {
                    BackgroundColor = AppTheme.Color,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.EndAndExpand
                };
                Grid.SetColumn(selectionLayout, 1);
                var selectionImage = new TargetPlatformImage { VerticalOptions = LayoutOptions.Center };
                selectionImage.SetBinding(TargetPlatformImage.SourceProperty, "IsSelectedImage");
                var tapGesture = new TapGestureRecognizer();
                tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, "PerformItemTapped");
                selectionImage.GestureRecognizers.Add(tapGesture);
                selectionLayout.Children.Add(selectionImage);
                grid.Children.Add(selectionLayout);

                return grid;
            }
        }

        sealed partial class ItemTemplate
        {
            /// <summary>
            /// Serves the same role as in the other templates: the resource scope for lookups,
            /// unassigned here.
            /// </summary>
            internal object[] parentValues;
            internal Quavilix.Sorbet.View.Controls.ListBoxVisualElementView root;
            public ItemTemplate()
            {
            }
        }
    }
}
