/*
 * Builds, in code, the visual layout of one row in an absences list: a ViewCell holding a
 * five-row, three-column grid whose icon, labels and toggle image all take their values through
 * bindings to the row's binding context. LoadDataTemplate assembles the grid and uses static
 * helpers for repeated pieces: the From and To rows, the plain text labels, the IsFake opacity
 * binding and typed lookups in the application resources. Those resources, including converters
 * and the text color, must already be registered under the exact keys used here when a cell is
 * created.
 */
using Xamarin.Forms;

namespace Quavilix.Sorbet.View 
{
	public partial class AbsencesView : TabbedPage 
	{
		private sealed partial class AbsenceCellTemplate
		{
			/// <summary>
			/// Every call builds a fresh cell and view tree, so each row gets its own elements; the
			/// returned object is the ViewCell with the grid as its View.
			/// </summary>
			internal object LoadDataTemplate ()
			{
				var cell = new ViewCell ();
				var grid = new Grid ();
				// Thickness with two values means 5 on the left and right and 15 on the top and
				// bottom.
				grid.SetValue (Xamarin.Forms.Layout.PaddingProperty, new Thickness (5, 15));
				grid.SetValue (Grid.RowSpacingProperty, 3.0);

				var absenceTap = new TapGestureRecognizer ();
				// The tap on the whole grid runs the command found at PerformAbsenceTapped on the
				// bound item.
				absenceTap.SetBinding (TapGestureRecognizer.CommandProperty, new Binding ("PerformAbsenceTapped"));
				grid.GestureRecognizers.Add (absenceTap);

				// The five auto-height rows hold From, To, status, description and status detail.
				// The middle star column takes the width that the auto-sized icon and toggle
				// columns leave.
				for (int row = 0; row < 5; row++)
					grid.RowDefinitions.Add (new RowDefinition { Height = GridLength.Auto });
				grid.ColumnDefinitions.Add (new ColumnDefinition { Width = GridLength.Auto });
				grid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (1, GridUnitType.Star) });
				grid.ColumnDefinitions.Add (new ColumnDefinition { Width = GridLength.Auto });

				// Absence type icon
				var typeStack = new StackLayout ();
				typeStack.SetValue (Grid.RowProperty, 0);
				typeStack.SetValue (Grid.ColumnProperty, 0);
				// Spans rows 0 to 2, so the icon is centred beside From, To and status rather than
				// the whole cell.
				typeStack.SetValue (Grid.RowSpanProperty, 3);
				typeStack.SetValue (Xamarin.Forms.View.VerticalOptionsProperty, LayoutOptions.Center);
				typeStack.SetValue (Xamarin.Forms.View.HorizontalOptionsProperty, LayoutOptions.CenterAndExpand);
				var typeImage = new Image ();
				typeImage.SetBinding (Image.SourceProperty, new Binding ("AbsenceTypeImage"));
				typeImage.SetValue (Xamarin.Forms.View.VerticalOptionsProperty, LayoutOptions.Center);
				typeImage.SetValue (Xamarin.Forms.View.HorizontalOptionsProperty, LayoutOptions.CenterAndExpand);
				typeImage.SetBinding (VisualElement.OpacityProperty, FakeOpacityBinding ());
				typeStack.Children.Add (typeImage);
				grid.Children.Add (typeStack);

				// From and to
				grid.Children.Add (CreatePeriodGrid (0, "FromPrefixText", "FromText"));
				grid.Children.Add (CreatePeriodGrid (1, "ToPrefixText", "ToText"));

				// Status
				var statusLabel = CreateTextLabel (2, "AbsenceStatusText");
				grid.Children.Add (statusLabel);

				// Description
				var descriptionLabel = CreateTextLabel (3, "DescriptionText");
				// Visibility follows DescriptionText through the resource converter, so the same
				// property drives both the text and whether row 3 shows.
				descriptionLabel.SetBinding (VisualElement.IsVisibleProperty, new Binding ("DescriptionText", converter: FindResource<IValueConverter> ("PopulatedStringToBooleanConverter")));
				grid.Children.Add (descriptionLabel);

				// Status detail
				var statusDetailLabel = CreateTextLabel (4, "AbsenceStatusDetailText");
				statusDetailLabel.SetBinding (VisualElement.IsVisibleProperty, new Binding ("AbsenceStatusDetailText", converter: FindResource<IValueConverter> ("PopulatedStringToBooleanConverter")));
				grid.Children.Add (statusDetailLabel);

