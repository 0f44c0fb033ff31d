/*
 * Builds the tasks tab in code: a shift list with rows chosen by a template selector, notification
 * bars above it, and overlaid tag, PIN and loading panels whose visibility is bound to view-model
 * flags.
 */
using Quavilix.Sorbet.View.Controls;
using Quavilix.Sorbet.View.Controls.DataTemplates;
using Quavilix.Sorbet.View.Interfaces;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using ListView = Quavilix.Sorbet.View.Controls.ListView;

namespace Quavilix.Sorbet.View
{
    public partial class TaskListView : TidyTabbedPage, IToolbarPopulator
    {
        private StackLayout PlatformToolbar;
        private ListView PatrolShiftList;
        /// <summary>
        /// Each PIN digit accepts one character; digits 2 to 5 carry a backspace behavior naming
        /// the digit before them.
        /// </summary>
        private PinEntry PinDigit1;
        private PinEntry PinDigit2;
        private PinEntry PinDigit3;
        private PinEntry PinDigit4;
        private PinEntry PinDigit5;

        #region Methods

        private void InitializeComponent()
        {
            INameScope nameScope = NameScope.GetNameScope(this) ?? new NameScope();
            NameScope.SetNameScope(this, nameScope);

            var resources = new ResourceDictionary();
            object resource(string key) =>
                resources.TryGetValue(key, out var value) ? value : Application.Current.Resources[key];

            resources.Add("CheckCallDataTemplate", new CheckCallDataTemplate());
            resources.Add("ParentShiftItemDataTemplate", new ParentShiftItemDataTemplate());
            resources.Add("ParentShiftItemWithNotesDataTemplate", new ParentShiftItemWithNotesDataTemplate());
            resources.Add("ParentUnscheduledShiftItemDataTemplate", new ParentUnscheduledShiftItemDataTemplate());
            resources.Add("ParentUnscheduledShiftItemWithNotesDataTemplate", new ParentUnscheduledShiftItemWithNotesDataTemplate());
            resources.Add("ChildCheckpointDataTemplate", new ChildCheckpointDataTemplate());
            resources.Add("ChildUnscheduledCheckpointDataTemplate", new ChildUnscheduledCheckpointDataTemplate());
            resources.Add("ChildTaskTypeDataTemplate", new ChildTaskTypeDataTemplate());
            resources.Add("ChildUnscheduledTaskTypeDataTemplate", new ChildUnscheduledTaskTypeDataTemplate());
            resources.Add("ShiftEndDataTemplate", new ShiftEndDataTemplate());
            resources.Add("ErrorDataTemplate", new ErrorDataTemplate());

            var bindingDataTemplateSelector = new TaskListDataTemplateSelector
            {
                CheckCallDataTemplate = (DataTemplate) resource("CheckCallDataTemplate"),
                ParentShiftItemDataTemplate = (DataTemplate) resource("ParentShiftItemDataTemplate"),
                ParentShiftItemWithNotesDataTemplate = (DataTemplate) resource("ParentShiftItemWithNotesDataTemplate"),
                ParentUnscheduledShiftItemDataTemplate = (DataTemplate) resource("ParentUnscheduledShiftItemDataTemplate"),
                ParentUnscheduledShiftItemWithNotesDataTemplate = (DataTemplate) resource("ParentUnscheduledShiftItemWithNotesDataTemplate"),
                ChildCheckpointDataTemplate = (DataTemplate) resource("ChildCheckpointDataTemplate"),
                ChildUnscheduledCheckpointDataTemplate = (DataTemplate) resource("ChildUnscheduledCheckpointDataTemplate"),
                ChildTaskTypeDataTemplate = (DataTemplate) resource("ChildTaskTypeDataTemplate"),
                ChildUnscheduledTaskTypeDataTemplate = (DataTemplate) resource("ChildUnscheduledTaskTypeDataTemplate"),
                ShiftEndDataTemplate = (DataTemplate) resource("ShiftEndDataTemplate"),
                ErrorDataTemplate = (DataTemplate) resource("ErrorDataTemplate")
            };
            resources.Add(nameof(TaskListDataTemplateSelector), bindingDataTemplateSelector);

            Style = (Style) resource("TabbedPageStyle");
            this.SetBinding(Page.IsBusyProperty, "IsUploading");

            var tasksPage = new ContentPage();
            tasksPage.SetBinding(TitleProperty, "TasksTitle");
            tasksPage.Icon = Images.TasksIcon;
            tasksPage.Resources = resources;

            PlatformToolbar = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                StyleId = nameof(PlatformToolbar)
            };

            var downloadNotificationBar = new NotificationBar
            {
                TextColor = (Color) resource("DownloadTextColor"),
                Style = (Style) resource("DownloadStackLayout")
            };
            downloadNotificationBar.SetBinding(NotificationBar.TextProperty, "DownloadText");
            downloadNotificationBar.SetValue(NotificationBar.SourceProperty, (ImageSource) Images.DownloadIcon);
            downloadNotificationBar.SetBinding(VisualElement.IsVisibleProperty, "DownloadInProgress");

