/*
 * Builds, in code, the list-view cell template for one run-sheet job. Each cell is an outer
 * expander. Its header shows the name, site and duration, plus an alarm marker and a status strip.
 * Its body shows the description, the address, a nested comments expander and the job's action
 * buttons. Every displayed value, visibility and command is bound by property path to the cell's
 * binding context, so the bound job object must expose each of those names. Resources come from
 * FindResource, which LoadJobTemplate calls while it builds the tree, so the resources must
 * already be loaded when the template is built.
 */
using System.Xml.Serialization;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Telerik.XamarinForms.Primitives;
using Telerik.XamarinForms.DataControls.ListView;
using Quavilix.Sorbet.Model;
using Quavilix.Sorbet.View.Controls;

namespace Quavilix.Sorbet.View
{
	public partial class RunSheet_JobCentricView : TabbedPage
	{

		/// <summary>
		/// Looks the key up in the page's own resources first and returns that entry if found;
		/// otherwise it indexes the application-wide dictionary, so a page entry hides an
		/// application entry with the same key.
		/// </summary>
		private object FindResource (string key)
		{
			object value;
			// Resources may be null when the page defines none, so it is checked before
			// TryGetValue.
			if (Resources != null && Resources.TryGetValue (key, out value))
				return value;
			return Application.Current.Resources[key];
		}

		/// <summary>
		/// Colours header text by ContainsAlarmInstruction; the alarm colour resource goes to the
		/// converter as its parameter. A new Binding is built on each call, so each label gets its
		/// own instance.
		/// </summary>
		private Binding AlarmColorBinding ()
		{
			return new Binding ("ContainsAlarmInstruction",
				converter: (IValueConverter)FindResource ("BooleanToInvertedColorConverter"),
				converterParameter: FindResource ("AlarmInstructionColor"));
		}

		/// <summary>
		/// Converts the job's Status to a boolean by comparing against
		/// RunSheetJobStatus.InProgress, passed as the converter parameter. OneWay means a change
		/// on the bound element, such as a user collapsing the expander, is not written back to
		/// Status.
		/// </summary>
		private Binding StatusBinding ()
		{
			return new Binding ("Status", BindingMode.OneWay,
				(IValueConverter)FindResource ("RunSheetJobStatusToBooleanConverter"),
				RunSheetJobStatus.InProgress);
		}

		/// <summary>
		/// Dims an element through the opacity converter when the boolean at path allows it. The
		/// parameter is passed as the string "0.5", so the converter receives text, not a double.
		/// </summary>
		private Binding OpacityBinding (string path)
		{
			return new Binding (path,
				converter: (IValueConverter)FindResource ("BooleanToOpacityConverter"),
				converterParameter: "0.5");
		}

		/// <summary>
		/// Binds the button's Text and Command to the given paths on the job and applies the shared
		/// NonGroupButtonStyle resource; callers add position, size and visibility afterwards.
		/// </summary>
		private Button CreateCommandButton (string textPath, string commandPath)
		{
			var button = new Button ();
			button.SetBinding (Button.TextProperty, new Binding (textPath));
			button.SetBinding (Button.CommandProperty, new Binding (commandPath));
			button.Style = (Style)FindResource ("NonGroupButtonStyle");
			return button;
		}

		/// <summary>
		/// Assembles the whole visual tree from the inside out and returns the cell typed as
		/// object. The order is header grid into header, header into expander, detail grid into
		/// panel, panel into expander content, expander into cell grid, and that grid becomes
		/// cell.View.
		/// </summary>
		private object LoadJobTemplate ()
		{
			var cell = new ListViewTemplateCell ();
			var cellGrid = new Grid ();
			cellGrid.RowDefinitions.Add (new RowDefinition { Height = GridLength.Auto });
			cellGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = GridLength.Star });

			var jobExpander = new RadExpander ();
			Grid.SetRow (jobExpander, 0);
			Grid.SetColumn (jobExpander, 0);
			// An in-progress job opens expanded; any other status leaves it collapsed.
			jobExpander.SetBinding (RadExpander.IsExpandedProperty, StatusBinding ());

			var jobHeader = new ExpanderHeader ();
			jobHeader.IndicatorColor = AppTheme.Color;
			jobHeader.IndicatorFontSize = 48d;
			jobHeader.IndicatorText = "▸";
			jobHeader.BackgroundColor = (Color)FindResource ("RunSheetBackgroundColor");

