/*
 * Builds a two-tab page in code, confirmed and scheduled rosters, each with a toolbar, bound list,
 * dimming overlay and site-number prompt driven by view model bindings.
 */
using Quavilix.Sorbet.View.Controls;

namespace Quavilix.Sorbet.View
{
    using Quavilix.Sorbet.ViewModel;
    using Xamarin.Forms;

    public partial class RostersView : global::Xamarin.Forms.TabbedPage
    {
		private global::Quavilix.Sorbet.View.Controls.RostersViewContentPage ConfirmedRostersContentPage;
		private global::Xamarin.Forms.Grid ConfirmedRostersGrid;
		private global::Xamarin.Forms.StackLayout PlatformToolbarConfirmed;
		private global::Quavilix.Sorbet.View.Controls.RostersViewContentPage ScheduledRostersContentPage;
		private global::Xamarin.Forms.Grid ScheduledRostersGrid;
		private global::Xamarin.Forms.StackLayout PlatformToolbarScheduled;

        /// <summary>
        /// All six fields are created before any step configures them, and each resource key read
        /// here must exist in the application resources.
        /// </summary>
        private void InitializeComponent()
        {
            ConfirmedRostersContentPage = new RostersViewContentPage { StyleId = "ConfirmedRostersContentPage" };
            ConfirmedRostersGrid = new Grid { StyleId = "ConfirmedRostersGrid" };
            PlatformToolbarConfirmed = new StackLayout { StyleId = "PlatformToolbarConfirmed" };
            ScheduledRostersContentPage = new RostersViewContentPage { StyleId = "ScheduledRostersContentPage" };
            ScheduledRostersGrid = new Grid { StyleId = "ScheduledRostersGrid" };
            PlatformToolbarScheduled = new StackLayout { StyleId = "PlatformToolbarScheduled" };

            this.CurrentPageChanged += this.RostersView_OnCurrentPageChanged;
            this.Style = (Style)GetResource("TabbedPageStyle");
            this.SetBinding(Page.IsBusyProperty, "IsUploading");

            // Confirmed rosters tab
            ConfirmedRostersContentPage.BackgroundColor = (Color)GetResource("BackgroundColor");
            ConfirmedRostersContentPage.SetValue(Page.IconProperty, (FileImageSource)Images.ConfirmedIcon);
            ConfirmedRostersContentPage.SetBinding(Page.TitleProperty, "ConfirmedRostersTitle");
            ConfirmedRostersContentPage.Mode = RostersViewModelMode.Confirmed;

            ConfirmedRostersGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            ConfirmedRostersGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });

            var stackLayoutToolbarConfirmed = new StackLayout();
            Grid.SetRow(stackLayoutToolbarConfirmed, 0);
            PlatformToolbarConfirmed.Orientation = StackOrientation.Horizontal;
            PlatformToolbarConfirmed.HorizontalOptions = LayoutOptions.Center;
            stackLayoutToolbarConfirmed.Children.Add(PlatformToolbarConfirmed);
            stackLayoutToolbarConfirmed.Children.Add(new NotificationBars());
            stackLayoutToolbarConfirmed.Children.Add(CreatePleaseWaitBar());
            ConfirmedRostersGrid.Children.Add(stackLayoutToolbarConfirmed);
            ConfirmedRostersGrid.Children.Add(CreateRostersListView("ConfirmedRosters", "IsRefreshingConfirmed"));

            var confirmedRootGrid = new Grid();
            confirmedRootGrid.Children.Add(ConfirmedRostersGrid);
            confirmedRootGrid.Children.Add(CreatePopupOverlay());
            confirmedRootGrid.Children.Add(CreateSiteIdentificationNumberPrompt(LayoutOptions.Start, "ShowSiteIdentificationNumberPrompt"));

