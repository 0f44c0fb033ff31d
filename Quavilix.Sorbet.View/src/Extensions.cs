/*
 * Extension helpers for a Xamarin.Forms view layer: they build and update toolbar items from
 * view-model properties found by reflection, mirror toolbar items into a button layout on iOS,
 * resolve typed binding contexts, and map list view types to views. The toolbar path runs from the
 * expression overload through GetPropertyInfoValue into the private overload, which matches an
 * existing item by its text and either updates it or adds a new one. The portrait helpers share
 * static state: a per-page handler map plus the last seen width and height. AttachIsPortrait must
 * run before size changes can update a page's handler.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quavilix.Sorbet.View.Controls;
using Quavilix.Sorbet.ViewModel.Interfaces.Handlers;
using System.Linq.Expressions;
using System.Reflection;
using System.Windows.Input;
using GalaSoft.MvvmLight.Ioc;
using Quavilix.Sorbet.ViewModel;
using Xamarin.Forms;
using Quavilix.Sorbet.Service.Interfaces;

namespace Quavilix.Sorbet.View
{
    public static class Extensions
    {
        /// <summary>
        /// Each attached page keeps its own handler.
        /// </summary>
        private static readonly Dictionary<Page, IIsPortraitHandler> _isPortraitHandlers = new Dictionary<Page, IIsPortraitHandler>();
        /// <summary>
        /// Last size seen from any attached page. It is kept once for all pages, so a page is
        /// compared against whichever page last reported a new size.
        /// </summary>
        private static double _width;
        private static double _height;

        /// <summary>
        /// Adds or updates a secondary item with this text, no binding context, no icon and no
        /// command.
        /// </summary>
        public static void CreateToolbarItem(this IList<ToolbarItem> toolbarItems, string commandText)
        {
            toolbarItems.CreateToolbarItem(null, commandText, string.Empty, null, ToolbarItemOrder.Secondary);
        }

        /// <summary>
        /// The keyword is the property name with every "Perform" removed, so () =&gt;
        /// vm.PerformSave gives "Save" and looks up SaveCommandText, SaveCommandImage and
        /// PerformSave. If the body is not a property access, the keyword stays empty and the
        /// lookups become CommandText, CommandImage and Perform. bindingContext must not be null,
        /// because GetPropertyInfoValue calls GetType on it.
        /// </summary>
        public static void CreateToolbarItem(this IList<ToolbarItem> toolbarItems, object bindingContext, Expression<Func<ICommand>> commandExpression, ToolbarItemOrder toolbarItemOrder = ToolbarItemOrder.Primary)
        {
            var keyword = string.Empty;
            var mbrExp = commandExpression.Body as MemberExpression;
            if (mbrExp != null)
            {
                var pInfo = mbrExp.Member as PropertyInfo;
                if (pInfo != null)
                    keyword = pInfo.Name.Replace("Perform", string.Empty);
            }

            // Look for properties CommandText and CommandImage in the view model
            var commandText = GetPropertyInfoValue<string>(bindingContext, keyword, suffix: "CommandText");
            var commandImage = GetPropertyInfoValue<string>(bindingContext, keyword, suffix: "CommandImage");

            // Look for property Perform{command} in the viewmodel
            var command = GetPropertyInfoValue<ICommand>(bindingContext, keyword, prefix: "Perform");

            toolbarItems.CreateToolbarItem(bindingContext, commandText, commandImage, command, toolbarItemOrder);
        }

        /// <summary>
        /// Builds the name prefix + keyword + suffix and takes the first runtime property with
        /// exactly that name. When no such property exists it returns default(T). A property whose
        /// value is not a T makes the cast throw.
        /// </summary>
        private static T GetPropertyInfoValue<T>(object bindingContext, string keyword, string prefix = "", string suffix = "")
        {
            var vmType = bindingContext.GetType();
            var vmTypeInfo = vmType.GetRuntimeProperties();

            var ret = default(T);

            var vmPropertyInfo = vmTypeInfo.FirstOrDefault(info => info.Name == $"{prefix}{keyword}{suffix}");
            if (vmPropertyInfo != null)
                ret = (T)vmPropertyInfo.GetValue(bindingContext);

            return ret;
        }

        /// <summary>
        /// Items are matched by Text. A match is updated in place, so calling again with the same
        /// text rebinds that item instead of adding a duplicate.
        /// </summary>
        private static void CreateToolbarItem(this IList<ToolbarItem> toolbarItems, object bindingContext, string commandText, string commandImage, ICommand command, ToolbarItemOrder toolbarItemOrder = ToolbarItemOrder.Primary)
        {
            var toolbarItem = toolbarItems.FirstOrDefault(item => item.Text == commandText);

            if (toolbarItem == null)
                toolbarItems.Add(CreateToolbarItem(bindingContext, commandText, commandImage, command, toolbarItemOrder));
            else
            {
                toolbarItem.BindingContext = bindingContext;
                toolbarItem.Text = commandText;
                toolbarItem.Icon = commandImage;
                toolbarItem.Command = command;
            }
        }

        private static ToolbarItem CreateToolbarItem(object bindingContext, string commandText, string commandImage, ICommand command, ToolbarItemOrder toolbarItemOrder)
        {
            // The activation action does nothing; the Command set below carries the behaviour.
            var toolbarItem = new ToolbarItem(commandText, commandImage, () =>
            {
                return;
            })
            {
                BindingContext = bindingContext,
                Command = command,
                Order = toolbarItemOrder
            };

            // On iOS the text is cleared, so only the icon shows.
            toolbarItem.Text = Device.OS == TargetPlatform.iOS
                                       ? string.Empty
                                       : commandText;

            return toolbarItem;
        }

        /// <summary>
        /// Matches by prefix and removes only the first match. An empty commandText matches the
        /// first item in the list.
        /// </summary>
        public static void RemoveToolbarItem(this IList<ToolbarItem> toolbarItems, string commandText)
        {
            var toolbarItem = toolbarItems.FirstOrDefault(item => item.Text.StartsWith(commandText));
            if (toolbarItem != null)
                toolbarItems.Remove(toolbarItem);
        }

        /// <summary>
        /// Try to get the TypedBindingContext from an element or its parent.
        /// </summary>
        public static T GetBindingContextAsType<T>(this Element element) where T : class
        {
            // A null context returns null without looking at the parent. Only a non-null context
            // of another type moves the search one level up, and this repeats until a match or a
            // missing parent.
            if (element.BindingContext != null)
            {
                var vm = element.BindingContext as T;
                if (vm == null)
                {
                    if (element.Parent == null)
                        return default(T);

                    vm = element.Parent.GetBindingContextAsType<T>();
                }
                return vm;
            }

            return default(T);
        }

        public static void DismissKeyboard(this Page page, TimeSpan timeSpan)
        {
            // The keyboard is dismissed only after timeSpan, through the delayed action service.
            ViewModel.ViewModelLocator.Current.AggregateService.DelayedActionService.ProcessDelayedAction(timeSpan, () =>
            {
                ViewModel.ViewModelLocator.Current.AggregateService.KeyboardService.DismissKeyboard();
            });
        }

        public static void Populate(this StackLayout platformToolbar, IList<ToolbarItem> toolbarItems)
        {
            try
            {
                // On iOS each toolbar item becomes a button whose Command and Image are bound to
                // that item's Command and Icon, since the item itself is the button's binding
                // context.
                if (Device.RuntimePlatform == Device.iOS)
                {
                    platformToolbar.Children.Clear();
                    foreach (var toolbarItem in toolbarItems)
                    {
                        var button = new Button()
                        {
                            HorizontalOptions = LayoutOptions.CenterAndExpand
                        };

                        button.SetBinding(Button.CommandProperty, "Command");
                        button.SetBinding(Button.ImageProperty, "Icon");

                        button.BindingContext = toolbarItem;
                        platformToolbar.Children.Add(button);

                        // Set inside the loop, so an empty list leaves the layout's visibility
                        // unchanged.
                        platformToolbar.IsVisible = true;
                    }

                    platformToolbar.HorizontalOptions = LayoutOptions.Fill;
                    platformToolbar.BackgroundColor = AppTheme.Color;
                    // Once copied, the items are removed from the page's list, so they exist only
                    // as buttons in the layout.
                    toolbarItems.Clear();
                }
                else
                {
                    platformToolbar.IsVisible = false;
                }
            }
            catch (Exception ex)
            {
                // Any failure is tagged with the method name and not rethrown.
                ex.Tag(nameof(Populate));
            }
        }

        public static ToolbarItemOrder ToToolbarItemOrder(this string runtimePlatform)
        {
            // Android puts items in the secondary order; every other platform uses primary.
            return runtimePlatform == Device.Android
                       ? ToolbarItemOrder.Secondary
                       : ToolbarItemOrder.Primary;
        }

        public static Xamarin.Forms.View CreateView(this ListViewType listViewType, object bindingContext)
        {
            switch (listViewType)
            {
                case ListViewType.Standard:
                    return new ListBoxVisualElementStandardView { BindingContext = bindingContext };
                case ListViewType.MultiSelect:
                    return new ListBoxVisualElementMultiSelectView { BindingContext = bindingContext };
                case ListViewType.MultiSelectFlow:
                    return new ListBoxVisualElementMultiSelectFlowView { BindingContext = bindingContext };
                case ListViewType.WinPhoneStandard:
                    return new ListBoxVisualElementWinPhoneStandardView { BindingContext = bindingContext };
                case ListViewType.iOSStandard:
                    return new ListBoxVisualElementiOSStandardView { BindingContext = bindingContext };
                case ListViewType.UWPStandard:
                    return new ListBoxVisualElementUWPStandardView { BindingContext = bindingContext };
                case ListViewType.UWPStandardForDesigner:
                    return new ListBoxVisualElementUWPStandardForDesignerView { BindingContext = bindingContext };
            }

            // An enum value without a case falls back to the standard view.
            return new ListBoxVisualElementStandardView { BindingContext = bindingContext };
        }

        public static void FixToolBarItemsNotAppearingOnAndroid(this Page page)
        {
            if (Device.RuntimePlatform == Device.Android)
            {
                // After a one-second delay on a background task, the current items are
                // snapshotted. The page's list is then cleared and refilled with the same items on
                // the main thread.
                System.Threading.Tasks.Task.Run(async () =>
                {
                    await System.Threading.Tasks.Task.Delay(1000);
                    var items = page.ToolbarItems.ToList();
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        page.ToolbarItems.Clear();
                        foreach (var toolbarItem in items)
                        {
                            page.ToolbarItems.Add(toolbarItem);
                        }

                    });
                });
            }
        }

        #region IsPortrait

        public static void AttachIsPortrait(this Page p, IIsPortraitHandler isPortraitHandler)
        {
            // The indexer replaces any handler already stored for this page.
            _isPortraitHandlers[p] = isPortraitHandler;
            // Removing before adding keeps one subscription per page when Attach is called more
            // than once.
            p.SizeChanged -= IsPortraitOnSizeChanged;
            p.SizeChanged += IsPortraitOnSizeChanged;
        }

        public static void DetachIsPortrait(this Page p, IIsPortraitHandler isPortraitHandler)
        {
            // Detaching forgets the handler stored for this page.
            _isPortraitHandlers.Remove(p);
            // The page's size changes stop reaching its handler.
            p.SizeChanged -= IsPortraitOnSizeChanged;
        }

        /// <summary>
        /// Adjust the IsPortrait property to accommodate for improper 
        /// landscape mode recognition in some android and iOS devices
        /// </summary>
        private static void IsPortraitOnSizeChanged(object sender, EventArgs eventArgs)
        {
            var page = sender as Page;
            if (page == null)
                return;

            // Exact equality with the last stored size skips the update, so repeated events for an
            // unchanged size do nothing.
            if (page.Width == _width && page.Height == _height)
                return;

            _width = page.Width;
            _height = page.Height;

            // The handler resolved from the container supplies the value. It is copied onto the
            // handler this page was attached with, not onto the resolved instance, and nothing
            // happens when resolution gives null.
            var instance = SimpleIoc.Default.GetInstanceWithErrorHandling<IIsPortraitHandler>();

            IIsPortraitHandler pageHandler;
            // A page with no stored handler is ignored even when an instance is resolved.
            if (instance != null && _isPortraitHandlers.TryGetValue(page, out pageHandler))
                pageHandler.IsPortrait = instance.IsPortrait;

        }

        #endregion
    }
}
