/*
 * Builds the absences tab screen in code rather than from XAML. InitializeComponent hooks up the
 * tab-change handler, the page style and the busy binding, then creates the pending tab and the
 * completed tab in that order. Each tab has a header (platform toolbar, notification bars,
 * please-wait bar) above a list bound to a view-model collection. Every displayed value comes from
 * bindings resolved against the inherited BindingContext. The pending tab also stacks a dimming
 * overlay and a holiday-balance popup over its list, and SwapSelectedTabIcon changes the selected
 * tab's icon after a short delay.
 */
namespace Quavilix.Sorbet.View
{
	using System;
	using System.Threading.Tasks;
	using Xamarin.Forms;
	using Xamarin.Forms.Xaml;

	/// <summary>
	/// Overview screen about absences.
	/// This screen has two tabs.
	/// - One with the pending absences and the data to the given holiday.
	/// - The other with the completed absences.
	/// </summary>
	public partial class AbsencesView : Xamarin.Forms.TabbedPage
	{
		/// <summary>
		/// These fields are assigned by the Create…Page methods during InitializeComponent, so they
		/// stay null until it has run.
		/// </summary>
		private ContentPage PendingAbsencesContentPage;
		private Grid PendingAbsencesGrid;
		private StackLayout PlatformToolbarPending;
		private ContentPage CompletedAbsencesContentPage;
		private Grid CompletedAbsencesGrid;
		private StackLayout PlatformToolbarCompleted;

		/// <summary>
		/// The explicit cast throws InvalidCastException if the stored resource is not a T; for
		/// value types such as Color the boxed value must be exactly that type.
		/// </summary>
		private static T GetResource<T>(string key)
		{
			return (T)Application.Current.Resources[key];
		}

		/// <summary>
		/// The handler is attached before any child is added, so it is already in place for page
		/// changes that adding the children may raise. Adding the pending tab first makes it the
		/// leftmost tab.
		/// </summary>
		private void InitializeComponent()
		{
			this.CurrentPageChanged += this.AbsencesView_OnCurrentPageChanged;
			this.Style = GetResource<Style>("TabbedPageStyle");
			this.SetBinding(Xamarin.Forms.Page.IsBusyProperty, new Binding("IsUploading"));

			this.PendingAbsencesContentPage = this.CreatePendingAbsencesPage();
			this.Children.Add(this.PendingAbsencesContentPage);

			this.CompletedAbsencesContentPage = this.CreateCompletedAbsencesPage();
			this.Children.Add(this.CompletedAbsencesContentPage);
		}

		private ContentPage CreatePendingAbsencesPage()
		{
			ContentPage vPage = new ContentPage
			{
				BackgroundColor = GetResource<Color>("BackgroundColor"),
			};
			vPage.SetValue(Xamarin.Forms.Page.IconProperty, (FileImageSource)Images.ConfirmedIcon);
			vPage.SetBinding(Xamarin.Forms.Page.TitleProperty, new Binding("PendingAbsencesTitle"));

			this.PlatformToolbarPending = new StackLayout
			{
				Orientation = StackOrientation.Horizontal,
				HorizontalOptions = LayoutOptions.Center,
			};

			StackLayout vHeader = new StackLayout();
			// The header goes in row 0 of the grid below, whose Auto height fits the header. The
			// list is put in row 1 by CreateAbsencesListView, and that row's Star height gives it
			// the remaining space.
			Grid.SetRow(vHeader, 0);
			vHeader.Children.Add(this.PlatformToolbarPending);
			vHeader.Children.Add(new Controls.NotificationBars());
			vHeader.Children.Add(CreatePleaseWaitBar());

			ListView vListView = CreateAbsencesListView("PendingAbsences");
			// DataTemplate calls this loader each time it needs a new cell, so every row gets its
			// own template instance.
			vListView.ItemTemplate = new DataTemplate(this.LoadPendingAbsenceTemplate);

			this.PendingAbsencesGrid = new Grid
			{
				RowDefinitions =
				{
					new RowDefinition { Height = GridLength.Auto },
					new RowDefinition { Height = GridLength.Star },
				},
			};
			this.PendingAbsencesGrid.Children.Add(vHeader);
			this.PendingAbsencesGrid.Children.Add(vListView);

			Grid vOverlay = new Grid
			{
				BackgroundColor = Color.White,
			};
			// The overlay is shown only while PopupShown is true; its opacity comes from the named
			// converter with parameter "0.5".
			vOverlay.SetBinding(VisualElement.OpacityProperty, new Binding("PopupShown", converter: GetResource<IValueConverter>("BooleanToInvertedOpacityConverter"), converterParameter: "0.5"));
			vOverlay.SetBinding(VisualElement.IsVisibleProperty, new Binding("PopupShown"));

			HtmlWebViewSource vHtmlSource = new HtmlWebViewSource();
			vHtmlSource.SetBinding(HtmlWebViewSource.HtmlProperty, new Binding("HolidayBalanceMessageHtml"));

			// The request sizes give the web view a 300 by 150 area inside the centered popup.
			WebView vWebView = new WebView
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand,
				HeightRequest = 150d,
				WidthRequest = 300d,
				Source = vHtmlSource,
			};