				// Toggle state button
				var toggleStack = new StackLayout ();
				toggleStack.SetValue (Grid.RowProperty, 0);
				toggleStack.SetValue (Grid.ColumnProperty, 2);
				// Spanning all five rows keeps the toggle vertically centred against the full
				// height of the cell.
				toggleStack.SetValue (Grid.RowSpanProperty, 5);
				toggleStack.SetValue (VisualElement.BackgroundColorProperty, AppTheme.Color);
				toggleStack.SetValue (Xamarin.Forms.View.VerticalOptionsProperty, LayoutOptions.Center);
				toggleStack.SetValue (Xamarin.Forms.View.HorizontalOptionsProperty, LayoutOptions.Center);
				// Opacity depends on CanExecuteToggleState, with "0" passed to the converter as
				// its parameter.
				toggleStack.SetBinding (VisualElement.OpacityProperty, new Binding ("CanExecuteToggleState", converter: FindResource<IValueConverter> ("BooleanToOpacityConverter"), converterParameter: "0"));
				var toggleImage = new Image ();
				toggleImage.SetValue (Xamarin.Forms.View.VerticalOptionsProperty, LayoutOptions.CenterAndExpand);
				toggleImage.SetBinding (Image.SourceProperty, new Binding ("ToggleStateCommandImage"));
				var toggleTap = new TapGestureRecognizer ();
				// The image has its own tap recognizer bound to PerformToggleState, separate from
				// the grid's tap.
				toggleTap.SetBinding (TapGestureRecognizer.CommandProperty, new Binding ("PerformToggleState"));
				toggleImage.GestureRecognizers.Add (toggleTap);
				toggleStack.Children.Add (toggleImage);
				grid.Children.Add (toggleStack);

				cell.View = grid;
				return cell;
			}

			/// <summary>
			/// Creates a nested one-row grid in the middle column at the given row, with a prefix
			/// label and a value label bound to the two paths.
			/// </summary>
			private static Grid CreatePeriodGrid (int row, string prefixPath, string textPath)
			{
				var periodGrid = new Grid ();
				periodGrid.SetValue (Grid.RowProperty, row);
				periodGrid.SetValue (Grid.ColumnProperty, 1);
				periodGrid.SetBinding (VisualElement.OpacityProperty, FakeOpacityBinding ());
				periodGrid.RowDefinitions.Add (new RowDefinition { Height = GridLength.Auto });
				periodGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (1, GridUnitType.Star) });
				// Star weights 1 and 2 split the width of the nested grid after column spacing:
				// for example, 300 units give the prefix 100 and the value 200.
				periodGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (2, GridUnitType.Star) });

				var prefixLabel = new Label ();
				prefixLabel.SetValue (Grid.RowProperty, 0);
				prefixLabel.SetValue (Grid.ColumnProperty, 0);
				prefixLabel.SetBinding (Label.TextProperty, new Binding (prefixPath));
				prefixLabel.SetValue (Label.FontProperty, Fonts.MediumFont);
				prefixLabel.TextColor = FindResource<Color> ("TextColor");
				prefixLabel.SetValue (Xamarin.Forms.View.VerticalOptionsProperty, LayoutOptions.Start);
				periodGrid.Children.Add (prefixLabel);

				var valueLabel = new Label ();
				valueLabel.SetValue (Grid.RowProperty, 0);
				valueLabel.SetValue (Grid.ColumnProperty, 1);
				valueLabel.SetBinding (Label.TextProperty, new Binding (textPath));
				valueLabel.SetValue (Label.FontProperty, Fonts.MediumFont);
				valueLabel.TextColor = FindResource<Color> ("TextColor");
				valueLabel.SetValue (Xamarin.Forms.View.VerticalOptionsProperty, LayoutOptions.Start);
				periodGrid.Children.Add (valueLabel);

				return periodGrid;
			}

			private static Label CreateTextLabel (int row, string textPath)
			{
				var label = new Label ();
				label.SetValue (Grid.RowProperty, row);
				label.SetValue (Grid.ColumnProperty, 1);
				label.SetBinding (Label.TextProperty, new Binding (textPath));
				label.SetValue (Label.FontProperty, Fonts.MediumFont);
				label.TextColor = FindResource<Color> ("TextColor");
				// Unlike the period labels, which align to the top, these labels align to the
				// bottom of their row.
				label.SetValue (Xamarin.Forms.View.VerticalOptionsProperty, LayoutOptions.End);
				label.SetBinding (VisualElement.OpacityProperty, FakeOpacityBinding ());
				return label;
			}

			/// <summary>
			/// Each call builds a new Binding, so each element gets its own instance. All targets
			/// follow IsFake through the same resource converter.
			/// </summary>
			private static Binding FakeOpacityBinding ()
			{
				return new Binding ("IsFake", converter: FindResource<IValueConverter> ("BooleanToInvertedOpacityConverter"));
			}

			private static T FindResource<T> (string key)
			{
				// Looks the key up in the application-level resources and casts the result. A
				// value of another type makes the cast throw.
				return (T)Application.Current.Resources[key];
			}
		}
	}
}
