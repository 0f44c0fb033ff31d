/*
 * Builds, in code, the cell shown for each row of a list on SmartDocsView: a ViewCell wrapping a
 * grid of four rows and three columns. The grid holds a file-type image, name and description
 * labels, a confirm image, a notes editor and a thin spacer line. Every binding is created without
 * a source, so it resolves against the row's binding context. Converters and the spacer colour are
 * fetched by key through FindResource, which searches the page given to the constructor first and
 * then the application's resources.
 */
namespace Quavilix.Sorbet.View
{
	using Quavilix.Sorbet.View.Controls;
	using Xamarin.Forms;
	
	
	public partial class SmartDocsView : global::Quavilix.Sorbet.View.Controls.TidyTabbedPage, global::Quavilix.Sorbet.View.Interfaces.IToolbarPopulator
	{
		private sealed partial class RowTemplate
		{
			/// <summary>
			/// The page the rows belong to, searched for resources before the application.
			/// </summary>
			private readonly object[] parentValues;

			/// <summary>
			/// Stores the page as the only entry of the lookup array, so FindResource checks its
			/// resources before falling back to the application.
			/// </summary>
			internal RowTemplate(SmartDocsView page)
			{
				parentValues = new object[] { page };
			}

			/// <summary>
			/// Each call builds a fresh, independent ViewCell and its controls; the only state
			/// shared between calls is the page reference used for resource lookup.
			/// </summary>
			internal object LoadDataTemplate()
			{
				Xamarin.Forms.ViewCell viewCell = new Xamarin.Forms.ViewCell();
				Xamarin.Forms.Grid sectionLayout = new Xamarin.Forms.Grid();
				// Dims the whole row through IsFake. If the converter key is not found,
				// FindResource returns null, the cast keeps it null, and the binding then runs
				// without a converter.
				sectionLayout.SetBinding(Xamarin.Forms.VisualElement.OpacityProperty, new Xamarin.Forms.Binding("IsFake", converter: (Xamarin.Forms.IValueConverter)FindResource("BooleanToInvertedOpacityConverter")));
				Xamarin.Forms.RowDefinition firstRow = new Xamarin.Forms.RowDefinition();
				// The three content rows size to their content, while the fourth row holds the
				// spacer line.
				firstRow.SetValue(Xamarin.Forms.RowDefinition.HeightProperty, new Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("Auto"));
				((global::Xamarin.Forms.DefinitionCollection<Xamarin.Forms.RowDefinition>)(sectionLayout.GetValue(Xamarin.Forms.Grid.RowDefinitionsProperty))).Add(firstRow);
				Xamarin.Forms.RowDefinition secondRow = new Xamarin.Forms.RowDefinition();
				secondRow.SetValue(Xamarin.Forms.RowDefinition.HeightProperty, new Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("Auto"));
				((global::Xamarin.Forms.DefinitionCollection<Xamarin.Forms.RowDefinition>)(sectionLayout.GetValue(Xamarin.Forms.Grid.RowDefinitionsProperty))).Add(secondRow);
				Xamarin.Forms.RowDefinition notesRow = new Xamarin.Forms.RowDefinition();
				notesRow.SetValue(Xamarin.Forms.RowDefinition.HeightProperty, new Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("Auto"));
				((global::Xamarin.Forms.DefinitionCollection<Xamarin.Forms.RowDefinition>)(sectionLayout.GetValue(Xamarin.Forms.Grid.RowDefinitionsProperty))).Add(notesRow);
				Xamarin.Forms.RowDefinition spacerRow = new Xamarin.Forms.RowDefinition();
				// The invariant string "1" parses to an absolute length, so the spacer row is
				// exactly one unit tall whatever its content.
				spacerRow.SetValue(Xamarin.Forms.RowDefinition.HeightProperty, new Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("1"));
				((global::Xamarin.Forms.DefinitionCollection<Xamarin.Forms.RowDefinition>)(sectionLayout.GetValue(Xamarin.Forms.Grid.RowDefinitionsProperty))).Add(spacerRow);
				// The columns are image (Auto), text (star, taking all width left after the two
				// Auto columns) and confirm (Auto).
				Xamarin.Forms.ColumnDefinition imageColumn = new Xamarin.Forms.ColumnDefinition();
				imageColumn.SetValue(Xamarin.Forms.ColumnDefinition.WidthProperty, new Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("Auto"));
				((global::Xamarin.Forms.DefinitionCollection<Xamarin.Forms.ColumnDefinition>)(sectionLayout.GetValue(Xamarin.Forms.Grid.ColumnDefinitionsProperty))).Add(imageColumn);
				Xamarin.Forms.ColumnDefinition textColumn = new Xamarin.Forms.ColumnDefinition();
				textColumn.SetValue(Xamarin.Forms.ColumnDefinition.WidthProperty, new Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("*"));
				((global::Xamarin.Forms.DefinitionCollection<Xamarin.Forms.ColumnDefinition>)(sectionLayout.GetValue(Xamarin.Forms.Grid.ColumnDefinitionsProperty))).Add(textColumn);
				Xamarin.Forms.ColumnDefinition confirmColumn = new Xamarin.Forms.ColumnDefinition();
				confirmColumn.SetValue(Xamarin.Forms.ColumnDefinition.WidthProperty, new Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("Auto"));
				((global::Xamarin.Forms.DefinitionCollection<Xamarin.Forms.ColumnDefinition>)(sectionLayout.GetValue(Xamarin.Forms.Grid.ColumnDefinitionsProperty))).Add(confirmColumn);