            var estimotePermissionDeniedNotificationBar = new NotificationBar
            {
                TextColor = (Color) resource("EstimotePermissionDeniedTextColor"),
                Style = (Style) resource("EstimotePermissionDeniedStackLayout")
            };
            estimotePermissionDeniedNotificationBar.SetBinding(NotificationBar.CommandProperty, "PerformLocationServicesOff");
            estimotePermissionDeniedNotificationBar.SetBinding(NotificationBar.TextProperty, "EstimotePermissionDeniedText");
            estimotePermissionDeniedNotificationBar.SetValue(NotificationBar.SourceProperty, (ImageSource) Images.EstimotePermissionDenied);
            estimotePermissionDeniedNotificationBar.SetBinding(VisualElement.IsVisibleProperty, "EstimotePermissionDenied");

            var notificationStackLayout = new StackLayout
            {
                Children =
                {
                    PlatformToolbar,
                    new NotificationBars(),
                    downloadNotificationBar,
                    estimotePermissionDeniedNotificationBar
                }
            };
            Grid.SetRow(notificationStackLayout, 0);
            Grid.SetColumn(notificationStackLayout, 0);

            PatrolShiftList = new ListView
            {
                HasUnevenRows = true,
                SeparatorVisibility = SeparatorVisibility.None,
                ItemTemplate = (DataTemplate) resource(nameof(TaskListDataTemplateSelector)),
                StyleId = nameof(PatrolShiftList)
            };
            PatrolShiftList.SetBinding(ItemsView<Cell>.ItemsSourceProperty, "ShiftItems", BindingMode.TwoWay);
            PatrolShiftList.SetBinding(ListView.IsPullToRefreshEnabledProperty, "CanExecutePullToRefresh");
            PatrolShiftList.SetBinding(ListView.RefreshCommandProperty, "PerformPullToRefresh");
            PatrolShiftList.SetBinding(ListView.IsRefreshingProperty, "IsRefreshing");
            Grid.SetRow(PatrolShiftList, 1);
            Grid.SetColumn(PatrolShiftList, 0);

