/*
 * Builds the page for one step of a task type: when the bound TaskTypeViewModel reports a new
 * CurrentTaskTypeStep, the page clears its element container and refills it with a platform
 * toolbar, notification bars, a title view, one view per element of the step and optional custom
 * buttons, then rebuilds its toolbar items. The layout of each step is cached in static
 * dictionaries shared by every instance of the page, along with the XmlId of the step's first
 * scan-capable text box, so a revisited step reuses its views. Steps with many elements are built
 * after a short delay with IsBusy set. Property-change handlers are attached when the binding
 * context changes, and a context with no current step is moved to a step at that point.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using GalaSoft.MvvmLight.Views;
using Quavilix.Sorbet.Service.Interfaces;
using Quavilix.Sorbet.View.Controls;
using Quavilix.Sorbet.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.Xaml;

namespace Quavilix.Sorbet.View {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TaskTypeView: TidyTabbedPage {
        /// <summary>
        /// Static, so cached layouts outlive this page and are shared by every TaskTypeView. Keys
        /// are step view model instances; an entry is added only after a layout has been fully
        /// built, and entries for other instances with the same step XmlId are dropped when that
        /// step is built again.
        /// </summary>
        public static Dictionary<TaskTypeStepViewModel, StackLayout> StepStackLayoutLookup = new Dictionary<TaskTypeStepViewModel, StackLayout>();
        /// <summary>
        /// Maps a step to the XmlId of its first text box with CanExecuteFunctionScan, so a cached
        /// layout can find that element again and give it focus. An entry is added only when none
        /// exists for the step.
        /// </summary>
        public static Dictionary<TaskTypeStepViewModel, Guid> StepGuidLookup = new Dictionary<TaskTypeStepViewModel, Guid>();

        /// <summary>
        /// The horizontal bar of toolbar buttons placed at the top of the element container. It
        /// stays null until the first layout build, and is then reused for every later step of this
        /// page.
        /// </summary>
        public StackLayout PlatformToolbar { get; set; }

        public TaskTypeView() {
            InitializeComponent();

            // On these platforms the handler is attached at construction; when BindingContext is
            // not yet a TaskTypeViewModel the attach does nothing, and OnBindingContextChanged
            // attaches it later on every platform.
            switch (Device.RuntimePlatform) {
                case Device.iOS:
                case "Windows":
                case "WinPhone":
                case Device.UWP:
                    AttachPropertyChanged();
                    break;
            }
        }

        protected override void OnAppearing(object sender, EventArgs eventArgs) {
            base.OnAppearing(sender, eventArgs);

            ViewModelLocator.Current.AggregateService.ToolbarService.SetToolbar();
            // Only on Android are toolbar items rebuilt on each appearance; other platforms
            // rebuild them when the step or the edit flags change.
            if(Device.RuntimePlatform == Device.Android) {
                PopulateToolbar(BindingContext as TaskTypeViewModel);
            }

            this.FixToolBarItemsNotAppearingOnAndroid();
        }

        /// <summary>
        /// Rebuilds the container for the current step. Returns without changes when there is no
        /// current step or it has no element list, so the previous content stays on screen.
        /// </summary>
        private void PopulateTaskTypeView(StackLayout visualElementStackLayout, TaskTypeViewModel taskTypeViewModel) {
            var viewModel = taskTypeViewModel;

            if(viewModel.CurrentTaskTypeStep == null) {
                return;
            }

            using (new StopwatchWrapper("PopulateTaskTypeView")) {
                if(viewModel.CurrentTaskTypeStep.VisualElements == null) {
                    return;
                }

                // Deferred path: IsBusy is set first, and the clear, rebuild and toolbar update
                // run in the delayed action, which then clears IsBusy. Returning here keeps the
                // synchronous rebuild below from also running.
                if (SetIsBusy(viewModel)) {
                    viewModel.IsBusy = true;

                    // delay it for a very short time to allow IsBusy popup to appear
                    ViewModelLocator.Current.AggregateService.DelayedActionService.ProcessDelayedAction(TimeSpan.FromMilliseconds(1), () => {
                        visualElementStackLayout.Children.Clear();
                        using(new StopwatchWrapper("PopulateTaskTypeView")) {
                            PopulateVisualElementsStackLayout(visualElementStackLayout, taskTypeViewModel);
                        }

                        PopulateToolbar(viewModel);
                        this.FixToolBarItemsNotAppearingOnAndroid();
                        viewModel.IsBusy = false;
                    });
                    return; // to complete the rest eventually.
                }

                // Clearing is required because each rebuild appends the platform toolbar,
                // notification bars, title and content again; without it the children would pile
                // up on every step change.
                visualElementStackLayout.Children.Clear();

                PopulateVisualElementsStackLayout(visualElementStackLayout, taskTypeViewModel);
                PopulateToolbar(viewModel);
                this.FixToolBarItemsNotAppearingOnAndroid();
            }
        }

        /// <summary>
        /// True when the step has more elements than VisualElementsMaximum and has no cached
        /// layout. For example, 7 elements on Android gives 7 &gt; 5, so it is busy on the first
        /// visit but not on a return, when the cached layout makes the rebuild cheap.
        /// </summary>
        private bool SetIsBusy(TaskTypeViewModel viewModel) {
            var isBusy = viewModel.CurrentTaskTypeStep.VisualElements.Count > VisualElementsMaximum;
            if(isBusy && StepStackLayoutLookup.ContainsKey(viewModel.CurrentTaskTypeStep)) {
                isBusy = false;
            }
            return isBusy;
        }
        
        /// <summary>
        /// Element count above which a step is built on the deferred busy path: 0 on WinPhone makes
        /// any step with elements busy, int.MaxValue on Windows makes none busy, and other
        /// platforms allow up to 5.
        /// </summary>
        public int VisualElementsMaximum {
            get {
                switch (Device.RuntimePlatform) {
                    case "WinPhone":
                        return 0;
                    case "Windows":
                        return int.MaxValue;
                    default: {
                        return 5;
                    } 
                }
            }
        }

        /// <summary>
        /// Rebuilds the toolbar items from scratch. With the standard buttons shown, they are added
        /// in the order Previous, Quit, Next, Pause, with Quit and Pause only when the view model
        /// allows them; Pause always goes in the secondary area, and on iOS the others do too.
        /// </summary>
        private void PopulateToolbar(TaskTypeViewModel viewModel) {
            ToolbarItems.Clear();

            if(viewModel.ShowNonCustomButtons) {

                var toolbarItemPriority = Device.RuntimePlatform == Device.iOS ? ToolbarItemOrder.Secondary : ToolbarItemOrder.Default;

                ToolbarItems.CreateToolbarItem(viewModel, () => viewModel.PerformPrevious, toolbarItemPriority);
                if (viewModel.CanExecuteQuit) {
                    ToolbarItems.CreateToolbarItem(viewModel, () => viewModel.PerformQuit, toolbarItemPriority);
                }
                ToolbarItems.CreateToolbarItem(viewModel, () => viewModel.PerformNext, toolbarItemPriority);
                if (viewModel.CanExecutePause) {
                    ToolbarItems.CreateToolbarItem(viewModel, () => viewModel.PerformPause, ToolbarItemOrder.Secondary);
                }
            } else {
                // Without the standard buttons, only Windows and WinPhone get a device-info item.
                if (Device.RuntimePlatform == "WinPhone" ||
                    Device.RuntimePlatform == "Windows") {
                    ToolbarItems.CreateToolbarItem(viewModel, () => viewModel.PerformDeviceInfo, ToolbarItemOrder.Primary);
                }
            }
            if(viewModel.CanExecuteDisplayRecentList) {
                ToolbarItems.CreateToolbarItem(viewModel, () => viewModel.PerformDisplayRecentList, Device.RuntimePlatform.ToToolbarItemOrder());
            }

            // PlatformToolbar is created inside PopulateVisualElementsStackLayout, so it is null
            // until that method has run once. Before then, as from OnAppearing on Android, only
            // the page toolbar items are rebuilt.
            PlatformToolbar?.Populate(ToolbarItems);
        }

        /// <summary>
        /// Fills the container in a fixed order: platform toolbar, notification bars, title and
        /// description, the step's element layout, then custom buttons. A cached layout is reused
        /// when the step instance has one; otherwise a new layout gets one view per element. Any
        /// exception is tagged and swallowed, which leaves the container partly filled and the step
        /// uncached.
        /// </summary>
        private void PopulateVisualElementsStackLayout(StackLayout visualElementStackLayout, TaskTypeViewModel taskTypeViewModel) {
            try {
                // A new ScrollView is made on every call, so a cached layout is wrapped in a fresh
                // ScrollView each time it is shown without expansion.
                var scrollView = new ScrollView();

                StackLayout stackLayout;
                var columnIndex = 0;

                var useExpandView = false;

                var firstCanExecuteFunctionScanVisualElement = default(VisualElementViewModel);

                if (taskTypeViewModel.CurrentTaskTypeStep != null) {
                    if (StepStackLayoutLookup.ContainsKey(taskTypeViewModel.CurrentTaskTypeStep)) {
                        stackLayout = StepStackLayoutLookup[taskTypeViewModel.CurrentTaskTypeStep];
                        // On a cached layout the element views are not walked, so expansion is
                        // derived here from whether any element is a signature.
                        useExpandView = taskTypeViewModel.CurrentTaskTypeStep.VisualElements.Any(x => x.IsSignature);

                        var firstCanExecuteFunctionScanVisualElementXmlId = Guid.Empty;
                        if (StepGuidLookup.ContainsKey(taskTypeViewModel.CurrentTaskTypeStep)) {
                            firstCanExecuteFunctionScanVisualElementXmlId = StepGuidLookup[taskTypeViewModel.CurrentTaskTypeStep];
                        }
                        if (firstCanExecuteFunctionScanVisualElementXmlId != Guid.Empty) {
                            firstCanExecuteFunctionScanVisualElement = taskTypeViewModel.CurrentTaskTypeStep.VisualElements.FirstOrDefault(x => x.XmlId == firstCanExecuteFunctionScanVisualElementXmlId);
                        }
                    } else {
                        // A different step instance with the same XmlId means the step was
                        // reloaded; its stale layouts are removed so the new instance gets views
                        // bound to its own elements.
                        foreach (var key in StepStackLayoutLookup.Keys.Where(x => x.XmlId == taskTypeViewModel.CurrentTaskTypeStep.XmlId).ToList()) {
                            StepStackLayoutLookup.Remove(key);
                        }

                        stackLayout = new StackLayout();

                        foreach (var visualElement in taskTypeViewModel.CurrentTaskTypeStep.VisualElements) {
                            // Called with each element's ImageCaptureCommandText before that
                            // element's view is built, so the toolbar is rebuilt without items
                            // carried over under that text.
                            ToolbarItems.RemoveToolbarItem(visualElement.ImageCaptureCommandText);

                            if (visualElement.IsPicker) {
                                stackLayout.Children.Add(new PickerVisualElementView { BindingContext = visualElement });
                            } else if (visualElement.IsListBox) {
                                var view = visualElement.ListViewType.CreateView(visualElement);
                                stackLayout.Children.Add(view);
                            } else if (visualElement.IsTextBox) {
                                // columnIndex counts every element, not only text boxes, so tags
                                // follow element positions: in [text box, label, text box] the
                                // boxes get TextBox0 and TextBox2, and the first box's
                                // NextEntryTag is TextBox1.
                                var behaviors = new List<Behavior>() {
                                    // for physical keyboards
                                    new OnCompletedBehavior() {
                                        NextEntryTag = $"TextBox{columnIndex + 1}"
                                    }
                                };
                                // Scan-capable boxes also complete on text change, not only on the
                                // keyboard's completion key.
                                if(visualElement.CanExecuteFunctionScan) {
                                    behaviors.Add(new OnTextChangedSendCompletedBehavior());
                                }

                                var textBoxVisualElementView = new TextBoxVisualElementView {
                                    BindingContext = visualElement
                                };
                                if(textBoxVisualElementView != null) {
                                    textBoxVisualElementView.ClearableEntryTag = $"TextBox{columnIndex}";
                                    textBoxVisualElementView.ClearableEntryBehaviors = behaviors;
                                }
                                stackLayout.Children.Add(textBoxVisualElementView);

                                // Only the first scan-capable text box of the step is recorded; it
                                // is the one given focus after the build.
                                if (firstCanExecuteFunctionScanVisualElement == null && visualElement.CanExecuteFunctionScan) {
                                    firstCanExecuteFunctionScanVisualElement = visualElement;
                                    if (!StepGuidLookup.ContainsKey(taskTypeViewModel.CurrentTaskTypeStep)) {
                                        StepGuidLookup.Add(taskTypeViewModel.CurrentTaskTypeStep, visualElement.XmlId);
                                    }
                                }
                            } else if (visualElement.IsCheckBox) {
                                // The default Boolean value is applied before the view is bound on
                                // UWP and iOS but after on Android; other platforms leave a null
                                // value as is.
                                switch (Device.RuntimePlatform) {
                                    case Device.UWP:
                                    case Device.iOS: {
                                        // A Checkbox on UWP or iOS must have a Boolean value or else it won't show up as on or off.
                                        SetBooleanValue(visualElement);
                                        break;
                                    }
                                }
                                stackLayout.Children.Add(new CheckBoxVisualElementView { BindingContext = visualElement });
                                switch(Device.RuntimePlatform) {
                                    case Device.Android: {
                                        // A CheckBox on Android that has No Boolean value makes it look on when it is actually null.
                                        SetBooleanValue(visualElement);
                                        break;
                                    }
                                }
                            } else if (visualElement.IsPassFailCheckBox) {
                                stackLayout.Children.Add(new PassFailCheckBoxVisualElementView { BindingContext = visualElement });
                            } else if (visualElement.IsPassFailNotApplicableCheckBox) {
                                stackLayout.Children.Add(new PassFailCheckBoxVisualElementView { BindingContext = visualElement });
                            } else if (visualElement.IsDateTime) {
                                stackLayout.Children.Add(new DateTimeVisualElementView { BindingContext = visualElement });
                            } else if (visualElement.IsSignature) {
                                useExpandView = true;
                                stackLayout.Children.Add(new SignatureVisualElementView { BindingContext = visualElement });
                            } else if (visualElement.IsImageCapture) {
                                stackLayout.Children.Add(new ImageCaptureVisualElementView { BindingContext = visualElement });
                            } else if (visualElement.IsVideoCapture) {
                                stackLayout.Children.Add(new VideoCaptureVisualElementView { BindingContext = visualElement });
                            } else if (visualElement.IsColorToggle) {
                                // Selects the pair at ValuePairIndex before binding the view; an
                                // index outside ValuePairs throws and ends the build through the
                                // catch below.
                                visualElement.ValuePair = visualElement.ValuePairs[visualElement.ValuePairIndex];
                                stackLayout.Children.Add(new ColorToggleVisualElementView { BindingContext = visualElement });
                            }else if (visualElement.IsLabel) {
                                stackLayout.Children.Add(new LabelVisualElementView { BindingContext = visualElement });
                            } else if (visualElement.IsAutoComplete) {
                                stackLayout.Children.Add(new AutoCompleteVisualElementView { BindingContext = visualElement });
                            } else if (visualElement.IsMap) {
                                stackLayout.Children.Add(new MapVisualElementView { BindingContext = visualElement });
                            }

                            // These four calls run for every element, whatever its type, including
                            // types that matched no branch and got no view.
                            taskTypeViewModel.CurrentTaskTypeStep.ProcessVisualElementBindForBooleanValue(visualElement);
                            taskTypeViewModel.CurrentTaskTypeStep.ProcessVisualElementBindForValuePair(visualElement);
                            taskTypeViewModel.CurrentTaskTypeStep.ProcessVisualElementBindForStringValue(visualElement);
                            taskTypeViewModel.CurrentTaskTypeStep.ProcessVisualElementBindForCheckBoxValue(visualElement);

                            columnIndex++;
                        }
                    }

                    // Created once per page and then repopulated, so the same bar is moved back
                    // into the freshly cleared container on each build.
                    if(PlatformToolbar == null) {
                        PlatformToolbar = new StackLayout() {
                            HorizontalOptions = LayoutOptions.Center,
                            Orientation = StackOrientation.Horizontal,
                        };
                    }
                    PlatformToolbar.Populate(ToolbarItems);
                    visualElementStackLayout.Children.Add(PlatformToolbar);

                    visualElementStackLayout.Children.Add(new NotificationBars { BindingContext = taskTypeViewModel });

                    var taskTypeTitleDescriptionView = new TaskTypeTitleDescriptionView { BindingContext = taskTypeViewModel };
                    visualElementStackLayout.Children.Add(taskTypeTitleDescriptionView);

                    // A step with a single element is also given the whole page, the same as a
                    // step with a signature. On a cached layout useExpandView has already been set
                    // from the step's elements before this count is checked.
                    if (!useExpandView) {
                        // A step that has only one element is also given the whole page, the same
                        // as a step with a signature. On a cached layout useExpandView is set
                        // from the step's elements before this count is checked.
                        useExpandView = taskTypeViewModel.CurrentTaskTypeStep.VisualElements.Count == 1;
                    }

                    // Expanded layouts are added directly and fill the remaining space, because a
                    // scroll view would give them no fixed height to expand into.
                    if (useExpandView) {
                        // Signature
                        if (!visualElementStackLayout.Children.Contains(stackLayout)) {
                            visualElementStackLayout.Children.Add(stackLayout);
                        }

                        stackLayout.HorizontalOptions = LayoutOptions.FillAndExpand;
                        stackLayout.VerticalOptions = LayoutOptions.FillAndExpand;
                    } else {
                        scrollView.Content = stackLayout;
                        if (!visualElementStackLayout.Children.Contains(scrollView)) {
                            visualElementStackLayout.Children.Add(scrollView);
                        }
                    }

                    if(taskTypeViewModel.ShowCustomButtons) {
                        visualElementStackLayout.Children.Add(new CustomButtonsView() {
                        });
                    }

                    // Set to false before true so the true assignment is a change even when the
                    // element already had focus.
                    if (firstCanExecuteFunctionScanVisualElement != null) {
                        firstCanExecuteFunctionScanVisualElement.HasFocus = false;
                        firstCanExecuteFunctionScanVisualElement.HasFocus = true;
                    }

                    // The layout is cached only after every step above has run without throwing.
                    if (!StepStackLayoutLookup.ContainsKey(taskTypeViewModel.CurrentTaskTypeStep)) {
                        StepStackLayoutLookup.Add(taskTypeViewModel.CurrentTaskTypeStep, stackLayout);
                    }
                }
            }
            catch(Exception ex) {
                ex.Tag("PopulateVisualElementsStackLayout");
            }
        }

        /// <summary>
        /// Fills in DefaultBooleanValue only when the element has no value, so a value the user
        /// already chose is kept.
        /// </summary>
        private static void SetBooleanValue(VisualElementViewModel visualElement) {
            if (!visualElement.BooleanValue.HasValue) {
                visualElement.BooleanValue = visualElement.DefaultBooleanValue;
            }
        }

        /// <summary>
        /// Empty body: changing the current tab does no work on this page.
        /// </summary>
        protected override void OnCurrentPageChanged(object sender, EventArgs eventArgs) {
           
        }

        protected override void OnPropertyChanged(object sender, PropertyChangedEventArgs args) {
            switch (args.PropertyName) {
                // A new step rebuilds the whole container, and that rebuild also rebuilds the
                // toolbar.
                case nameof(TaskTypeViewModel.CurrentTaskTypeStep):
                    try {
                        this.PopulateTaskTypeView(VisualElementsStackLayout, BindingContext as TaskTypeViewModel);
                    }catch(Exception ex) { ex.Tag("OnPropertyChanged"); }
                    // No reason to update nav bar here, we do it in the below three properties
                    break;
                // Only the property name is compared, so these flags rebuild the toolbar whichever
                // view model type raises them.
                case nameof(TaskTypeViewModel.CanEdit):
                case nameof(TaskTypeEditViewModel.CanChain):
                case nameof(TaskTypeEditViewModel.CanBind):
                    this.PopulateToolbar(BindingContext as TaskTypeViewModel);
                    this.FixToolBarItemsNotAppearingOnAndroid();
                    break;
                default:
                    // ignore
                    break;
            }
        }
        /// <summary>
        /// Removing before adding keeps one subscription when this runs more than once for the same
        /// view model, as it does from both the constructor and OnBindingContextChanged.
        /// </summary>
        protected override void AttachPropertyChanged() {
            var viewModel = BindingContext as TaskTypeViewModel;
            if(viewModel != null) {
                viewModel.PropertyChanged -= OnPropertyChanged;
                viewModel.PropertyChanged += OnPropertyChanged;
            }
        }

        /// <summary>
        /// Removes the handler only from the current BindingContext; a view model that was replaced
        /// before this call keeps its subscription.
        /// </summary>
        protected override void DetachPropertyChanged() {
            var viewModel = BindingContext as TaskTypeViewModel;
            if (viewModel != null) {
                viewModel.PropertyChanged -= OnPropertyChanged;
            }
        }

        /// <summary>
        /// When a view model with no current step is bound, it is moved to a step: the step
        /// matching LastStepXmlId when one is found, otherwise a new TaskXmlId and the first
        /// PerformNext. The handler is attached first, so a CurrentTaskTypeStep change raised by
        /// those calls rebuilds this page.
        /// </summary>
        protected override void OnBindingContextChanged() {
            base.OnBindingContextChanged();

            var bindingContext = BindingContext;

            var viewModel = bindingContext as TaskTypeViewModel;
            if (viewModel != null) {
                AttachPropertyChanged();
                if(viewModel.CurrentTaskTypeStep == null && bindingContext != null) {
                    if(viewModel.LastStepXmlId != Guid.Empty) {
                        // A LastStepXmlId that matches no step in TaskTypeSteps falls back to
                        // starting a new task.
                        var taskTypeStep = viewModel.TaskTypeSteps.FirstOrDefault(tts => tts.XmlId == viewModel.LastStepXmlId);
                        if(taskTypeStep != null) {
                            viewModel.ExecuteNext(taskTypeStep, false);
                        } else {
                            viewModel.TaskXmlId = Guid.NewGuid();
                            viewModel.PerformNext.Execute(null);
                        }
                    } else {
                        viewModel.TaskXmlId = Guid.NewGuid();
                        viewModel.PerformNext.Execute(null);
                    }
                }
            }
        }
    }
}
