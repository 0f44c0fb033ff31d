/*
 * Builds the tabbed page in code with one entry tab: a notification bar, a bound header, and a
 * comment list with platform-specific templates. A white overlay and a centred image share the
 * root grid cell, drawing over the content while the current comment is expanded. All bindings
 * resolve against the page's binding context.
 */
using Xamarin.Forms;

namespace Quavilix.Sorbet.View
{
    public partial class DOLEntryView : Controls.TidyTabbedPage
    {
        /// <summary>
        /// Set in InitializeComponent and null before that runs.
        /// </summary>
        private Controls.ListView DOLEntryCommentList;

        /// <summary>
        /// Builds the page in code: a header and comment list, then a dimming overlay and centred
        /// image added later to the same root grid cell so they draw on top.
        /// </summary>
        private void InitializeComponent()
        {
            Style = AppResource<Style>("TabbedPageStyle");
            this.SetBinding(IsBusyProperty, "IsBusy");

            var winPhoneTemplate = new DataTemplate(LoadWinPhoneCommentTemplate);
            var iOSTemplate = new DataTemplate(LoadiOSCommentTemplate);
            var commentTemplateSelector = new Controls.TargetPlatformDataTemplateSelector
            {
                WinPhoneTemplate = winPhoneTemplate,
                iOSTemplate = iOSTemplate
            };

            var entryPage = new ContentPage
            {
                Icon = Images.DOLEntryIcon,
                Resources = new ResourceDictionary
                {
                    { "DOLEntryCommentListWinPhoneDataTemplate", winPhoneTemplate },
                    { "DOLEntryCommentListiOSDataTemplate", iOSTemplate },
                    { "DOLEntryCommentListDataTemplateSelector", commentTemplateSelector }
                }
            };
            entryPage.SetBinding(TitleProperty, "Category");

            var contentGrid = new Grid
            {
                RowSpacing = 0,
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = new GridLength(1) },
                    new RowDefinition { Height = new GridLength(6) }
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star }
                }
            };

            contentGrid.Children.Add(new Controls.NotificationBars(), 0, 0);

            var headerGrid = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = new GridLength(1) }
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star }
                }
            };
            headerGrid.SetBinding(VisualElement.OpacityProperty, new Binding("IsFake", converter: AppResource<IValueConverter>("BooleanToInvertedOpacityConverter")));

            var categoryRow = new StackLayout { Orientation = StackOrientation.Horizontal };
            categoryRow.Children.Add(CreateDetailLabel("Category"));
            categoryRow.Children.Add(CreateDetailLabel("Link"));
            categoryRow.Children.Add(CreateDetailLabel("Location"));
            headerGrid.Children.Add(categoryRow, 0, 0);

            var subjectRow = new StackLayout { Orientation = StackOrientation.Horizontal };
            subjectRow.Children.Add(CreateDetailLabel("Subject"));
            subjectRow.Children.Add(CreateDetailLabel("Title"));
            headerGrid.Children.Add(subjectRow, 0, 1);

            var createdGrid = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto }
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto }
                }
            };
            createdGrid.Children.Add(CreateDetailLabel("CreatedBy"), 0, 0);
            createdGrid.Children.Add(CreateDetailLabel("CreatedAt"), 1, 0);
            headerGrid.Children.Add(createdGrid, 0, 2);

            var commentsCountGrid = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto }
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Star }
                }
            };
            commentsCountGrid.Children.Add(CreateDetailLabel("CommentsCountText"), 0, 0);
            commentsCountGrid.Children.Add(CreateDetailLabel("CommentsCount"), 1, 0);
            headerGrid.Children.Add(commentsCountGrid, 0, 3);

            headerGrid.Children.Add(new BoxView { BackgroundColor = AppResource<Color>("SpacerLineColor") }, 0, 4);

            contentGrid.Children.Add(headerGrid, 0, 1);

            var commentList = new Controls.ListView
            {
                HasUnevenRows = true,
                SeparatorVisibility = SeparatorVisibility.None,
                ItemTemplate = commentTemplateSelector
            };
            DOLEntryCommentList = commentList;
            commentList.SetBinding(ListView.ItemsSourceProperty, new Binding("Comments", BindingMode.TwoWay));
            commentList.SetBinding(ListView.IsPullToRefreshEnabledProperty, "CanExecutePullToRefresh");
            commentList.SetBinding(ListView.RefreshCommandProperty, "PerformPullToRefresh");
            commentList.SetBinding(ListView.IsRefreshingProperty, "IsRefreshing");
            contentGrid.Children.Add(commentList, 0, 2);

            contentGrid.Children.Add(new BoxView { BackgroundColor = AppResource<Color>("SpacerLineColor") }, 0, 3);
            contentGrid.Children.Add(new BoxView { BackgroundColor = Color.Transparent }, 0, 4);

            var overlay = new Grid { BackgroundColor = Color.White };
            overlay.SetBinding(VisualElement.OpacityProperty, new Binding("CurrentDOLEntryComment.IsExpanded", converter: AppResource<IValueConverter>("BooleanToInvertedOpacityConverter"), converterParameter: "0.5"));
            overlay.SetBinding(VisualElement.IsVisibleProperty, "CurrentDOLEntryComment.IsExpanded");

            var imageFrame = new StackLayout
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                BackgroundColor = AppTheme.AlternativeColor,
                Padding = new Thickness(12, 0, 12, 0)
            };
            imageFrame.SetBinding(VisualElement.IsVisibleProperty, "CurrentDOLEntryComment.IsExpanded");

            var expandedImage = new Controls.TargetPlatformImage
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            expandedImage.SetBinding(VisualElement.BackgroundColorProperty, new Binding("BackgroundColour", converter: AppResource<IValueConverter>("StringToColorConverter")));
            expandedImage.SetBinding(Controls.TargetPlatformImage.SourceProperty, new Binding("CurrentDOLEntryComment.ImageBase64", converter: AppResource<IValueConverter>("Base64ToImageConverter")));

            var collapseTap = new TapGestureRecognizer();
            collapseTap.SetBinding(TapGestureRecognizer.CommandProperty, "CurrentDOLEntryComment.PerformExpand");
            expandedImage.GestureRecognizers.Add(collapseTap);

            imageFrame.Children.Add(expandedImage);

            var rootGrid = new Grid();
            rootGrid.Children.Add(contentGrid);
            rootGrid.Children.Add(overlay);
            rootGrid.Children.Add(imageFrame);

            entryPage.Content = rootGrid;
            Children.Add(entryPage);
        }

        /// <summary>
        /// Shares one path between the text binding and the visibility binding, so both follow the
        /// same property.
        /// </summary>
        private static Label CreateDetailLabel(string path)
        {
            var label = new Label
            {
                Font = Fonts.MediumFont,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                LineBreakMode = LineBreakMode.WordWrap
            };
            label.SetBinding(Label.TextProperty, path);
            // Hides the label when its bound text is empty, so unused fields take no space.
            label.SetBinding(VisualElement.IsVisibleProperty, new Binding(path, converter: AppResource<IValueConverter>("PopulatedStringToBooleanConverter")));
            return label;
        }

        /// <summary>
        /// The cast throws InvalidCastException if the stored resource is not a T.
        /// </summary>
        private static T AppResource<T>(string key)
        {
            // Throws KeyNotFoundException if the key is absent from application resources.
            return (T)Application.Current.Resources[key];
        }
    }
}
