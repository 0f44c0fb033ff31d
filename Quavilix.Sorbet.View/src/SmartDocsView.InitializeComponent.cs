/*
 * Builds the page's only tab in code: a toolbar and notification bars above a pull-to-refresh
 * document list, layered in one grid with loading visuals bound to IsBusy.
 */
using Xamarin.Forms;

namespace Quavilix.Sorbet.View
{
	public partial class SmartDocsView : global::Quavilix.Sorbet.View.Controls.TidyTabbedPage, global::Quavilix.Sorbet.View.Interfaces.IToolbarPopulator
	{
		/// <summary>
		/// Set by InitializeComponent to the centered horizontal row in the top grid row, and null
		/// until then.
		/// </summary>
		private StackLayout PlatformToolbar;
		private global::Quavilix.Sorbet.View.Controls.ListView SmartDocsList;

		/// <summary>
		/// Builds one tab; list cells pick a per-platform template via selector (each a row of
		/// SmartDocsView.DocumentCell).
		/// </summary>
		private void InitializeComponent()
		{
			IValueConverter Converter(string key) => (IValueConverter)Application.Current.Resources[key];

			var dictionaryResources = new ResourceDictionary();
			var rootPage = new ContentPage();
			rootPage.Resources = dictionaryResources;

			var windowsTemplate = new DataTemplate(LoadDocumentCell);
			dictionaryResources.Add("SmartDocsWinPhoneDataTemplate", windowsTemplate);
			var iOSTemplate = new DataTemplate(LoadDocumentCell);
			dictionaryResources.Add("SmartDocsiOSDataTemplate", iOSTemplate);
			var androidTemplate = new DataTemplate(LoadDocumentCell);
			dictionaryResources.Add("SmartDocsAndroidDataTemplate", androidTemplate);

			var templateSelector = new global::Quavilix.Sorbet.View.Controls.SmartDocsDataTemplateSelector();
			templateSelector.WinPhoneTemplate = windowsTemplate;
			templateSelector.iOSTemplate = iOSTemplate;
			templateSelector.AndroidTemplate = androidTemplate;
			dictionaryResources.Add("SmartDocsDataTemplateSelector", templateSelector);

			Style = (Style)Application.Current.Resources["TabbedPageStyle"];
			SetBinding(Page.IsBusyProperty, new Binding("IsUploading"));

			rootPage.SetBinding(Page.TitleProperty, new Binding("SmartDocsTitle"));
			rootPage.Icon = Images.SmartDocsIcon;

			var mainLayout = new Grid();

			var loadingDialog = new global::Quavilix.Sorbet.View.Controls.LoadingDialog();
			loadingDialog.SetBinding(global::Quavilix.Sorbet.View.Controls.LoadingDialog.IsVisibleProperty, new Binding("IsBusy", converter: Converter("BooleanToPlatformSpecificBooleanConverter")));
			loadingDialog.SetBinding(global::Quavilix.Sorbet.View.Controls.LoadingDialog.TextProperty, new Binding("BusyText"));
			mainLayout.Children.Add(loadingDialog);

			var parentGrid = new Grid();
			parentGrid.RowSpacing = 0;
			parentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			parentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
			parentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

			var stackLayout = new StackLayout();
			Grid.SetRow(stackLayout, 0);
			Grid.SetColumn(stackLayout, 0);
			var toolbar = new StackLayout();
			toolbar.StyleId = "PlatformToolbar";
			toolbar.Orientation = StackOrientation.Horizontal;
			toolbar.HorizontalOptions = LayoutOptions.Center;
			stackLayout.Children.Add(toolbar);
			var notificationBars = new global::Quavilix.Sorbet.View.Controls.NotificationBars();
			stackLayout.Children.Add(notificationBars);
			parentGrid.Children.Add(stackLayout);
			PlatformToolbar = toolbar;

			var smartDocsListView = new global::Quavilix.Sorbet.View.Controls.ListView();
			smartDocsListView.StyleId = "SmartDocsList";
			Grid.SetRow(smartDocsListView, 1);
			Grid.SetColumn(smartDocsListView, 0);
			smartDocsListView.SetBinding(ListView.ItemsSourceProperty, new Binding("SmartDocs", BindingMode.TwoWay));
			smartDocsListView.SetValue(ListView.HasUnevenRowsProperty, true);
			smartDocsListView.SetBinding(ListView.IsPullToRefreshEnabledProperty, new Binding("CanExecutePullToRefresh"));
			smartDocsListView.SetBinding(ListView.RefreshCommandProperty, new Binding("PerformPullToRefresh"));
			smartDocsListView.SetBinding(ListView.IsRefreshingProperty, new Binding("IsRefreshing"));
			smartDocsListView.SetValue(ListView.SeparatorVisibilityProperty, SeparatorVisibility.None);
			smartDocsListView.SetValue(ListView.ItemTemplateProperty, templateSelector);
			parentGrid.Children.Add(smartDocsListView);
			SmartDocsList = smartDocsListView;

			mainLayout.Children.Add(parentGrid);

			var loadingGrid = new Grid();
			loadingGrid.BackgroundColor = Color.White;
			loadingGrid.SetBinding(VisualElement.OpacityProperty, new Binding("IsBusy", converter: Converter("BooleanToInvertedOpacityFalseConverter"), converterParameter: "0.5"));
			loadingGrid.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsBusy", converter: Converter("BooleanToInvertedPlatformSpecificBooleanConverter")));
			mainLayout.Children.Add(loadingGrid);

			var loadingOverlay = new global::Quavilix.Sorbet.View.Controls.LoadingOverlay();
			loadingOverlay.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsBusy", converter: Converter("BooleanToInvertedPlatformSpecificBooleanConverter")));
			loadingOverlay.SetBinding(global::Quavilix.Sorbet.View.Controls.LoadingOverlay.TextProperty, new Binding("BusyText"));
			mainLayout.Children.Add(loadingOverlay);

			rootPage.Content = mainLayout;
			Children.Add(rootPage);
		}
	}
}