            Grid grid = new Grid
            {
                RowSpacing = 0,
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Star }
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star }
                },
                Children =
                {
                    notificationStackLayout,
                    PatrolShiftList
                }
            };

            StackLayout popup = new StackLayout
            {
                BackgroundColor = Color.White
            };
            popup.SetBinding(VisualElement.OpacityProperty,
                new Binding("PopupShown",
                    converter: (IValueConverter) resource("BooleanToInvertedOpacityConverter"),
                    converterParameter: "0.5"));
            popup.SetBinding(VisualElement.IsVisibleProperty, "PopupShown");

            Label tagLabel(string textPath)
            {
                var label = new Label
                {
                    TextColor = (Color) resource("ButtonTextColor"),
                    HorizontalOptions = LayoutOptions.Center,
                    HorizontalTextAlignment = TextAlignment.Center
                };
                label.SetBinding(Label.TextProperty, textPath);
                return label;
            }

            Button commandButton(string textPath, string commandPath)
            {
                var button = new Button
                {
                    Style = (Style) resource("NonGroupButtonStyle")
                };
                button.SetBinding(Button.TextProperty, textPath);
                button.SetBinding(Button.CommandProperty, commandPath);
                return button;
            }

            Button tagButton(string textPath, string commandPath, string canExecutePath)
            {
                var button = commandButton(textPath, commandPath);
                button.SetBinding(VisualElement.IsVisibleProperty, canExecutePath);
                button.WidthRequest = 125;
                return button;
            }

            StackLayout tagButtonRow(params Button[] buttons)
            {
                var row = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.CenterAndExpand
                };
                foreach (var button in buttons)
                {
                    row.Children.Add(button);
                }
                return row;
            }

            StackLayout tagScanningStackLayout = new StackLayout
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                BackgroundColor = AppTheme.AlternativeColor,
                Padding = new Thickness(12),
                Children =
                {
                    tagLabel("ScannedCheckpointTagDisplayText"),
                    tagLabel("ScannedCheckpointTagText"),
                    tagButtonRow(
                        tagButton("LaunchContentCommandText", "PerformLaunchContent", "CanExecuteLaunchContent"),
                        tagButton("OnlineInfoCommandText", "PerformOnlineInfo", "CanExecuteOnlineInfo")),
                    tagButtonRow(
                        tagButton("SmartFormCommandText", "PerformSmartForm", "CanExecuteSmartForm"),
                        tagButton("ManuallyCompleteShiftCommandText", "PerformManuallyCompleteShift", "CanExecuteManuallyCompleteShift")),
                    tagButtonRow(
                        tagButton("WriteTagCommandText", "PerformWriteTag", "CanExecuteWriteTag")),
                    tagButtonRow(
                        tagButton("CloseCommandText", "PerformClose", "CanExecuteClose"))
                }
            };
            tagScanningStackLayout.SetBinding(VisualElement.IsVisibleProperty, "ScannedCheckpointTag",
                converter: (IValueConverter) resource("ObjectToBooleanConverter"));

            PinEntry pinEntry(string name, string nextEntryNamePath, string previousEntryName)
            {
                var entry = new PinEntry
                {
                    Style = (Style) resource("PinEntryStyle"),
                    StyleId = name
                };
                entry.SetBinding(Entry.TextProperty, "CurrentCheckCallShiftItem." + name);

                var maximumLengthBehavior = new OnTextChangedMaximumLengthBehavior { MaximumLength = 1 };
                if (nextEntryNamePath != null)
                {
                    maximumLengthBehavior.SetBinding(OnTextChangedMaximumLengthBehavior.NextEntryNameProperty, nextEntryNamePath);
                }
                entry.Behaviors.Add(maximumLengthBehavior);

                if (previousEntryName != null)
                {
                    entry.Behaviors.Add(new OnBackspacePressedBehavior { PreviousEntryName = previousEntryName });
                }
                return entry;
            }

            PinDigit1 = pinEntry("PinDigit1", "CurrentCheckCallShiftItem.PinDigit1NextEntryName", null);
            PinDigit1.SetBinding(PinEntry.HasFocusProperty, "AcceptsPin");
            PinDigit2 = pinEntry("PinDigit2", "CurrentCheckCallShiftItem.PinDigit2NextEntryName", "PinDigit1");
            PinDigit3 = pinEntry("PinDigit3", "CurrentCheckCallShiftItem.PinDigit3NextEntryName", "PinDigit2");
            PinDigit4 = pinEntry("PinDigit4", "CurrentCheckCallShiftItem.PinDigit4NextEntryName", "PinDigit3");
            PinDigit5 = pinEntry("PinDigit5", null, "PinDigit4");
            PinDigit5.SetBinding(VisualElement.IsVisibleProperty, "CurrentCheckCallShiftItem.ShowPinDigit5");

            Button pinButton(string textPath, string commandPath, string opacityPath)
            {
                var button = commandButton(textPath, commandPath);
                button.SetBinding(VisualElement.OpacityProperty, opacityPath);
                button.IsVisible = true;
                button.HorizontalOptions = LayoutOptions.FillAndExpand;
                return button;
            }

            var pinPromptLabel = new Label
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                TextColor = (Color) resource("AlternateTextColor")
            };
            pinPromptLabel.SetBinding(Label.TextProperty, "CurrentCheckCallShiftItem.EnterPinPrompt");

            StackLayout checkPinStackLayout = new StackLayout
            {
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Center,
                BackgroundColor = AppTheme.AlternativeColor,
                Padding = new Thickness(12, 0, 12, 0),
                Children =
                {
                    pinPromptLabel,
                    new StackLayout
                    {
                        Orientation = StackOrientation.Horizontal,
                        Children =
                        {
                            PinDigit1,
                            PinDigit2,
                            PinDigit3,
                            PinDigit4,
                            PinDigit5
                        }
                    },
                    new StackLayout
                    {
                        Orientation = StackOrientation.Horizontal,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        Children =
                        {
                            pinButton("CurrentCheckCallShiftItem.CancelCommandText", "CurrentCheckCallShiftItem.PerformCancel", "CurrentCheckCallShiftItem.CancelOpacity"),
                            pinButton("CurrentCheckCallShiftItem.ConfirmCommandText", "CurrentCheckCallShiftItem.PerformConfirm", "CurrentCheckCallShiftItem.ConfirmOpacity")
                        }
                    }
                }
            };
            checkPinStackLayout.SetBinding(VisualElement.IsVisibleProperty, "AcceptsPin");

            var loadingOverlay = new LoadingOverlay();
            loadingOverlay.SetBinding(VisualElement.IsVisibleProperty, "IsShiftEndInProgress");
            loadingOverlay.SetBinding(LoadingOverlay.TextProperty, "ShiftEndInProgressText");

            tasksPage.Content = new Grid
            {
                Children =
                {
                    grid,
                    popup,
                    tagScanningStackLayout,
                    checkPinStackLayout,
                    loadingOverlay
                }
            };

            nameScope.RegisterName(nameof(PlatformToolbar), PlatformToolbar);
            nameScope.RegisterName(nameof(PatrolShiftList), PatrolShiftList);
            nameScope.RegisterName("PinDigit1", PinDigit1);
            nameScope.RegisterName("PinDigit2", PinDigit2);
            nameScope.RegisterName("PinDigit3", PinDigit3);
            nameScope.RegisterName("PinDigit4", PinDigit4);
            nameScope.RegisterName("PinDigit5", PinDigit5);

            Children.Add(tasksPage);
        }

        #endregion
    }
}
