/*
 * Builds the run-sheet tab in code: a header, an employee line and a job list whose
 * pull-to-refresh runs PerformPullToRefresh, with the patrol-site-safe overlay and prompt layered
 * above it.
 */
using System.Windows.Input;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Quavilix.Sorbet.MangoModel;
using Quavilix.Sorbet.View.Controls;
using Telerik.XamarinForms.DataControls;
using Telerik.XamarinForms.DataControls.ListView;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Quavilix.Sorbet.View
{
	public partial class RunSheetView : TabbedPage
    {
        private ContentPage RunSheetContentPage;
        private Grid RunSheetGrid;
        private StackLayout PlatformToolbar;
        /// <summary>
        /// Rows come from the bound Jobs collection, each built by the ListViewItemTemplate
        /// resource.
        /// </summary>
        private RadListView JobsListView;

        /// <summary>
        /// Overlay and prompt are added to contentGrid after RunSheetGrid so they draw over the job
        /// list; reordering would hide them.
        /// </summary>
        private void InitializeComponent()
        {
            RunSheetContentPage = new ContentPage();
            RunSheetGrid = new Grid();
            PlatformToolbar = new StackLayout();
            JobsListView = new RadListView();

            var pageResources = new ResourceDictionary();
            var listViewItemTemplate = new DataTemplate(LoadListViewItemTemplate);
            pageResources.Add("ListViewItemTemplate", listViewItemTemplate);
            var listViewGroupHeaderTemplate = new DataTemplate(LoadListViewGroupHeaderTemplate);
            pageResources.Add("ListViewGroupHeaderTemplate", listViewGroupHeaderTemplate);
            var listViewGroupHeaderStyle = new ListViewGroupStyle();
            listViewGroupHeaderStyle.SetValue(ItemStyle.BackgroundColorProperty, Color.Transparent);
            pageResources.Add("ListViewGroupHeaderStyle", listViewGroupHeaderStyle);

            Style = (Style)Application.Current.Resources["TabbedPageStyle"];
            this.SetBinding(IsBusyProperty, "IsUploading");

            RunSheetContentPage.StyleId = "RunSheetContentPage";
            RunSheetContentPage.Resources = pageResources;
            RunSheetContentPage.BackgroundColor = (Color)Application.Current.Resources["BackgroundColor"];
            RunSheetContentPage.SetValue(Page.IconProperty, (FileImageSource)Images.RunSheetIcon);
            RunSheetContentPage.SetBinding(Page.TitleProperty, "RunSheetTitle");

            var contentGrid = new Grid();

            RunSheetGrid.StyleId = "RunSheetGrid";
            RunSheetGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            RunSheetGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            RunSheetGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });

            var headerLayout = new StackLayout();
            Grid.SetRow(headerLayout, 0);

            PlatformToolbar.StyleId = "PlatformToolbar";
            PlatformToolbar.Orientation = StackOrientation.Horizontal;
            PlatformToolbar.HorizontalOptions = LayoutOptions.Center;
            headerLayout.Children.Add(PlatformToolbar);

            headerLayout.Children.Add(new NotificationBars());

            var pleaseWaitBar = new NotificationBar();
            pleaseWaitBar.SetBinding(NotificationBar.TextProperty, "PleaseWaitText");
            pleaseWaitBar.TextColor = (Color)Application.Current.Resources["PleaseWaitTextColor"];
            pleaseWaitBar.SetValue(NotificationBar.SourceProperty, (ImageSource)Images.PleaseWaitIcon);
            pleaseWaitBar.SetBinding(VisualElement.IsVisibleProperty, "IsBusy");
            pleaseWaitBar.Style = (Style)Application.Current.Resources["PleaseWaitStackLayout"];
            headerLayout.Children.Add(pleaseWaitBar);

            RunSheetGrid.Children.Add(headerLayout);

            var employeeLayout = new StackLayout();
            Grid.SetRow(employeeLayout, 1);
            employeeLayout.Orientation = StackOrientation.Horizontal;

            var employeeLabel = new Label();
            employeeLabel.SetBinding(Label.TextProperty, "EmployeeDetailText");
            employeeLabel.SetValue(Label.FontProperty, Fonts.LargeFont);
            employeeLabel.TextColor = (Color)Application.Current.Resources["TextColor"];
            employeeLabel.VerticalOptions = LayoutOptions.Center;
            employeeLabel.HorizontalOptions = LayoutOptions.CenterAndExpand;
            employeeLabel.LineBreakMode = LineBreakMode.WordWrap;
            employeeLayout.Children.Add(employeeLabel);

            RunSheetGrid.Children.Add(employeeLayout);

            JobsListView.StyleId = "JobsListView";
            Grid.SetRow(JobsListView, 2);
            JobsListView.SetBinding(RadListView.ItemsSourceProperty, "Jobs");
            JobsListView.ItemTemplate = listViewItemTemplate;
            JobsListView.GroupHeaderTemplate = listViewGroupHeaderTemplate;
            JobsListView.GroupHeaderStyle = listViewGroupHeaderStyle;
            JobsListView.SetValue(RadListView.SelectionModeProperty, SelectionMode.None);
            JobsListView.SetBinding(RadListView.IsPullToRefreshEnabledProperty, "CanExecutePullToRefresh");
            JobsListView.SetBinding(RadListView.IsPullToRefreshActiveProperty, "IsRefreshing");
            JobsListView.Margin = new Thickness(10, 0, 10, 0);

            var refreshBehavior = new EventToCommandBehavior();
            refreshBehavior.SetValue(EventToCommandBehavior.EventNameProperty, "RefreshRequested");
            refreshBehavior.SetBinding(EventToCommandBehavior.CommandProperty, "PerformPullToRefresh");
            JobsListView.Behaviors.Add(refreshBehavior);

            RunSheetGrid.Children.Add(JobsListView);

            contentGrid.Children.Add(RunSheetGrid);

            var popupOverlay = new Grid();
            popupOverlay.BackgroundColor = Color.White;
            popupOverlay.SetBinding(VisualElement.OpacityProperty, new Binding(
                "PatrolSiteSafeJobViewModel.PopupShown",
                converter: (IValueConverter)Application.Current.Resources["BooleanToInvertedOpacityConverter"],
                converterParameter: "0.5"));
            popupOverlay.SetBinding(VisualElement.IsVisibleProperty, "PatrolSiteSafeJobViewModel.PopupShown");
            contentGrid.Children.Add(popupOverlay);

            var promptLayout = new StackLayout();
            promptLayout.VerticalOptions = LayoutOptions.Center;
            promptLayout.HorizontalOptions = LayoutOptions.Center;
            promptLayout.SetBinding(VisualElement.IsVisibleProperty, "PatrolSiteSafeJobViewModel.ShowPatrolSiteSafePrompt");
            promptLayout.BackgroundColor = AppTheme.AlternativeColor;
            promptLayout.Padding = new Thickness(12);

            var promptTitleLabel = new Label();
            promptTitleLabel.SetBinding(Label.TextProperty, "PatrolSiteSafeJobViewModel.PatrolSiteSafePromptTitle");
            promptTitleLabel.TextColor = (Color)Application.Current.Resources["ButtonTextColor"];
            promptTitleLabel.HorizontalOptions = LayoutOptions.Center;
            promptTitleLabel.HorizontalTextAlignment = TextAlignment.Center;
            promptTitleLabel.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
            promptLayout.Children.Add(promptTitleLabel);

            var promptMessageLabel = new Label();
            promptMessageLabel.SetBinding(Label.TextProperty, "PatrolSiteSafeJobViewModel.PatrolSiteSafePromptMessage");
            promptMessageLabel.TextColor = (Color)Application.Current.Resources["ButtonTextColor"];
            promptMessageLabel.HorizontalOptions = LayoutOptions.Center;
            promptMessageLabel.HorizontalTextAlignment = TextAlignment.Center;
            promptMessageLabel.FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label));
            promptLayout.Children.Add(promptMessageLabel);

            var commentEntry = new SorbetClearableEntry();
            commentEntry.SetBinding(SorbetClearableEntry.EntryTextProperty, "PatrolSiteSafeJobViewModel.PatrolSiteSafeComment");
            commentEntry.SetValue(SorbetClearableEntry.EntryKeyboardProperty, Keyboard.Default);
            commentEntry.SetHasFocus = false;
            commentEntry.SetBinding(SorbetClearableEntry.EntryPlaceholderProperty, "PatrolSiteSafeJobViewModel.PatrolSiteSafeCommentPromptText");
            commentEntry.SetBinding(VisualElement.IsVisibleProperty, "PatrolSiteSafeJobViewModel.ShowPatrolSiteSafePrompt");
            promptLayout.Children.Add(commentEntry);

            var responseButtonsLayout = new StackLayout();
            responseButtonsLayout.Orientation = StackOrientation.Horizontal;
            responseButtonsLayout.HorizontalOptions = LayoutOptions.CenterAndExpand;

            var yesButton = new Button();
            yesButton.SetBinding(Button.TextProperty, "PatrolSiteSafeJobViewModel.PatrolSiteSafeResponseYesCommandText");
            yesButton.SetBinding(Button.CommandProperty, "PatrolSiteSafeJobViewModel.PerformPatrolSiteSafeResponse");
            yesButton.CommandParameter = PatrolSiteSafeResponse.Yes;
            yesButton.Style = (Style)Application.Current.Resources["NonGroupButtonStyle"];
            yesButton.SetBinding(VisualElement.IsVisibleProperty, "PatrolSiteSafeJobViewModel.CanExecutePatrolSiteSafeResponse");
            yesButton.WidthRequest = 125;
            responseButtonsLayout.Children.Add(yesButton);

            var noButton = new Button();
            noButton.SetBinding(Button.TextProperty, "PatrolSiteSafeJobViewModel.PatrolSiteSafeResponseNoCommandText");
            noButton.SetBinding(Button.CommandProperty, "PatrolSiteSafeJobViewModel.PerformPatrolSiteSafeResponse");
            noButton.CommandParameter = PatrolSiteSafeResponse.No;
            noButton.Style = (Style)Application.Current.Resources["NonGroupButtonStyle"];
            noButton.SetBinding(VisualElement.IsVisibleProperty, "PatrolSiteSafeJobViewModel.CanExecutePatrolSiteSafeResponse");
            noButton.WidthRequest = 125;
            responseButtonsLayout.Children.Add(noButton);

            promptLayout.Children.Add(responseButtonsLayout);

            contentGrid.Children.Add(promptLayout);

            RunSheetContentPage.Content = contentGrid;
            Children.Add(RunSheetContentPage);
        }
    }
}