            var checkpointTagPanel = CreatePromptPanel(LayoutOptions.Center,
                new Binding("ScannedCheckpointTag", converter: (IValueConverter)GetResource("ObjectToBooleanConverter")));
            checkpointTagPanel.Children.Add(CreatePromptLabel("ScannedCheckpointTagDisplayText"));
            checkpointTagPanel.Children.Add(CreatePromptLabel("ScannedCheckpointTagText"));
            checkpointTagPanel.Children.Add(CreateButtonBar(
                CreateCommandButton("LaunchContentCommandText", "PerformLaunchContent", "CanExecuteLaunchContent"),
                CreateCommandButton("OnlineInfoCommandText", "PerformOnlineInfo", "CanExecuteOnlineInfo")));
            checkpointTagPanel.Children.Add(CreateButtonBar(
                CreateCommandButton("SmartFormCommandText", "PerformSmartForm", "CanExecuteSmartForm"),
                CreateCommandButton("ManuallyCompleteShiftCommandText", "PerformManuallyCompleteShift", "CanExecuteManuallyCompleteShift")));
            checkpointTagPanel.Children.Add(CreateButtonBar(
                CreateCommandButton("CloseCommandText", "PerformClose", "CanExecuteClose")));
            confirmedRootGrid.Children.Add(checkpointTagPanel);

            ConfirmedRostersContentPage.Content = confirmedRootGrid;
            this.Children.Add(ConfirmedRostersContentPage);

            // Scheduled rosters tab
            ScheduledRostersContentPage.BackgroundColor = (Color)GetResource("BackgroundColor");
            ScheduledRostersContentPage.SetValue(Page.IconProperty, (FileImageSource)Images.ScheduledIcon);
            ScheduledRostersContentPage.SetBinding(Page.TitleProperty, "ScheduledRostersTitle");
            ScheduledRostersContentPage.Mode = RostersViewModelMode.Scheduled;

            ScheduledRostersGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            ScheduledRostersGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });

            var stackLayoutToolbarScheduled = new StackLayout();
            Grid.SetRow(stackLayoutToolbarScheduled, 0);
            PlatformToolbarScheduled.Orientation = StackOrientation.Horizontal;
            PlatformToolbarScheduled.HorizontalOptions = LayoutOptions.Center;
            stackLayoutToolbarScheduled.Children.Add(PlatformToolbarScheduled);
            stackLayoutToolbarScheduled.Children.Add(new NotificationBars());
            stackLayoutToolbarScheduled.Children.Add(CreatePleaseWaitBar());
            ScheduledRostersGrid.Children.Add(stackLayoutToolbarScheduled);
            ScheduledRostersGrid.Children.Add(CreateRostersListView("ScheduledRosters", "IsRefreshingScheduled"));
            ScheduledRostersGrid.Children.Add(CreatePopupOverlay());
            ScheduledRostersGrid.Children.Add(CreateSiteIdentificationNumberPrompt(LayoutOptions.Center, "PopupShown"));

            ScheduledRostersContentPage.Content = ScheduledRostersGrid;
            this.Children.Add(ScheduledRostersContentPage);

            object GetResource(string key) => Application.Current.Resources[key];

            NotificationBar CreatePleaseWaitBar()
            {
                var pleaseWaitBar = new NotificationBar();
                pleaseWaitBar.SetBinding(NotificationBar.TextProperty, "PleaseWaitText");
                pleaseWaitBar.TextColor = (Color)GetResource("PleaseWaitTextColor");
                pleaseWaitBar.SetValue(NotificationBar.SourceProperty, (ImageSource)Images.PleaseWaitIcon);
                pleaseWaitBar.SetBinding(VisualElement.IsVisibleProperty,
                    new Binding("CanExecuteDone", converter: (IValueConverter)GetResource("BooleanToInvertedBooleanConverter")));
                pleaseWaitBar.Style = (Style)GetResource("PleaseWaitStackLayout");
                return pleaseWaitBar;
            }

            ListView CreateRostersListView(string itemsSourcePath, string isRefreshingPath)
            {
                var listView = new ListView();
                Grid.SetRow(listView, 1);
                listView.SetBinding(ListView.ItemsSourceProperty, itemsSourcePath);
                listView.HasUnevenRows = true;
                listView.SetBinding(ListView.IsPullToRefreshEnabledProperty, "CanExecutePullToRefresh");
                listView.SetBinding(ListView.RefreshCommandProperty, "PerformPullToRefresh");
                listView.SetBinding(ListView.IsRefreshingProperty, isRefreshingPath);
                listView.SetBinding(VisualElement.HeightRequestProperty, "ListViewHeightRequest");
                listView.SeparatorVisibility = SeparatorVisibility.None;
                listView.ItemTemplate = new DataTemplate(new RosterCellTemplate(this).LoadDataTemplate);
                return listView;
            }

            Grid CreatePopupOverlay()
            {
                var gridPopupPanel = new Grid { BackgroundColor = Color.White };
                gridPopupPanel.SetBinding(VisualElement.OpacityProperty,
                    new Binding("PopupShown", converter: (IValueConverter)GetResource("BooleanToInvertedOpacityConverter"), converterParameter: "0.5"));
                gridPopupPanel.SetBinding(VisualElement.IsVisibleProperty, "PopupShown");
                return gridPopupPanel;
            }

            StackLayout CreatePromptPanel(LayoutOptions verticalOptions, Binding isVisibleBinding)
            {
                var promptPanel = new StackLayout
                {
                    VerticalOptions = verticalOptions,
                    HorizontalOptions = LayoutOptions.Center,
                    BackgroundColor = AppTheme.AlternativeColor,
                    Padding = new Thickness(12d)
                };
                promptPanel.SetBinding(VisualElement.IsVisibleProperty, isVisibleBinding);
                return promptPanel;
            }

            StackLayout CreateSiteIdentificationNumberPrompt(LayoutOptions verticalOptions, string isVisiblePath)
            {
                var popupStackLayout = CreatePromptPanel(verticalOptions, new Binding(isVisiblePath));
                popupStackLayout.Children.Add(CreatePromptLabel("SiteIdentificationNumberPromptText"));

                var siteIdentificationNumberEntry = new SorbetClearableEntry();
                siteIdentificationNumberEntry.SetBinding(SorbetClearableEntry.EntryTextProperty, "SiteIdentificationNumber");
                siteIdentificationNumberEntry.SetValue(SorbetClearableEntry.EntryKeyboardProperty, Keyboard.Numeric);
                siteIdentificationNumberEntry.SetBinding(SorbetClearableEntry.HasFocusProperty, "ShowSiteIdentificationNumberPrompt");
                siteIdentificationNumberEntry.SetHasFocus = false;
                popupStackLayout.Children.Add(siteIdentificationNumberEntry);

                popupStackLayout.Children.Add(CreateButtonBar(
                    CreateCommandButton("ConfirmCommandText", "PerformConfirm", "CanExecuteConfirm"),
                    CreateCommandButton("CloseCommandText", "PerformClose", "CanExecuteClose")));
                return popupStackLayout;
            }

            Label CreatePromptLabel(string textPath)
            {
                var label = new Label
                {
                    TextColor = (Color)GetResource("ButtonTextColor"),
                    HorizontalOptions = LayoutOptions.Center,
                    HorizontalTextAlignment = TextAlignment.Center
                };
                label.SetBinding(Label.TextProperty, textPath);
                return label;
            }

            StackLayout CreateButtonBar(params Button[] buttons)
            {
                var popupStackButtonBar = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.CenterAndExpand
                };
                foreach (var button in buttons)
                {
                    popupStackButtonBar.Children.Add(button);
                }
                return popupStackButtonBar;
            }

            Button CreateCommandButton(string textPath, string commandPath, string isVisiblePath)
            {
                var button = new Button();
                button.SetBinding(Button.TextProperty, textPath);
                button.SetBinding(Button.CommandProperty, commandPath);
                button.Style = (Style)GetResource("NonGroupButtonStyle");
                button.SetBinding(VisualElement.IsVisibleProperty, isVisiblePath);
                button.WidthRequest = 125d;
                return button;
            }
        }
    }
}