			var headerGrid = new Grid { VerticalOptions = LayoutOptions.Center };
			headerGrid.RowDefinitions.Add (new RowDefinition { Height = GridLength.Auto });
			headerGrid.RowDefinitions.Add (new RowDefinition { Height = GridLength.Auto });
			headerGrid.RowDefinitions.Add (new RowDefinition { Height = GridLength.Auto });
			headerGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = GridLength.Star });
			headerGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = GridLength.Auto });
			// Three columns: the star column takes the text, the auto column fits the alarm icon,
			// and a fixed 6-unit column holds the status strip.
			headerGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (6) });

			var nameLabel = new Label { FontSize = Device.GetNamedSize (NamedSize.Medium, typeof (Label)) };
			Grid.SetRow (nameLabel, 0);
			Grid.SetColumn (nameLabel, 0);
			nameLabel.SetBinding (Label.TextProperty, new Binding ("NameText"));
			nameLabel.SetBinding (Label.TextColorProperty, AlarmColorBinding ());
			headerGrid.Children.Add (nameLabel);

			var siteLabel = new Label { FontSize = Device.GetNamedSize (NamedSize.Small, typeof (Label)) };
			Grid.SetRow (siteLabel, 1);
			Grid.SetColumn (siteLabel, 0);
			siteLabel.SetBinding (Label.TextProperty, new Binding ("SiteText"));
			siteLabel.SetBinding (Label.TextColorProperty, AlarmColorBinding ());
			headerGrid.Children.Add (siteLabel);

			var durationLabel = new Label { FontSize = Device.GetNamedSize (NamedSize.Micro, typeof (Label)) };
			Grid.SetRow (durationLabel, 2);
			Grid.SetColumn (durationLabel, 0);
			durationLabel.SetBinding (Label.TextProperty, new Binding ("DurationText"));
			durationLabel.SetBinding (Label.TextColorProperty, AlarmColorBinding ());
			headerGrid.Children.Add (durationLabel);

			// Spans all three text rows so the alarm icon sits vertically centred beside the name,
			// site and duration. It is shown only when the job contains an alarm instruction.
			var alarmPanel = new StackLayout ();
			Grid.SetRow (alarmPanel, 0);
			Grid.SetRowSpan (alarmPanel, 3);
			Grid.SetColumn (alarmPanel, 1);
			alarmPanel.BackgroundColor = (Color)FindResource ("AlarmInstructionColor");
			alarmPanel.VerticalOptions = LayoutOptions.Center;
			alarmPanel.HorizontalOptions = LayoutOptions.Center;
			alarmPanel.SetBinding (VisualElement.IsVisibleProperty, new Binding ("ContainsAlarmInstruction"));
			alarmPanel.Children.Add (new Image { Source = Images.AlarmInstructionIcon });
			headerGrid.Children.Add (alarmPanel);

			// Fills the 6-unit column across all three rows and uses the same status binding as
			// the expander, so the strip appears exactly when the job is expanded because it is in
			// progress.
			var statusPanel = new StackLayout ();
			Grid.SetRow (statusPanel, 0);
			Grid.SetRowSpan (statusPanel, 3);
			Grid.SetColumn (statusPanel, 2);
			statusPanel.BackgroundColor = (Color)FindResource ("QuavilixGreenColor");
			statusPanel.VerticalOptions = LayoutOptions.FillAndExpand;
			statusPanel.HorizontalOptions = LayoutOptions.FillAndExpand;
			statusPanel.SetBinding (VisualElement.IsVisibleProperty, StatusBinding ());
			headerGrid.Children.Add (statusPanel);

			jobHeader.Content = headerGrid;
			jobExpander.Header = jobHeader;

			// The detail grid has four auto rows: description, address, comments expander, and a
			// shared action row.
			var detailPanel = new StackLayout { Margin = new Thickness (10, 20, 10, 20) };
			var detailGrid = new Grid ();
			detailGrid.RowDefinitions.Add (new RowDefinition { Height = GridLength.Auto });
			detailGrid.RowDefinitions.Add (new RowDefinition { Height = GridLength.Auto });
			detailGrid.RowDefinitions.Add (new RowDefinition { Height = GridLength.Auto });
			detailGrid.RowDefinitions.Add (new RowDefinition { Height = GridLength.Auto });
			detailGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = GridLength.Star });

			var descriptionLabel = new Label { FontSize = Device.GetNamedSize (NamedSize.Medium, typeof (Label)) };
			Grid.SetRow (descriptionLabel, 0);
			descriptionLabel.SetBinding (Label.TextProperty, new Binding ("DescriptionText"));
			descriptionLabel.TextColor = (Color)FindResource ("TextColor");
			descriptionLabel.VerticalOptions = LayoutOptions.Center;
			descriptionLabel.LineBreakMode = LineBreakMode.WordWrap;
			detailGrid.Children.Add (descriptionLabel);

			var addressLabel = new Label { FontSize = Device.GetNamedSize (NamedSize.Small, typeof (Label)) };
			Grid.SetRow (addressLabel, 1);
			addressLabel.SetBinding (Label.TextProperty, new Binding ("AddressWithNewLinesText"));
			addressLabel.TextColor = (Color)FindResource ("TextColor");
			addressLabel.VerticalOptions = LayoutOptions.Center;
			addressLabel.LineBreakMode = LineBreakMode.WordWrap;
			detailGrid.Children.Add (addressLabel);

			// The nested comments expander has no IsExpanded binding, so it starts in the
			// control's default state regardless of job status. Its smaller 32-unit indicator sets
			// it apart from the 48-unit job indicator.
			var commentsExpander = new RadExpander ();
			Grid.SetRow (commentsExpander, 2);
			var commentsHeader = new ExpanderHeader ();
			commentsHeader.IndicatorColor = AppTheme.Color;
			commentsHeader.IndicatorFontSize = 32d;
			commentsHeader.IndicatorText = "▸";
			commentsHeader.BackgroundColor = (Color)FindResource ("RunSheetBackgroundColor");

			var commentsHeaderGrid = new Grid { VerticalOptions = LayoutOptions.Center };
			commentsHeaderGrid.RowDefinitions.Add (new RowDefinition { Height = GridLength.Auto });
			commentsHeaderGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = GridLength.Star });
			var commentsTitleLabel = new Label { FontSize = Device.GetNamedSize (NamedSize.Small, typeof (Label)) };
			Grid.SetRow (commentsTitleLabel, 0);
			Grid.SetColumn (commentsTitleLabel, 0);
			commentsTitleLabel.SetBinding (Label.TextProperty, new Binding ("CommentsLabelText"));
			commentsHeaderGrid.Children.Add (commentsTitleLabel);
			commentsHeader.Content = commentsHeaderGrid;
			commentsExpander.Header = commentsHeader;

			var commentsPanel = new StackLayout { Margin = new Thickness (5) };
			var commentsGrid = new Grid ();
			commentsGrid.RowDefinitions.Add (new RowDefinition { Height = GridLength.Auto });
			commentsGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = GridLength.Star });
			var commentsLabel = new Label { FontSize = Device.GetNamedSize (NamedSize.Small, typeof (Label)) };
			Grid.SetRow (commentsLabel, 0);
			commentsLabel.SetBinding (Label.TextProperty, new Binding ("CommentsText"));
			commentsLabel.TextColor = (Color)FindResource ("TextColor");
			commentsLabel.VerticalOptions = LayoutOptions.Center;
			commentsLabel.LineBreakMode = LineBreakMode.WordWrap;
			commentsGrid.Children.Add (commentsLabel);
			commentsPanel.Children.Add (commentsGrid);
			commentsExpander.Content = commentsPanel;
			detailGrid.Children.Add (commentsExpander);

			// actionPanel and preStartGrid both occupy row 3. This panel binds ShowPreStart
			// through the inverted-boolean converter, while preStartGrid binds it directly, so the
			// two swap in the same slot as ShowPreStart changes.
			var actionPanel = new StackLayout ();
			Grid.SetRow (actionPanel, 3);
			actionPanel.Orientation = StackOrientation.Horizontal;
			actionPanel.HorizontalOptions = LayoutOptions.CenterAndExpand;
			// Opacity follows IsFake through the inverted-opacity converter, applied to the whole
			// panel on top of each button's own opacity binding.
			actionPanel.SetBinding (VisualElement.OpacityProperty, new Binding ("IsFake", converter: (IValueConverter)FindResource ("BooleanToInvertedOpacityConverter")));
			actionPanel.SetBinding (VisualElement.IsVisibleProperty, new Binding ("ShowPreStart", converter: (IValueConverter)FindResource ("BooleanToInvertedBooleanConverter")));

			var navigateButton = CreateCommandButton ("NavigateCommandText", "PerformNavigate");
			// Navigate and call are always visible and only dimmed by their CanExecute flags,
			// whereas the start button is hidden outright when CanExecuteStartRunSheetJob is
			// false.
			navigateButton.IsVisible = true;
			navigateButton.SetBinding (VisualElement.OpacityProperty, OpacityBinding ("CanExecuteNavigate"));
			navigateButton.WidthRequest = 100d;
			actionPanel.Children.Add (navigateButton);

			var callButton = CreateCommandButton ("CallCommandText", "PerformCall");
			callButton.IsVisible = true;
			callButton.SetBinding (VisualElement.OpacityProperty, OpacityBinding ("CanExecuteCall"));
			callButton.WidthRequest = 100d;
			actionPanel.Children.Add (callButton);

			var startButton = CreateCommandButton ("StartRunSheetJobCommandText", "PerformStartRunSheetJob");
			startButton.SetBinding (VisualElement.IsVisibleProperty, new Binding ("CanExecuteStartRunSheetJob"));
			startButton.WidthRequest = 100d;
			actionPanel.Children.Add (startButton);
			detailGrid.Children.Add (actionPanel);

			// Pre-start layout: row 0 holds the reject-comment entry across both columns, and row
			// 1 holds the buttons in two equal columns.
			var preStartGrid = new Grid ();
			Grid.SetRow (preStartGrid, 3);
			preStartGrid.HorizontalOptions = LayoutOptions.FillAndExpand;
			preStartGrid.SetBinding (VisualElement.OpacityProperty, new Binding ("IsFake", converter: (IValueConverter)FindResource ("BooleanToInvertedOpacityConverter")));
			preStartGrid.SetBinding (VisualElement.IsVisibleProperty, new Binding ("ShowPreStart"));
			preStartGrid.RowDefinitions.Add (new RowDefinition { Height = GridLength.Auto });
			preStartGrid.RowDefinitions.Add (new RowDefinition { Height = GridLength.Auto });
			preStartGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = GridLength.Star });
			preStartGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = GridLength.Star });

			var rejectCommentEntry = new SorbetClearableEntry ();
			Grid.SetRow (rejectCommentEntry, 0);
			Grid.SetColumn (rejectCommentEntry, 0);
			Grid.SetColumnSpan (rejectCommentEntry, 2);
			rejectCommentEntry.SetBinding (SorbetClearableEntry.EntryTextProperty, new Binding ("RejectComment"));
			rejectCommentEntry.SetValue (SorbetClearableEntry.EntryKeyboardProperty, Keyboard.Default);
			// Focus and visibility both follow ShowRejectCommentPrompt, so the entry appears and
			// takes focus together when the prompt is shown.
			rejectCommentEntry.SetBinding (SorbetClearableEntry.HasFocusProperty, new Binding ("ShowRejectCommentPrompt"));
			rejectCommentEntry.SetHasFocus = false;
			rejectCommentEntry.SetBinding (SorbetClearableEntry.EntryPlaceholderProperty, new Binding ("RejectCommentPromptText"));
			rejectCommentEntry.SetBinding (VisualElement.IsVisibleProperty, new Binding ("ShowRejectCommentPrompt"));
			preStartGrid.Children.Add (rejectCommentEntry);

			// Accept and cancel share row 1, column 0. Their visibility bindings on
			// ShowRejectCommentPrompt are opposite (inverted versus direct), so accept shows until
			// the reject prompt opens and cancel replaces it after that.
			var acceptButton = CreateCommandButton ("AcceptCommandText", "PerformAccept");
			Grid.SetRow (acceptButton, 1);
			Grid.SetColumn (acceptButton, 0);
			acceptButton.SetBinding (VisualElement.IsVisibleProperty, new Binding ("ShowRejectCommentPrompt", converter: (IValueConverter)FindResource ("BooleanToInvertedBooleanConverter")));
			acceptButton.SetBinding (VisualElement.OpacityProperty, OpacityBinding ("CanExecuteAccept"));
			acceptButton.WidthRequest = 100d;
			// Aligning the column-0 button to End and the column-1 button to Start pulls the pair
			// towards the centre line between the two equal columns.
			acceptButton.HorizontalOptions = LayoutOptions.End;
			preStartGrid.Children.Add (acceptButton);

			var cancelButton = CreateCommandButton ("CancelCommandText", "PerformCancel");
			Grid.SetRow (cancelButton, 1);
			Grid.SetColumn (cancelButton, 0);
			cancelButton.SetBinding (VisualElement.IsVisibleProperty, new Binding ("ShowRejectCommentPrompt"));
			cancelButton.SetBinding (VisualElement.OpacityProperty, OpacityBinding ("CanExecuteCancel"));
			cancelButton.WidthRequest = 100d;
			cancelButton.HorizontalOptions = LayoutOptions.End;
			preStartGrid.Children.Add (cancelButton);

			var rejectButton = CreateCommandButton ("RejectCommandText", "PerformReject");
			Grid.SetRow (rejectButton, 1);
			Grid.SetColumn (rejectButton, 1);
			// The reject button stays visible in both prompt states. Its command is expected to
			// handle both opening the prompt and submitting the comment, and only its opacity
			// reflects CanExecuteReject.
			rejectButton.IsVisible = true;
			rejectButton.SetBinding (VisualElement.OpacityProperty, OpacityBinding ("CanExecuteReject"));
			rejectButton.WidthRequest = 100d;
			rejectButton.HorizontalOptions = LayoutOptions.Start;
			preStartGrid.Children.Add (rejectButton);
			detailGrid.Children.Add (preStartGrid);

			// Attaching the detail panel as the expander content completes the job expander before
			// it is placed in the single-cell outer grid and returned as the cell's view.
			detailPanel.Children.Add (detailGrid);
			jobExpander.Content = detailPanel;
			cellGrid.Children.Add (jobExpander);
			cell.View = cellGrid;
			return cell;
		}
	}
}