			Button vCloseButton = new Button
			{
				Style = GetResource<Style>("NonGroupButtonStyle"),
				WidthRequest = 125d,
			};
			vCloseButton.SetBinding(Button.TextProperty, new Binding("CloseCommandText"));
			vCloseButton.SetBinding(Button.CommandProperty, new Binding("PerformClose"));
			vCloseButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("CanExecuteClose"));

			StackLayout vButtons = new StackLayout
			{
				Orientation = StackOrientation.Horizontal,
				HorizontalOptions = LayoutOptions.CenterAndExpand,
			};
			vButtons.Children.Add(vCloseButton);

			StackLayout vHolidayBalancePopup = new StackLayout
			{
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.Center,
				BackgroundColor = AppTheme.AlternativeColor,
				Padding = new Thickness(12d),
			};
			// The popup's visibility depends on whether the HTML string is populated, as judged by
			// the converter, and is bound separately from PopupShown.
			vHolidayBalancePopup.SetBinding(VisualElement.IsVisibleProperty, new Binding("HolidayBalanceMessageHtml", converter: GetResource<IValueConverter>("PopulatedStringToBooleanConverter")));
			vHolidayBalancePopup.Children.Add(vWebView);
			vHolidayBalancePopup.Children.Add(vButtons);

			// A grid without row definitions places all three children in one cell, and later
			// children draw on top, giving the order list, overlay, popup.
			Grid vContent = new Grid();
			vContent.Children.Add(this.PendingAbsencesGrid);
			vContent.Children.Add(vOverlay);
			vContent.Children.Add(vHolidayBalancePopup);

