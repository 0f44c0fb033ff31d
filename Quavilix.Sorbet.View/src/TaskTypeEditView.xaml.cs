/*
 * Drives a two-pane task type editor page. The right pane shows the bound view model's current
 * step as a column of visual element views, and the left pane shows a second view model built here
 * for adding a task type. Both panes go through PopulateTaskTypeView, which rebuilds a pane,
 * defers the rebuild when the step has more elements than the platform limit, or, for the right
 * pane with a cached MainStackLayout, rebinds rendered views and appends new ones. Property
 * changes and ResetRequired events from the bound view model trigger toolbar rebuilds and
 * repopulation.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Mango.Domain.Xml;
using Quavilix.Sorbet.Model;
using Quavilix.Sorbet.Service;
using Quavilix.Sorbet.View.Controls;
using Quavilix.Sorbet.ViewModel;
using Quavilix.Sorbet.ViewModel.Interfaces.Handlers;

namespace Quavilix.Sorbet.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TaskTypeEditView
    {
        /// <summary>
        /// The left pane's own view model, created on the first call to
        /// PopulateVisualElementStackLayoutLeft and reused on later appearances.
        /// </summary>
        private TaskTypeEditViewModel _addTaskTypeViewModel;

        /// <summary>
        /// Horizontal toolbar shared by every right-pane population, so SetToolbarItems can refill
        /// it after the toolbar changes; the left pane gets a fresh one each time.
        /// </summary>
        public StackLayout PlatformToolbar { get; set; }
    
        public TaskTypeEditView()
        {
            InitializeComponent();

            // On these platforms the events are subscribed at construction as well.
            // OnBindingContextChanged subscribes on every platform, and AttachPropertyChanged
            // unsubscribes before subscribing, so calling it twice still leaves one handler.
            switch (Device.RuntimePlatform)
            {
                case Device.iOS:
                case "Windows":
                case "WinPhone":
                case Device.UWP:
                    AttachPropertyChanged();
                    break;
            }
        }

        /// <summary>
        /// Resets the shared toolbar, builds the Android toolbar items from the bound view model,
        /// then rebuilds the left pane on every appearance.
        /// </summary>
        protected override void OnAppearing(object sender, EventArgs eventArgs)
        {
            base.OnAppearing(sender, eventArgs);
            ViewModelLocator.Current.AggregateService.ToolbarService.SetToolbar();

            switch (Device.RuntimePlatform)
            {
                case Device.Android:
                    PopulateToolbar(BindingContext as TaskTypeEditViewModel);
                    break;
            }

            PopulateVisualElementStackLayoutLeft();

            this.FixToolBarItemsNotAppearingOnAndroid();
        }
        
        /// <summary>
        /// Builds the left "add task type" pane from a separate view model whose step and elements
        /// are made non-tappable, and points the locator at the bound view model's current step and
        /// navigation stack.
        /// </summary>
        private void PopulateVisualElementStackLayoutLeft()
        {
            try
            {
                // The add view model is created once; later appearances only reapply the command
                // settings below and repopulate.
                if (_addTaskTypeViewModel == null)
                {
                    var taskTypeViewModel = BindingContext as TaskTypeEditViewModel;
                    // The new task type is created in Add mode with the bound view model's XmlId
                    // passed in as the last argument.
                    var addTaskType = ViewModelLocator.Current.AggregateService.ModelService.CreateTaskType(Constants.AddTaskTypeXmlId, DesignerMode.Add, taskTypeViewModel.XmlId);
                    _addTaskTypeViewModel = new TaskTypeEditViewModel(addTaskType, ViewModelLocator.Current.AggregateService, null);

                    // When the new model has no current step, it falls back to its first step, and
                    // that step and all its edit elements get AllowTap set to false.
                    if (_addTaskTypeViewModel.CurrentTaskTypeStep == null)
                    {
                        _addTaskTypeViewModel.CurrentTaskTypeStep = _addTaskTypeViewModel.FirstTaskTypeStep;
                        _addTaskTypeViewModel.CurrentTaskTypeStep.AllowTap = false;

                        foreach (var visualElementEditViewModel in _addTaskTypeViewModel.CurrentTaskTypeEditStep.VisualElementsForEdit)
                        {
                            visualElementEditViewModel.AllowTap = false;
                        }
                    }

                    // Publishes the bound model's step, step id and navigation stack through the
                    // locator and links the two view models through AssociatedTaskTypeViewModel.
                    if (taskTypeViewModel != null)
                    {
                        ViewModelLocator.Current.TaskTypeStepViewModel = taskTypeViewModel.CurrentTaskTypeStep;
                        ViewModelLocator.Current.StepXmlId = taskTypeViewModel.CurrentTaskTypeStep.XmlId;
                        ViewModelLocator.Current.NavigationStack = taskTypeViewModel.NavigationStack;

                        _addTaskTypeViewModel.AssociatedTaskTypeViewModel = taskTypeViewModel;
                    }

                    _addTaskTypeViewModel.CanResetCommandText = false;
                }

                // Applied on every call, so the first custom button keeps the Next command with
                // the Add caption even if something changed these values in between.
                _addTaskTypeViewModel.FirstCommandText = TermValue.NextCommandText;
                _addTaskTypeViewModel.FirstCommandDisplayText = TermValue.AddCommandText;
                _addTaskTypeViewModel.CanExecuteFirst = true;
                _addTaskTypeViewModel.ShowCustomButtons = true;

                VisualElementsStackLayoutLeft.BindingContext = _addTaskTypeViewModel;

                PopulateTaskTypeView(VisualElementsStackLayoutLeft, _addTaskTypeViewModel);
            }
            catch (Exception ex)
            {
                // Exceptions are tagged and swallowed, so the pane can be left partly built.
                ex.Tag("PopulateVisualElementStackLayoutLeft");
            }
        }

        /// <summary>
        /// Nothing is rendered when the model has no current step. Large steps are rebuilt after a
        /// short delay with IsBusy set. Otherwise a pane without a cached MainStackLayout is
        /// rebuilt, the left pane is always rebuilt, and the right pane with a cache is updated in
        /// place.
        /// </summary>
        private void PopulateTaskTypeView(StackLayout visualElementStackLayout, TaskTypeEditViewModel viewModel)
        {
            if (viewModel.CurrentTaskTypeStep != null)
            {
                using (new StopwatchWrapper("PopulateTaskTypeView"))
                {
                    if (GetVisualElements(viewModel) != null)
                    {
                        // On Android and iOS the limit is 5, so a step with 6 elements takes the
                        // deferred path. On WinPhone the limit is 0, so any non-empty step is
                        // deferred. On Windows and UWP it is int.MaxValue, so the deferred path is
                        // never taken.
                        if (GetVisualElements(viewModel).Count > VisualElementsMaximum)
                        {
                            viewModel.IsBusy = true;

                            // The rebuild runs through the delayed action service about 1 ms
                            // later, and IsBusy stays true until the closure finishes.
                            ViewModelLocator.Current.AggregateService.DelayedActionService.ProcessDelayedAction(TimeSpan.FromMilliseconds(1), () =>
                            {
                                visualElementStackLayout.Children.Clear();

                                if (visualElementStackLayout == VisualElementsStackLayoutRight)
                                {
                                    PopulateToolbar(viewModel);
                                    // Clearing the cache makes PopulateVisualElementsStackLayout
                                    // store the new right-pane stack, so a deferred right pane is
                                    // always fully rebuilt rather than updated in place.
                                    MainStackLayout = null;
                                }

                                PopulateVisualElementsStackLayout(visualElementStackLayout, viewModel);

                                viewModel.IsBusy = false;
                            });

                            return;
                        }
                    }

                    using (new StopwatchWrapper("PopulateTaskTypeView"))
                    {
                        if (MainStackLayout == null)
                        {
                            visualElementStackLayout.Children.Clear();

                            if (visualElementStackLayout == VisualElementsStackLayoutRight)
                            {
                                PopulateToolbar(viewModel);
                            }

                            PopulateVisualElementsStackLayout(visualElementStackLayout, viewModel);
                        }
                        else
                        {
                            // With a cached right pane, existing views are rebound and only
                            // unrendered elements are appended, which keeps earlier views on
                            // screen.
                            if (visualElementStackLayout == VisualElementsStackLayoutRight)
                            {
                                AddToVisualElementsStackLayout(visualElementStackLayout, viewModel);
                            }
                            else
                            {
                                visualElementStackLayout.Children.Clear();
                                PopulateVisualElementsStackLayout(visualElementStackLayout, viewModel);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Clone mode shows the clone list, otherwise the edit list; ToList builds a new list on
        /// each call.
        /// </summary>
        private static List<VisualElementEditViewModel> GetVisualElements(TaskTypeEditViewModel viewModel)
        {
            return viewModel.CanClone ? viewModel.CurrentTaskTypeStep.VisualElementsForClone.ToList() : viewModel.CurrentTaskTypeStep.VisualElementsForEdit.ToList();
        }

        /// <summary>
        /// Walks the step's elements against the cached MainStackLayout. A rendered element has its
        /// matching view rebound, and an unrendered one gets a new view appended and is flagged
        /// Rendered.
        /// </summary>
        private void AddToVisualElementsStackLayout(StackLayout visualElementStackLayout, TaskTypeEditViewModel taskTypeEditViewModel)
        {
            //Next or Back
            if (taskTypeEditViewModel.CurrentTaskTypeStep != null)
            {
                foreach (var visualElementEditViewModel in GetVisualElements(taskTypeEditViewModel))
                {
                    if (visualElementEditViewModel.Rendered)
                    {
                        // A view matches when its binding context is a visual element edit view
                        // model with the same XmlId, so a new view model instance for the same
                        // element reuses the old view.
                        var renderedView = MainStackLayout.Children.FirstOrDefault(view => Predicate(view, visualElementEditViewModel));
                        if (renderedView != null)
                        {
                            renderedView.BindingContext = visualElementEditViewModel;
                        }
                    }
                    else
                    {
                        AddVisualElementView(taskTypeEditViewModel, visualElementEditViewModel, MainStackLayout);
                        visualElementEditViewModel.Rendered = true;
                    }

                    // Set for each element visited, so a later CanEdit change forces a full
                    // rebuild of the right pane.
                    PopulateRequired = true;
                }
            }
        }

        /// <summary>
        /// Views whose binding context is not a VisualElementEditViewModel never match.
        /// </summary>
        private static bool Predicate(Xamarin.Forms.View view, VisualElementEditViewModel expectedVisualElementEditViewModel)
        {
            var visualElementEditViewModel = view.BindingContext as VisualElementEditViewModel;
            if (visualElementEditViewModel != null && visualElementEditViewModel.XmlId == expectedVisualElementEditViewModel.XmlId)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Element count above which a pane is rebuilt through the delayed path rather than inline;
        /// every platform not listed gets 5.
        /// </summary>
        public int VisualElementsMaximum
        {
            get
            {
                switch (Device.RuntimePlatform)
                {
                    case "WinPhone":
                        return 0;
                    case "Windows":
                    case Device.UWP:
                        return int.MaxValue;
                }

                return 5;
            }
        }

        /// <summary>
        /// Rebuilds ToolbarItems from scratch; creation order decides each item's place within its
        /// order group.
        /// </summary>
        private void PopulateToolbar(TaskTypeEditViewModel viewModel)
        {
            ToolbarItems.Clear();

            if (viewModel.ShowNonCustomButtons)
            {
                // iOS puts the step navigation items in the secondary area; other platforms use
                // the default order.
                var order = Device.RuntimePlatform == Device.iOS ? ToolbarItemOrder.Secondary : ToolbarItemOrder.Default;

                // In design mode the toolbar holds only the design toggles plus Done, all primary,
                // replacing the Previous, Next and designer items.
                if (viewModel.CanEdit)
                {
                    ToolbarItems.CreateToolbarItem(viewModel, () => viewModel.PerformToggleCanClone, ToolbarItemOrder.Primary);
                    ToolbarItems.CreateToolbarItem(viewModel, () => viewModel.PerformRemoveVisualElements, ToolbarItemOrder.Primary);
                    ToolbarItems.CreateToolbarItem(viewModel, () => viewModel.PerformToggleCanSwitch, ToolbarItemOrder.Primary);
                    ToolbarItems.CreateToolbarItem(viewModel, () => viewModel.PerformToggleCanReorder, ToolbarItemOrder.Primary);
                    ToolbarItems.CreateToolbarItem(viewModel, () => viewModel.PerformToggleCanBind, ToolbarItemOrder.Primary);
                    ToolbarItems.CreateToolbarItem(viewModel, () => viewModel.PerformToggleCanChain, ToolbarItemOrder.Primary);
                    ToolbarItems.CreateToolbarItem(viewModel, () => viewModel.PerformDone, ToolbarItemOrder.Primary);
                }
                else
                {
                    ToolbarItems.CreateToolbarItem(viewModel, () => viewModel.PerformPrevious, order);

                    if (viewModel.CanExecuteQuit)
                    {
                        ToolbarItems.CreateToolbarItem(viewModel, () => viewModel.PerformQuit, order);
                    }

                    ToolbarItems.CreateToolbarItem(viewModel, () => viewModel.PerformNext, order);

                    if (viewModel.AllowSmartFormDesigner)
                    {
                        // Basic users get the reorder and report toggles. Advanced users get
                        // Edit instead.
                        switch (viewModel.SmartFormDesignerUserType)
                        {
                            case SmartFormDesignerUserType.Basic:
                                ToolbarItems.CreateToolbarItem(viewModel, () => viewModel.PerformToggleCanReorder, ToolbarItemOrder.Secondary);
                                ToolbarItems.CreateToolbarItem(viewModel, () => viewModel.PerformToggleCanShowInReports, ToolbarItemOrder.Secondary);
                                break;
                            case SmartFormDesignerUserType.Advanced:
                                ToolbarItems.CreateToolbarItem(viewModel, () => viewModel.PerformEdit, ToolbarItemOrder.Secondary);
                                break;
                        }

                        if (viewModel.CanExecuteClone)
                        {
                            ToolbarItems.CreateToolbarItem(viewModel, () => viewModel.PerformClone, ToolbarItemOrder.Secondary);
                        }

                        if (viewModel.CanExecuteRemoveTaskTypeStep)
                        {
                            ToolbarItems.CreateToolbarItem(viewModel, () => viewModel.PerformRemoveTaskTypeStep, ToolbarItemOrder.Secondary);
                        }

                        // Confirm is added whenever the designer is allowed, with its order chosen
                        // by the platform extension.
                        ToolbarItems.CreateToolbarItem(viewModel, () => viewModel.PerformConfirm, Device.RuntimePlatform.ToToolbarItemOrder());
                    }
                }
            }
            else
            {
                // Without the non-custom buttons, only Windows and WinPhone get the device info
                // item.
                switch (Device.RuntimePlatform)
                {
                    case "WinPhone":
                    case "Windows":
                        ToolbarItems.CreateToolbarItem(viewModel, () => viewModel.PerformDeviceInfo, ToolbarItemOrder.Primary);
                        break;
                }
            }

            // Recent list is appended after either branch, so it can appear even when the
            // non-custom buttons are hidden.
            if (viewModel.CanExecuteDisplayRecentList)
            {
                ToolbarItems.CreateToolbarItem(viewModel, () => viewModel.PerformDisplayRecentList, Device.RuntimePlatform.ToToolbarItemOrder());
            }
        }

        /// <summary>
        /// Inner stack of the right pane's last full population; null means the next right-pane
        /// population rebuilds instead of updating in place.
        /// </summary>
        public StackLayout MainStackLayout { get; set; }

        /// <summary>
        /// Incremented for every element added, whatever its type, and used to build text box tags.
        /// After a label and then a text box, the text box is tagged TextBox1 and its completed
        /// behavior points at TextBox2.
        /// </summary>
        public int TextBoxCount { get; set; }

        /// <summary>
        /// First text box with a function scan; it receives focus after each full population.
        /// </summary>
        public VisualElementViewModel VisualElementViewModel { get; set; }

        /// <summary>
        /// Once true it stays true until OnResetRequired, so later steps also render without a
        /// scroll view.
        /// </summary>
        public bool ContainsSolitaryVisualElement { get; set; }

        /// <summary>
        /// Adds the pane's children in this order: toolbar, notification bar, busy bar, title and
        /// description view, element content, then optional custom buttons. The content sits in a
        /// scroll view unless the step is solitary.
        /// </summary>
        private void PopulateVisualElementsStackLayout(StackLayout visualElementStackLayout, TaskTypeEditViewModel taskTypeEditViewModel)
        {
            //Initial population
            try
            {
                var scrollView = new ScrollView { IsTabStop = true };

                var mainStackLayout = new StackLayout();

                // The guard checks CurrentTaskTypeEditStep, while GetVisualElements reads
                // CurrentTaskTypeStep.
                if (taskTypeEditViewModel.CurrentTaskTypeEditStep != null)
                {
                    foreach (var visualElementEditViewModel in GetVisualElements(taskTypeEditViewModel))
                    {
                        AddVisualElementView(taskTypeEditViewModel, visualElementEditViewModel, mainStackLayout);
                        visualElementEditViewModel.Rendered = true;
                    }

                    if (PlatformToolbar == null)
                    {
                        PlatformToolbar = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.Center };
                    }

                    // Only the right pane uses the shared toolbar, so SetToolbarItems refreshes
                    // the right pane's toolbar only.
                    var platformToolbar = visualElementStackLayout == VisualElementsStackLayoutRight
                        ? PlatformToolbar
                        : new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.Center };

                    platformToolbar.Populate(ToolbarItems);

                    visualElementStackLayout.Children.Add(platformToolbar);
                    visualElementStackLayout.Children.Add(new NotificationBars { BindingContext = taskTypeEditViewModel });
                    visualElementStackLayout.Children.Add(new IsBusyNotificationBar { BindingContext = taskTypeEditViewModel });

                    var taskTypeTitleDescriptionView = CreateRuntimePlatformView<TaskTypeTitleDescriptionView, TaskTypeTitleDescriptionEditView>(taskTypeEditViewModel);
                    visualElementStackLayout.Children.Add(taskTypeTitleDescriptionView);

                    // Checked after the elements are added, so a signature element has already set
                    // the flag. In edit mode a single element does not make the step solitary.
                    if (!ContainsSolitaryVisualElement && !taskTypeEditViewModel.CanEdit)
                    {
                        ContainsSolitaryVisualElement = taskTypeEditViewModel.CurrentTaskTypeStep.VisualElements.Count == 1;
                    }

                    // A solitary element fills and expands in the pane directly instead of sitting
                    // inside the scroll view.
                    if (ContainsSolitaryVisualElement)
                    {
                        if (!visualElementStackLayout.Children.Contains(mainStackLayout))
                        {
                            visualElementStackLayout.Children.Add(mainStackLayout);
                        }

                        mainStackLayout.HorizontalOptions = LayoutOptions.FillAndExpand;
                        mainStackLayout.VerticalOptions = LayoutOptions.FillAndExpand;
                    }
                    else
                    {
                        scrollView.Content = mainStackLayout;

                        if (!visualElementStackLayout.Children.Contains(scrollView))
                        {
                            visualElementStackLayout.Children.Add(scrollView);
                        }
                    }

                    if (taskTypeEditViewModel.ShowCustomButtons)
                    {
                        visualElementStackLayout.Children.Add(new CustomButtonsView());
                    }

                    if (VisualElementViewModel != null)
                    {
                        VisualElementViewModel.HasFocus = true;
                    }

                    // Caches the first right-pane stack so later step changes can update it in
                    // place through AddToVisualElementsStackLayout.
                    if (visualElementStackLayout == VisualElementsStackLayoutRight && MainStackLayout == null)
                    {
                        MainStackLayout = mainStackLayout;
                    }
                }
            }
            catch (Exception ex)
            {
                ex.Tag("PopulateVisualElementsStackLayout");
            }
        }

        /// <summary>
        /// Chooses the view from the element's type flags, where the first match wins, then runs
        /// the step's four bind processors and advances TextBoxCount. Elements that match no type
        /// get no view but still go through both of these steps.
        /// </summary>
        private void AddVisualElementView(TaskTypeViewModel taskTypeViewModel, VisualElementEditViewModel visualElementEditViewModel, StackLayout stackLayout)
        {
            // Removes any toolbar item registered under this element's image capture command text
            // before the view is created.
            ToolbarItems.RemoveToolbarItem(visualElementEditViewModel.ImageCaptureCommandText);

            if (visualElementEditViewModel.IsPicker)
            {
                stackLayout.Children.Add(CreateVisualElementView<PickerVisualElementInlineEditView, PickerVisualElementEditView>(visualElementEditViewModel));
            }
            else if (visualElementEditViewModel.IsListBox)
            {
                stackLayout.Children.Add(CreateListBoxVisualElementView(visualElementEditViewModel));
            }
            else if (visualElementEditViewModel.IsTextBox)
            {
                // Each text box's Completed moves to the tag of the next element index.
                // Scan-capable boxes also send Completed when their text changes.
                var behaviors = new List<Behavior> { new OnCompletedBehavior { NextEntryTag = string.Format("TextBox{0}", TextBoxCount + 1) } };

                if (visualElementEditViewModel.CanExecuteFunctionScan)
                {
                    behaviors.Add(new OnTextChangedSendCompletedBehavior());
                }

                var visualElementView =
                    CreateVisualElementView<TextBoxVisualElementInlineEditView, TextBoxVisualElementEditView>(
                        visualElementEditViewModel);

                // Tags and behaviors are set only on the inline view; the mode grids and the edit
                // view get neither.
                var inlineEditView = visualElementView as TextBoxVisualElementInlineEditView;

                if (inlineEditView != null)
                {
                    inlineEditView.ClearableEntryTag = string.Format("TextBox{0}", TextBoxCount);
                    inlineEditView.ClearableEntryBehaviors = behaviors;
                }

                stackLayout.Children.Add(visualElementView);

                // Only the first scan-capable text box is kept for focus; later ones are ignored.
                if (VisualElementViewModel == null)
                {
                    if (visualElementEditViewModel.CanExecuteFunctionScan)
                    {
                        VisualElementViewModel = visualElementEditViewModel;
                    }
                }
            }
            else if (visualElementEditViewModel.IsCheckBox)
            {
                // A null checked value is replaced by its default before the view is created on
                // UWP and iOS, after it on Android, and not at all elsewhere.
                switch (Device.RuntimePlatform)
                {
                    case Device.UWP:
                    case Device.iOS:
                        SetBooleanValue(visualElementEditViewModel);
                        break;
                }

                stackLayout.Children.Add(CreateVisualElementView<CheckBoxVisualElementInlineEditView, CheckBoxVisualElementEditView>(visualElementEditViewModel));

                switch (Device.RuntimePlatform)
                {
                    case Device.Android:
                        SetBooleanValue(visualElementEditViewModel);
                        break;
                }
            }
            else if (visualElementEditViewModel.IsPassFailCheckBox)
            {
                stackLayout.Children.Add(CreateVisualElementView<PassFailCheckBoxVisualElementInlineEditView, PassFailCheckBoxVisualElementEditView>(visualElementEditViewModel));
            }
            else if (visualElementEditViewModel.IsPassFailNotApplicableCheckBox)
            {
                stackLayout.Children.Add(CreateVisualElementView<PassFailCheckBoxVisualElementInlineEditView, PassFailCheckBoxVisualElementEditView>(visualElementEditViewModel));
            }
            else if (visualElementEditViewModel.IsDateTime)
            {
                stackLayout.Children.Add(CreateVisualElementView<DateTimeVisualElementInlineEditView, DateTimeVisualElementEditView>(visualElementEditViewModel));
            }
            else if (visualElementEditViewModel.IsSignature)
            {
                // A signature makes the step render without a scroll view, and the flag persists
                // until reset.
                ContainsSolitaryVisualElement = true;
                stackLayout.Children.Add(CreateVisualElementView<SignatureVisualElementInlineEditView, SignatureVisualElementEditView>(visualElementEditViewModel));
            }
            else if (visualElementEditViewModel.IsImageCapture)
            {
                stackLayout.Children.Add(CreateVisualElementView<ImageCaptureVisualElementInlineEditView, ImageCaptureVisualElementEditView>(visualElementEditViewModel));
            }
            else if (visualElementEditViewModel.IsVideoCapture)
            {

                stackLayout.Children.Add(CreateVisualElementView<VideoCaptureVisualElementInlineEditView, VideoCaptureVisualElementEditView>(visualElementEditViewModel));
            }
            else if (visualElementEditViewModel.IsColorToggle)
            {
                // The displayed value pair is taken from ValuePairs at ValuePairIndex before the
                // view binds to it.
                visualElementEditViewModel.ValuePair = visualElementEditViewModel.ValuePairs[visualElementEditViewModel.ValuePairIndex];
                stackLayout.Children.Add(CreateVisualElementView<ColorToggleVisualElementInlineEditView, ColorToggleVisualElementEditView>(visualElementEditViewModel));
            }
            else if (visualElementEditViewModel.IsLabel)
            {
                stackLayout.Children.Add(CreateVisualElementView<LabelVisualElementInlineEditView, LabelVisualElementEditView>(visualElementEditViewModel));
            }
            else if (visualElementEditViewModel.IsAutoComplete)
            {
                stackLayout.Children.Add(CreateVisualElementView<AutoCompleteVisualElementInlineEditView, AutoCompleteVisualElementEditView>(visualElementEditViewModel));
            }
            else if (visualElementEditViewModel.IsMap)
            {
                stackLayout.Children.Add(CreateVisualElementView<MapVisualElementInlineEditView, MapVisualElementEditView>(visualElementEditViewModel));
            }

            // The step's bind processing runs for every element, whatever its type.
            taskTypeViewModel.CurrentTaskTypeStep.ProcessVisualElementBindForBooleanValue(visualElementEditViewModel);
            taskTypeViewModel.CurrentTaskTypeStep.ProcessVisualElementBindForValuePair(visualElementEditViewModel);
            taskTypeViewModel.CurrentTaskTypeStep.ProcessVisualElementBindForStringValue(visualElementEditViewModel);
            taskTypeViewModel.CurrentTaskTypeStep.ProcessVisualElementBindForCheckBoxValue(visualElementEditViewModel);

            TextBoxCount++;
        }

        /// <summary>
        /// Each list view type maps to its own default view; any other type falls back to the
        /// standard view, and edit mode always uses ListBoxVisualElementEditView.
        /// </summary>
        private static Xamarin.Forms.View CreateListBoxVisualElementView(VisualElementEditViewModel visualElementEditViewModel)
        {
            switch (visualElementEditViewModel.ListViewType)
            {
                case ListViewType.Standard:
                    return CreateVisualElementView<ListBoxVisualElementStandardView, ListBoxVisualElementEditView>(visualElementEditViewModel);
                case ListViewType.MultiSelect:
                    return CreateVisualElementView<ListBoxVisualElementMultiSelectInlineEditView, ListBoxVisualElementEditView>(visualElementEditViewModel);
                case ListViewType.MultiSelectFlow:
                    return CreateVisualElementView<ListBoxVisualElementMultiSelectFlowView, ListBoxVisualElementEditView>(visualElementEditViewModel);
                case ListViewType.WinPhoneStandard:
                    return CreateVisualElementView<ListBoxVisualElementWinPhoneStandardView, ListBoxVisualElementEditView>(visualElementEditViewModel);
                case ListViewType.iOSStandard:
                    return CreateVisualElementView<ListBoxVisualElementiOSStandardView, ListBoxVisualElementEditView>(visualElementEditViewModel);
                case ListViewType.UWPStandard:
                    return CreateVisualElementView<ListBoxVisualElementUWPStandardInlineEditView, ListBoxVisualElementEditView>(visualElementEditViewModel);
                case ListViewType.UWPStandardForDesigner:
                    return CreateVisualElementView<ListBoxVisualElementUWPStandardForDesignerView, ListBoxVisualElementEditView>(visualElementEditViewModel);
            }

            return CreateVisualElementView<ListBoxVisualElementStandardView, ListBoxVisualElementEditView>(visualElementEditViewModel);
        }

        /// <summary>
        /// Mode flags are checked in a fixed precedence: reorder, bind, chain, switch, clone, then
        /// edit. A mode grid replaces the type-specific view, and DefaultType is used only when no
        /// flag is set.
        /// </summary>
        private static Xamarin.Forms.View CreateVisualElementView<DefaultType, EditType>(VisualElementEditViewModel visualElementEditViewModel)
            where DefaultType : Xamarin.Forms.View, new()
            where EditType : Xamarin.Forms.View, new()
        {
            Xamarin.Forms.View visualElementView;

            if (visualElementEditViewModel.CanReorder)
            {
                visualElementView = new VisualElementReorderEditGrid();
            }
            else if (visualElementEditViewModel.CanBind)
            {
                visualElementView = new VisualElementBindEditGrid();
            }
            else if (visualElementEditViewModel.CanChain)
            {
                visualElementView = new VisualElementChainEditCombinedGrid();
            }
            else if (visualElementEditViewModel.CanSwitch)
            {
                visualElementView = new VisualElementSwitchEditGrid();
            }
            else if (visualElementEditViewModel.CanClone)
            {
                visualElementView = new VisualElementCloneEditGrid();
            }
            else if (visualElementEditViewModel.CanEdit)
            {
                visualElementView = new EditType();
            }
            else
            {
                visualElementView = new DefaultType();
            }

            visualElementView.BindingContext = visualElementEditViewModel;

            return visualElementView;
        }

        /// <summary>
        /// UWP gets the edit variant of the view and every other platform gets the default variant.
        /// </summary>
        private static Xamarin.Forms.View CreateRuntimePlatformView<DefaultType, EditType>(object bindingContext)
            where DefaultType : Xamarin.Forms.View, new()
            where EditType : Xamarin.Forms.View, new()
        {
            Xamarin.Forms.View view;

            switch (Device.RuntimePlatform)
            {
                case Device.UWP:
                    view = new EditType();
                    break;
                default:
                    view = new DefaultType();
                    break;
            }

            view.BindingContext = bindingContext;

            return view;
        }

        /// <summary>
        /// Fills a null checked value with the default and leaves an existing value unchanged.
        /// </summary>
        private static void SetBooleanValue(VisualElementViewModel visualElement)
        {
            if (visualElement.BooleanValue == null)
            {
                visualElement.BooleanValue = visualElement.DefaultBooleanValue;
            }
        }

        /// <summary>
        /// Overrides the base handler with an empty body, so page changes do nothing here.
        /// </summary>
        protected override void OnCurrentPageChanged(object sender, EventArgs eventArgs)
        {
        }

        /// <summary>
        /// A step change repopulates the right pane. A CanEdit change refreshes the toolbar and,
        /// after in-place updates, forces a full rebuild. Mode toggle changes only refresh the
        /// toolbar.
        /// </summary>
        protected override void OnPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            switch (args.PropertyName)
            {
                case "CurrentTaskTypeStep":
                    try
                    {
                        PopulateTaskTypeView(VisualElementsStackLayoutRight,
                            BindingContext as TaskTypeEditViewModel);
                    }
                    catch (Exception ex)
                    {
                        ex.Tag("OnPropertyChanged");
                    }

                    break;

                // PopulateRequired shows the right pane was last updated in place. Resetting
                // clears the cache so PopulateTaskTypeView rebuilds it, and then the flag is
                // cleared.
                case "CanEdit":
                    SetToolbarItems();
                    if (PopulateRequired)
                    {
                        OnResetRequired();
                        PopulateTaskTypeView(VisualElementsStackLayoutRight,
                            BindingContext as TaskTypeEditViewModel);
                        PopulateRequired = false;
                    }
                    break;

                case "PerformClone":
                case "CanReorder":
                case "CanBind":
                case "CanChain":
                case "CanSwitch":
                case "CanShowInReports":
                    SetToolbarItems();
                    break;
            }
        }

        /// <summary>
        /// Rebuilds the toolbar items, copies them into the shared right-pane toolbar, and hides
        /// the left pane while the model is in edit mode.
        /// </summary>
        private void SetToolbarItems()
        {
            var viewModel = BindingContext as TaskTypeEditViewModel;

            if (viewModel != null)
            {
                PopulateToolbar(viewModel);
                PlatformToolbar.Populate(ToolbarItems);

                VisualElementsStackLayoutLeft.IsVisible = !viewModel.CanEdit;
            }
        }

        /// <summary>
        /// Has no effect while BindingContext is not a TaskTypeEditViewModel, as during
        /// construction.
        /// </summary>
        protected override void AttachPropertyChanged()
        {
            var task = (BindingContext as TaskTypeEditViewModel);

            if (task != null)
            {
                task.PropertyChanged -= OnPropertyChanged;
                task.PropertyChanged += OnPropertyChanged;

                task.ResetRequired -= OnResetRequired;
                task.ResetRequired += OnResetRequired;
            }
        }

        /// <summary>
        /// Clearing both makes the next population rebuild the right pane and re-evaluate whether
        /// the step is solitary.
        /// </summary>
        private void OnResetRequired()
        {
            ContainsSolitaryVisualElement = false;
            MainStackLayout = null;
        }

        /// <summary>
        /// Removes both handlers from the current binding context only.
        /// </summary>
        protected override void DetachPropertyChanged()
        {
            var task = (BindingContext as TaskTypeEditViewModel);

            if (task != null)
            {
                task.PropertyChanged -= OnPropertyChanged;
                task.ResetRequired -= OnResetRequired;
            }
        }

        /// <summary>
        /// Subscribes to the new model and, when it has no current step, runs PerformNext with a
        /// null parameter. Any CurrentTaskTypeStep change that raises then reaches
        /// OnPropertyChanged, which populates the right pane.
        /// </summary>
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            var task = (BindingContext as TaskTypeEditViewModel);

            if (task != null)
            {
                AttachPropertyChanged();

                if (task.CurrentTaskTypeStep == null)
                {
                    task.PerformNext.Execute(null);
                }
            }
        }

        /// <summary>
        /// Set when the right pane is updated in place and cleared after the full rebuild triggered
        /// by a CanEdit change.
        /// </summary>
        public bool PopulateRequired { get; set; }
    }
}
