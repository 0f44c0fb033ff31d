/*
 * Builds the row shown for each comment on the entry page in code rather than XAML. Both platform
 * loaders call LoadDataTemplate and instantiate its content right away. The row binds to the
 * item's Comment, CreatedBy, CreatedAt, IsFake, BackgroundColour, ImageBase64 and PerformExpand
 * properties. Converters and the spacer colour are looked up through FindTemplateResource.
 */
using Acr.UserDialogs;
using GalaSoft.MvvmLight.Command;
using Quavilix.Sorbet.Model;
using Quavilix.Sorbet.View.Controls;
using Telerik.XamarinForms.DataControls.ListView;
using Telerik.XamarinForms.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Quavilix.Sorbet.View
{
    public partial class DOLEntryView : TidyTabbedPage
    {
	    /// <summary>
	    /// Both platform variants of the comment list show the same comment row.
	    /// </summary>
	    private object LoadWinPhoneCommentTemplate()
	    {
		    // CreateContent runs the template's factory, so each call returns a new ViewCell that
		    // no other row shares.
		    return LoadDataTemplate().CreateContent();
	    }

	    private object LoadiOSCommentTemplate()
	    {
		    return LoadDataTemplate().CreateContent();
	    }

	    private DataTemplate LoadDataTemplate()
	    {
		    // The factory runs every time content is created, so resources are looked up then, not
		    // when the DataTemplate object is built.
		    return new DataTemplate(() =>
			    {
				    var dataTemplate = new ViewCell();
				    var grid = new Grid();
				    // The whole row's opacity follows IsFake through the converter keyed
				    // BooleanToInvertedOpacityConverter; a missing key gives a null converter.
				    grid.SetBinding(VisualElement.OpacityProperty, new Binding("IsFake", converter: (IValueConverter)FindTemplateResource("BooleanToInvertedOpacityConverter")));
				    grid.RowDefinitions.Add(new RowDefinition {Height = new GridLength(1, GridUnitType.Auto)});
				    grid.RowDefinitions.Add(new RowDefinition {Height = new GridLength(1, GridUnitType.Auto)});
				    // The third row has a fixed height of 1 unit and holds the spacer line added
				    // below.
				    grid.RowDefinitions.Add(new RowDefinition {Height = new GridLength(1)});
				    grid.ColumnDefinitions.Add(new ColumnDefinition {Width = new GridLength(1, GridUnitType.Star)});
				    // Column 0 stretches for the text; column 1 sizes to the image, which requests
				    // a width of 60.
				    grid.ColumnDefinitions.Add(new ColumnDefinition {Width = new GridLength(1, GridUnitType.Auto)});

				    var commentLabel = new Label
				    {
					    Font = Fonts.MediumFont,
					    VerticalOptions = LayoutOptions.CenterAndExpand,
					    LineBreakMode = LineBreakMode.WordWrap
				    };
				    Grid.SetRow(commentLabel, 0);
				    Grid.SetColumn(commentLabel, 0);
				    commentLabel.SetBinding(Label.TextProperty, "Comment");
				    // Visibility is bound to the same Comment value through the converter keyed
				    // PopulatedStringToBooleanConverter.
				    commentLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("Comment", converter: (IValueConverter)FindTemplateResource("PopulatedStringToBooleanConverter")));
				    grid.Children.Add(commentLabel);

				    // This nested grid sits in row 1, column 0 of the outer grid and holds
				    // CreatedBy and CreatedAt side by side.
				    var detailGrid = new Grid();
				    Grid.SetRow(detailGrid, 1);
				    Grid.SetColumn(detailGrid, 0);
				    detailGrid.RowDefinitions.Add(new RowDefinition {Height = new GridLength(1, GridUnitType.Auto)});
				    detailGrid.ColumnDefinitions.Add(new ColumnDefinition {Width = new GridLength(1, GridUnitType.Star)});
				    detailGrid.ColumnDefinitions.Add(new ColumnDefinition {Width = new GridLength(1, GridUnitType.Auto)});

				    var createdByLabel = new Label
				    {
					    VerticalOptions = LayoutOptions.CenterAndExpand,
					    LineBreakMode = LineBreakMode.WordWrap,
					    Font = Fonts.MediumFont
				    };
				    Grid.SetRow(createdByLabel, 0);
				    Grid.SetColumn(createdByLabel, 0);
				    createdByLabel.SetBinding(Label.TextProperty, "CreatedBy");
				    createdByLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("CreatedBy", converter: (IValueConverter)FindTemplateResource("PopulatedStringToBooleanConverter")));
				    detailGrid.Children.Add(createdByLabel);

				    var createdAtLabel = new Label
				    {
					    VerticalOptions = LayoutOptions.CenterAndExpand,
					    LineBreakMode = LineBreakMode.WordWrap,
					    Font = Fonts.MediumFont
				    };
				    Grid.SetRow(createdAtLabel, 0);
				    // CreatedAt sits in the auto-width column, so it takes only its own width and
				    // CreatedBy gets the rest.
				    Grid.SetColumn(createdAtLabel, 1);
				    createdAtLabel.SetBinding(Label.TextProperty, "CreatedAt");
				    createdAtLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("CreatedAt", converter: (IValueConverter)FindTemplateResource("PopulatedStringToBooleanConverter")));
				    detailGrid.Children.Add(createdAtLabel);

				    grid.Children.Add(detailGrid);

				    var image = new TargetPlatformImage
				    {
					    VerticalOptions = LayoutOptions.CenterAndExpand,
					    HorizontalOptions = LayoutOptions.CenterAndExpand,
					    WidthRequest = 60d
				    };
				    Grid.SetRow(image, 0);
				    // Spanning rows 0 and 1 keeps the image beside both the comment and the detail
				    // line.
				    Grid.SetRowSpan(image, 2);
				    Grid.SetColumn(image, 1);
				    image.SetBinding(VisualElement.BackgroundColorProperty, new Binding("BackgroundColour", converter: (IValueConverter)FindTemplateResource("StringToColorConverter")));
				    image.SetBinding(TargetPlatformImage.SourceProperty, new Binding("ImageBase64", converter: (IValueConverter)FindTemplateResource("Base64ToImageConverter")));
				    var tapGestureRecognizer = new TapGestureRecognizer();
				    // The command is bound by path, so tapping the image runs PerformExpand on
				    // that row's own binding context.
				    tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, "PerformExpand");
				    image.GestureRecognizers.Add(tapGestureRecognizer);
				    grid.Children.Add(image);

				    var spacer = new BoxView
				    {
					    BackgroundColor = (Color)FindTemplateResource("SpacerLineColor")
				    };
				    Grid.SetRow(spacer, 2);
				    Grid.SetColumn(spacer, 0);
				    // Spanning both columns in the 1-unit row draws a full-width line under each
				    // comment.
				    Grid.SetColumnSpan(spacer, 2);
				    grid.Children.Add(spacer);

				    dataTemplate.View = grid;

				    return dataTemplate;
			    }
		    );
	    }

	    /// <summary>
	    /// Looks in the page's own Resources first, then the application's, and returns null when
	    /// neither holds the key.
	    /// </summary>
	    private object FindTemplateResource(string key)
	    {
		    object value;
		    if (Resources != null && Resources.TryGetValue(key, out value))
		    {
			    return value;
		    }
		    // The null-conditional covers the case where no current Application is set.
		    if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
		    {
			    return value;
		    }
		    return null;
	    }
    }
}