			vPage.Content = vContent;
			return vPage;
		}

		private ContentPage CreateCompletedAbsencesPage()
		{
			ContentPage vPage = new ContentPage
			{
				BackgroundColor = GetResource<Color>("BackgroundColor"),
			};
			vPage.SetValue(Xamarin.Forms.Page.IconProperty, (FileImageSource)Images.ScheduledIcon);
			vPage.SetBinding(Xamarin.Forms.Page.TitleProperty, new Binding("CompletedAbsencesTitle"));

			this.PlatformToolbarCompleted = new StackLayout
			{
				Orientation = StackOrientation.Horizontal,
				HorizontalOptions = LayoutOptions.Center,
			};

			StackLayout vHeader = new StackLayout();
			Grid.SetRow(vHeader, 0);
			vHeader.Children.Add(this.PlatformToolbarCompleted);
			vHeader.Children.Add(new Controls.NotificationBars());
			vHeader.Children.Add(CreatePleaseWaitBar());

			ListView vListView = CreateAbsencesListView("CompletedAbsences");
			vListView.ItemTemplate = new DataTemplate(this.LoadCompletedAbsenceTemplate);

			this.CompletedAbsencesGrid = new Grid
			{
				RowDefinitions =
				{
					new RowDefinition { Height = GridLength.Auto },
					new RowDefinition { Height = GridLength.Star },
				},
			};
			this.CompletedAbsencesGrid.Children.Add(vHeader);
			this.CompletedAbsencesGrid.Children.Add(vListView);

			// The completed tab has no overlay or popup, so its list grid is the page content
			// directly.
			vPage.Content = this.CompletedAbsencesGrid;
			return vPage;
		}

		/// <summary>
		/// The method is static because everything in the bar comes from bindings or application
		/// resources; the bar is visible only while DownloadInProgress is true.
		/// </summary>
		private static Controls.NotificationBar CreatePleaseWaitBar()
		{
			Controls.NotificationBar vBar = new Controls.NotificationBar();
			vBar.SetBinding(Controls.NotificationBar.TextProperty, new Binding("PleaseWaitText"));
			vBar.TextColor = GetResource<Color>("PleaseWaitTextColor");
			vBar.SetValue(Controls.NotificationBar.SourceProperty, (ImageSource)Images.PleaseWaitIcon);
			vBar.SetBinding(VisualElement.IsVisibleProperty, new Binding("DownloadInProgress"));
			vBar.Style = GetResource<Style>("PleaseWaitStackLayout");
			return vBar;
		}

		/// <summary>
		/// Both tabs share this setup, and only the collection path differs. Refresh state and
		/// commands bind to the same view-model properties for both lists.
		/// </summary>
		private static ListView CreateAbsencesListView(string itemsSourcePath)
		{
			ListView vListView = new ListView
			{
				HasUnevenRows = true,
				SeparatorColor = AppTheme.Color,
			};
			Grid.SetRow(vListView, 1);
			vListView.SetBinding(ItemsView<Cell>.ItemsSourceProperty, new Binding(itemsSourcePath));
			vListView.SetBinding(ListView.IsPullToRefreshEnabledProperty, new Binding("CanExecutePullToRefresh"));
			vListView.SetBinding(ListView.RefreshCommandProperty, new Binding("PerformPullToRefresh"));
			vListView.SetBinding(ListView.IsRefreshingProperty, new Binding("IsRefreshing"));
			vListView.SetBinding(VisualElement.HeightRequestProperty, new Binding("ListViewHeightRequest"));
			return vListView;
		}

		/// <summary>
		/// Pending rows carry the toggle (AbsencesView.AbsenceCellTemplate); completed rows are read-only
		/// (AbsencesView.RowTemplate).
		/// </summary>
		private object LoadPendingAbsenceTemplate()
		{
			return new AbsenceCellTemplate().LoadDataTemplate();
		}

		private object LoadCompletedAbsenceTemplate()
		{
			return this.LoadDataTemplate();
		}

		private void SwapSelectedTabIcon()
		{
			ContentPage vSelectedPage = (ContentPage)this.CurrentPage;
			// A non-file icon source gives null here, which matches neither branch, so the icon is
			// left unchanged.
			string vIconFile = (vSelectedPage.IconImageSource as FileImageSource)?.File;

			if (vIconFile == Images.IncompleteIcon)
			{
				// The change is delayed by 250 ms and posted to the main thread. The captured page
				// receives the new icon even if another tab is selected in the meantime.
				Device.BeginInvokeOnMainThread(async () =>
				{
					await Task.Delay(250);
					vSelectedPage.IconImageSource = Images.CompletedIconSelected;
				});
			}
			else if (vIconFile == Images.ScheduledIcon)
			{
				Device.BeginInvokeOnMainThread(async () =>
				{
					await Task.Delay(250);
					vSelectedPage.IconImageSource = Images.CompletedIconSelected;
				});
			}
		}
	}
}