				// Row is left at its default of 0, and the span of 2 covers both the name and
				// description rows.
				Quavilix.Sorbet.View.Controls.TargetPlatformImage itemTargetPlatformImage = new Quavilix.Sorbet.View.Controls.TargetPlatformImage();
				itemTargetPlatformImage.SetValue(Xamarin.Forms.Grid.ColumnProperty, 0);
				itemTargetPlatformImage.SetValue(Xamarin.Forms.Grid.RowSpanProperty, 2);
				itemTargetPlatformImage.SetValue(Xamarin.Forms.View.VerticalOptionsProperty, Xamarin.Forms.LayoutOptions.FillAndExpand);
				itemTargetPlatformImage.SetValue(Xamarin.Forms.View.HorizontalOptionsProperty, Xamarin.Forms.LayoutOptions.CenterAndExpand);
				// The background colour comes from the row's BackgroundColour string, converted by
				// the keyed converter; the image source comes from FileType.
				itemTargetPlatformImage.SetBinding(Xamarin.Forms.VisualElement.BackgroundColorProperty, new Xamarin.Forms.Binding("BackgroundColour", converter: (Xamarin.Forms.IValueConverter)FindResource("StringToColorConverter")));
				itemTargetPlatformImage.SetBinding(Quavilix.Sorbet.View.Controls.TargetPlatformImage.SourceProperty, new Xamarin.Forms.Binding("FileType", converter: (Xamarin.Forms.IValueConverter)FindResource("FileTypeToImageConverter")));
				// Tapping the image runs the row's PerformOpen command.
				Xamarin.Forms.TapGestureRecognizer openTapRecognizer = new Xamarin.Forms.TapGestureRecognizer();
				openTapRecognizer.SetBinding(Xamarin.Forms.TapGestureRecognizer.CommandProperty, new Xamarin.Forms.Binding("PerformOpen"));
				itemTargetPlatformImage.GestureRecognizers.Add(openTapRecognizer);
				sectionLayout.Children.Add(itemTargetPlatformImage);

				Xamarin.Forms.Label nameLbl = new Xamarin.Forms.Label();
				nameLbl.SetValue(Xamarin.Forms.Grid.RowProperty, 0);
				nameLbl.SetValue(Xamarin.Forms.Grid.ColumnProperty, 1);
				nameLbl.SetBinding(Xamarin.Forms.Label.TextProperty, new Xamarin.Forms.Binding("Name"));
				nameLbl.SetValue(Xamarin.Forms.Label.FontProperty, Fonts.LargeFont);
				nameLbl.SetValue(Xamarin.Forms.View.VerticalOptionsProperty, Xamarin.Forms.LayoutOptions.CenterAndExpand);
				nameLbl.SetValue(Xamarin.Forms.Label.LineBreakModeProperty, Xamarin.Forms.LineBreakMode.WordWrap);
				// Visibility is bound to the same Name value as the text, through the
				// PopulatedStringToBooleanConverter resource.
				nameLbl.SetBinding(Xamarin.Forms.VisualElement.IsVisibleProperty, new Xamarin.Forms.Binding("Name", converter: (Xamarin.Forms.IValueConverter)FindResource("PopulatedStringToBooleanConverter")));
				nameLbl.SetValue(Xamarin.Forms.Label.FontAttributesProperty, new Xamarin.Forms.FontAttributesConverter().ConvertFromInvariantString("Bold"));
				sectionLayout.Children.Add(nameLbl);

				// Sits directly under the name label in the text column.
				Xamarin.Forms.Label descriptionLbl = new Xamarin.Forms.Label();
				descriptionLbl.SetValue(Xamarin.Forms.Grid.RowProperty, 1);
				descriptionLbl.SetValue(Xamarin.Forms.Grid.ColumnProperty, 1);
				descriptionLbl.SetBinding(Xamarin.Forms.Label.TextProperty, new Xamarin.Forms.Binding("Description"));
				descriptionLbl.SetValue(Xamarin.Forms.View.VerticalOptionsProperty, Xamarin.Forms.LayoutOptions.CenterAndExpand);
				descriptionLbl.SetValue(Xamarin.Forms.Label.LineBreakModeProperty, Xamarin.Forms.LineBreakMode.WordWrap);
				descriptionLbl.SetValue(Xamarin.Forms.Label.FontProperty, Fonts.MediumFont);
				// Visibility follows Description in the same way that the name label's visibility
				// follows Name.
				descriptionLbl.SetBinding(Xamarin.Forms.VisualElement.IsVisibleProperty, new Xamarin.Forms.Binding("Description", converter: (Xamarin.Forms.IValueConverter)FindResource("PopulatedStringToBooleanConverter")));
				sectionLayout.Children.Add(descriptionLbl);

