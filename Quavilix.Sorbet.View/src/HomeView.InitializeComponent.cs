/*
 * Builds the home page in code: a loading dialog and notification bars sit above a scrolling grid
 * of tiles, with a password prompt over it, all bound to view-model paths. CreateMetroTile makes
 * the tiles, and GetStaticResource supplies styles and colors.
 */
namespace Quavilix.Sorbet.View
{
    using Quavilix.Sorbet.ViewModel;
    using Quavilix.Sorbet.View.Controls;
    using Xamarin.Forms;
    using Xamarin.Forms.Internals;
    using Xamarin.Forms.Xaml;

    public partial class HomeView : TidyContentPage
    {
        private void InitializeComponent()
        {
            var nameScope = NameScope.GetNameScope(this) ?? new NameScope();
            NameScope.SetNameScope(this, nameScope);

            this.SetBinding(TitleProperty, "ViewTitle");
            BackgroundColor = GetStaticResource<Color>("BackgroundColor");
            this.SetBinding(IsBusyProperty, "IsUploading");

            var rootGrid = new Grid { RowSpacing = 0d };
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            var loadingDialog = new LoadingDialog();
            Grid.SetRow(loadingDialog, 0);
            Grid.SetRowSpan(loadingDialog, 2);
            loadingDialog.SetBinding(LoadingDialog.IsVisibleProperty,
                new Binding("IsBusy", converter: GetStaticResource<IValueConverter>("BooleanToPlatformSpecificBooleanConverter")));
            loadingDialog.SetBinding(LoadingDialog.TextProperty, "BusyText");
            rootGrid.Children.Add(loadingDialog);

            var notificationLayout = new StackLayout();
            Grid.SetRow(notificationLayout, 0);
            notificationLayout.Children.Add(new NotificationBars());

            var downloadBar = new NotificationBar();
            downloadBar.SetBinding(NotificationBar.TextProperty, "DownloadText");
            downloadBar.TextColor = GetStaticResource<Color>("DownloadTextColor");
            downloadBar.SetValue(NotificationBar.SourceProperty, (ImageSource)Images.DownloadIcon);
            downloadBar.SetBinding(VisualElement.IsVisibleProperty, "DownloadInProgress");
            downloadBar.Style = GetStaticResource<Style>("DownloadStackLayout");
            notificationLayout.Children.Add(downloadBar);
            rootGrid.Children.Add(notificationLayout);

            var scrollView = new ScrollView();
            Grid.SetRow(scrollView, 1);

            var contentGrid = new Grid();

            MetroTileGrid = new Grid
            {
                RowSpacing = 2d,
                ColumnSpacing = 2d,
                Padding = new Thickness(2d)
            };
            nameScope.RegisterName("MetroTileGrid", MetroTileGrid);
            if (MetroTileGrid.StyleId == null)
            {
                MetroTileGrid.StyleId = "MetroTileGrid";
            }
            for (int row = 0; row < 6; row++)
            {
                MetroTileGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            }
            MetroTileGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            MetroTileGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var rostersTile = CreateMetroTile(0, 0, "RostersCommandText", "RostersCommandImage", "RostersMetroTileValues", null, "HomeViewButtonStyle", "HomeViewImageStyle");
            rostersTile.SetBinding(MetroTile.CommandProperty, "PerformRosters");
            MetroTileGrid.Children.Add(rostersTile);

            var logOffTile = CreateMetroTile(0, 1, "LogOffCommandText", "LogOffCommandImage", "LogOffMetroTileValues", null, "HomeViewButtonStyle", "HomeViewImageStyle");
            logOffTile.SetBinding(MetroTile.CommandProperty, "PerformLogOff");
            MetroTileGrid.Children.Add(logOffTile);

            var emailControlRoomTile = CreateMetroTile(1, 0, "EmailControlRoomCommandText", "EmailControlRoomCommandImage", "EmailControlRoomMetroTileValues", null, "HomeViewButtonStyle", "HomeViewImageStyle");
            emailControlRoomTile.SetBinding(MetroTile.CommandProperty, "PerformEmailControlRoom");
            MetroTileGrid.Children.Add(emailControlRoomTile);

            var callControlRoomTile = CreateMetroTile(1, 1, "CallControlRoomCommandText", "CallControlRoomCommandImage", "CallControlRoomMetroTileValues", null, "HomeViewButtonStyle", "HomeViewImageStyle");
            callControlRoomTile.SetBinding(MetroTile.CommandProperty, "PerformCallControlRoom");
            MetroTileGrid.Children.Add(callControlRoomTile);

            var advancedTile = CreateMetroTile(2, 0, "AdvancedCommandText", "AdvancedCommandImage", "AdvancedMetroTileValues", "CanShowAdvanced", "HomeViewButtonStyle", "HomeViewImageStyle");
            advancedTile.SetBinding(MetroTile.CommandProperty, "PerformAdvanced");
            MetroTileGrid.Children.Add(advancedTile);

            var myHolidaysTile = CreateMetroTile(2, 1, "MyHolidaysCommandText", "MyHolidaysCommandImage", "MyHolidaysMetroTileValues", "CanShowMyHolidays", "HomeViewButtonStyle", "HomeViewImageStyle");
            myHolidaysTile.SetBinding(MetroTile.CommandProperty, "PerformMyHolidays");
            MetroTileGrid.Children.Add(myHolidaysTile);

            var paySummaryTile = CreateMetroTile(3, 0, "EmployeePaySummaryCommandText", "EmployeePaySummaryCommandImage", "EmployeePaySummaryMetroTileValues", "CanShowEmployeePaySummary", "HomeViewButtonStyle", "HomeViewImageStyle");
            paySummaryTile.SetBinding(MetroTile.CommandProperty, "PerformEmployeePaySummary");
            MetroTileGrid.Children.Add(paySummaryTile);

            var runSheetTile = CreateMetroTile(3, 1, "RunSheetCommandText", "RunSheetCommandImage", "RunSheetMetroTileValues", "CanShowRunSheet", "HomeViewButtonStyle", "HomeViewImageStyle");
            runSheetTile.SetBinding(MetroTile.CommandProperty, "PerformRunSheet");
            MetroTileGrid.Children.Add(runSheetTile);

            var registerFaceButton = new Button();
            Grid.SetRow(registerFaceButton, 4);
            Grid.SetColumn(registerFaceButton, 0);
            registerFaceButton.SetBinding(Button.CommandProperty, "PerformRegisterFace");
            registerFaceButton.SetBinding(Button.TextProperty, "RegisterFaceCommandText");
            registerFaceButton.Style = GetStaticResource<Style>("HomeViewButtonStyle");
            registerFaceButton.SetBinding(VisualElement.IsVisibleProperty, "CanShowRegisterFace");
            MetroTileGrid.Children.Add(registerFaceButton);

            var sosTile = CreateMetroTile(4, 1, "SOSCommandText", "SOSCommandImage", "SOSMetroTileValues", "CanShowSOS", "HomeViewSOSButtonStyle", "HomeViewSOSImageStyle");
            sosTile.SetBinding(MetroTile.TimerElapsedCommandProperty, "PerformSOS");
            sosTile.SetValue(MetroTile.IsDynamicProperty, false);
            MetroTileGrid.Children.Add(sosTile);

            var smartFormsTile = CreateMetroTile(5, 0, "SmartFormsCommandText", "SmartFormsCommandImage", "SmartFormsMetroTileValues", "CanShowSmartForms", "HomeViewButtonStyle", "HomeViewImageStyle");
            smartFormsTile.SetBinding(MetroTile.CommandProperty, "PerformSmartForms");
            MetroTileGrid.Children.Add(smartFormsTile);

            var myMessagesTile = CreateMetroTile(5, 1, "MyMessagesCommandText", "MyMessagesCommandImage", "MyMessagesMetroTileValues", "CanShowMyMessages", "HomeViewButtonStyle", "HomeViewImageStyle");
            myMessagesTile.SetBinding(MetroTile.CommandProperty, "PerformMyMessages");
            MetroTileGrid.Children.Add(myMessagesTile);

            contentGrid.Children.Add(MetroTileGrid);

            var popupOverlay = new Grid { BackgroundColor = Color.White };
            popupOverlay.SetBinding(VisualElement.OpacityProperty,
                new Binding("PopupShown", converter: GetStaticResource<IValueConverter>("BooleanToInvertedOpacityConverter"), converterParameter: "0.5"));
            popupOverlay.SetBinding(VisualElement.IsVisibleProperty, "PopupShown");
            contentGrid.Children.Add(popupOverlay);

            var passwordLayout = new StackLayout
            {
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Center,
                BackgroundColor = AppTheme.AlternativeColor,
                Padding = new Thickness(12d, 6d, 12d, 6d)
            };
            passwordLayout.SetBinding(VisualElement.IsVisibleProperty, "PromptForPassword");

            var passwordPromptLabel = new Label { HorizontalOptions = LayoutOptions.CenterAndExpand };
            passwordPromptLabel.SetBinding(Label.TextProperty, "EnterPasswordPrompt");
            passwordPromptLabel.TextColor = GetStaticResource<Color>("AlternateTextColor");
            passwordLayout.Children.Add(passwordPromptLabel);

            var passwordEntryLayout = new StackLayout();
            var passwordEntry = new SorbetClearableEntry();
            passwordEntry.SetBinding(SorbetClearableEntry.EntryTextProperty, "Password");
            passwordEntry.SetBinding(SorbetClearableEntry.EntryPlaceholderProperty, "PasswordPlaceholder");
            passwordEntry.SetValue(SorbetClearableEntry.EntryIconProperty, (ImageSource)Images.PasswordIcon);
            passwordEntry.EntryIsPassword = true;
            passwordEntry.StyleId = "PasswordClearableEntry";
            passwordEntry.SetBinding(SorbetClearableEntry.HasFocusProperty, "PromptForPassword");
            passwordEntryLayout.Children.Add(passwordEntry);
            passwordLayout.Children.Add(passwordEntryLayout);

            var passwordButtonsLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            var cancelButton = new Button();
            cancelButton.SetBinding(Button.TextProperty, "CancelCommandText");
            cancelButton.SetBinding(Button.CommandProperty, "PerformCancel");
            cancelButton.Style = GetStaticResource<Style>("NonGroupButtonStyle");
            cancelButton.IsVisible = true;
            cancelButton.HorizontalOptions = LayoutOptions.FillAndExpand;
            passwordButtonsLayout.Children.Add(cancelButton);

            var confirmButton = new Button();
            confirmButton.SetBinding(Button.TextProperty, "ConfirmCommandText");
            confirmButton.SetBinding(Button.CommandProperty, "PerformConfirm");
            confirmButton.Style = GetStaticResource<Style>("NonGroupButtonStyle");
            confirmButton.IsVisible = true;
            confirmButton.HorizontalOptions = LayoutOptions.FillAndExpand;
            passwordButtonsLayout.Children.Add(confirmButton);

            passwordLayout.Children.Add(passwordButtonsLayout);
            contentGrid.Children.Add(passwordLayout);

            scrollView.Content = contentGrid;
            rootGrid.Children.Add(scrollView);

            Content = rootGrid;
        }

        private MetroTile CreateMetroTile(int row, int column, string textPath, string imagePath, string valuesPath, string isVisiblePath, string buttonStyleKey, string imageStyleKey)
        {
            var tile = new MetroTile();
            Grid.SetRow(tile, row);
            Grid.SetColumn(tile, column);
            tile.SetBinding(MetroTile.TextProperty, textPath);
            tile.Style = GetStaticResource<Style>("MetroTileStyle");
            tile.SetBinding(MetroTile.SourceProperty, imagePath);
            tile.SetBinding(MetroTile.MetroTileValuesProperty, valuesPath);
            // A null path leaves the tile visible all the time, as for the first four tiles.
            if (isVisiblePath != null)
            {
                tile.SetBinding(VisualElement.IsVisibleProperty, isVisiblePath);
            }
            tile.SetValue(MetroTile.FontSizeProperty, 18d);
            tile.ButtonStyle = GetStaticResource<Style>(buttonStyleKey);
            tile.ImageStyle = GetStaticResource<Style>(imageStyleKey);
            return tile;
        }

        private T GetStaticResource<T>(string key)
        {
            // Page resources win over application ones, and the cast expects the stored value to
            // already be a T.
            if (Resources != null && Resources.TryGetValue(key, out object value))
            {
                return (T)value;
            }
            return (T)Application.Current.Resources[key];
        }
    }
}