				// No row is set, so the image starts at row 0 and its span of 2 matches the
				// file-type image on the left.
				Xamarin.Forms.Image confirmImage = new Xamarin.Forms.Image();
				confirmImage.SetBinding(Xamarin.Forms.Image.SourceProperty, new Xamarin.Forms.Binding("ConfirmCommandImage"));
				confirmImage.SetValue(Xamarin.Forms.View.VerticalOptionsProperty, Xamarin.Forms.LayoutOptions.FillAndExpand);
				confirmImage.SetValue(Xamarin.Forms.View.HorizontalOptionsProperty, Xamarin.Forms.LayoutOptions.EndAndExpand);
				confirmImage.SetValue(Xamarin.Forms.Grid.RowSpanProperty, 2);
				confirmImage.SetValue(Xamarin.Forms.Grid.ColumnProperty, 2);
				// Uses the same converter as the row-level opacity at the top of the grid, but
				// passes "0.5" as the converter parameter; what that parameter does is up to the
				// converter.
				confirmImage.SetBinding(Xamarin.Forms.VisualElement.OpacityProperty, new Xamarin.Forms.Binding("PreviouslyConfirmed", converter: (Xamarin.Forms.IValueConverter)FindResource("BooleanToInvertedOpacityConverter"), converterParameter: "0.5"));
				// Tapping runs the row's PerformConfirm command.
				Xamarin.Forms.TapGestureRecognizer confirmTapRecognizer = new Xamarin.Forms.TapGestureRecognizer();
				confirmTapRecognizer.SetBinding(Xamarin.Forms.TapGestureRecognizer.CommandProperty, new Xamarin.Forms.Binding("PerformConfirm"));
				confirmImage.GestureRecognizers.Add(confirmTapRecognizer);
				sectionLayout.Children.Add(confirmImage);

				// Placed in row 2 across all three columns, below the image, text and confirm
				// areas. It is shown only when ShowNotes is true, with a requested height of 50.
				Quavilix.Sorbet.View.Controls.ClearableEditor notesEditor = new Quavilix.Sorbet.View.Controls.ClearableEditor();
				notesEditor.SetValue(Xamarin.Forms.Grid.RowProperty, 2);
				notesEditor.SetValue(Xamarin.Forms.Grid.ColumnProperty, 0);
				notesEditor.SetValue(Xamarin.Forms.Grid.ColumnSpanProperty, 3);
				notesEditor.SetBinding(Quavilix.Sorbet.View.Controls.ClearableEditor.EditorTextProperty, new Xamarin.Forms.Binding("Notes"));
				notesEditor.SetBinding(Xamarin.Forms.VisualElement.IsVisibleProperty, new Xamarin.Forms.Binding("ShowNotes"));
				notesEditor.SetValue(Xamarin.Forms.VisualElement.HeightRequestProperty, 50.0);
				sectionLayout.Children.Add(notesEditor);

				// Row 3 is fixed at one unit tall, so this box draws as a full-width separator
				// line.
				Xamarin.Forms.BoxView boxView = new Xamarin.Forms.BoxView();
				boxView.SetValue(Xamarin.Forms.Grid.RowProperty, 3);
				boxView.SetValue(Xamarin.Forms.Grid.ColumnProperty, 0);
				boxView.SetValue(Xamarin.Forms.Grid.ColumnSpanProperty, 3);
				// Unlike the converter lookups, this result is unboxed to the Color struct, so a
				// missing SpacerLineColor key makes FindResource return null and this cast throws
				// NullReferenceException.
				boxView.BackgroundColor = ((Xamarin.Forms.Color)(FindResource("SpacerLineColor")));
				sectionLayout.Children.Add(boxView);

				// The grid becomes the cell's only view; the cell is returned as object.
				viewCell.View = sectionLayout;
				return viewCell;
			}

			/// <summary>
			/// Returns the first match for the key, or null if no match is found. For example, if
			/// both the page and the application define StringToColorConverter, the page's value
			/// wins because the parents are searched first.
			/// </summary>
			private object FindResource(string key)
			{
				if (parentValues != null)
				{
					foreach (object parent in parentValues)
					{
						// Entries that are not VisualElements, or that have no resource
						// dictionary, are skipped rather than failing the lookup.
						Xamarin.Forms.VisualElement element = parent as Xamarin.Forms.VisualElement;
						object value;
						if (element != null && element.Resources != null && element.Resources.TryGetValue(key, out value))
						{
							return value;
						}
					}
				}
				// Falls back to the application's resources only when no parent held the key; a
				// missing current application or missing dictionary is treated as not found.
				object applicationValue;
				if (Xamarin.Forms.Application.Current != null && Xamarin.Forms.Application.Current.Resources != null && Xamarin.Forms.Application.Current.Resources.TryGetValue(key, out applicationValue))
				{
					return applicationValue;
				}
				// Callers receive null for unknown keys; the converter casts tolerate this, but
				// the Color unboxing does not.
				return null;
			}
		}
	}
}
