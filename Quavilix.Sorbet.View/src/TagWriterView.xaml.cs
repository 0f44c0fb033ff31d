/*
 * Tabbed page whose toolbar holds commands from a TagWriterViewModel: one start item on iOS, and
 * create-logon-tag, create-checkpoint-tag and erase-tag items on other platforms. The toolbar is
 * rebuilt on every appearance from the page's BindingContext. The page-change, property-change and
 * attach/detach hooks are overridden with empty bodies, so they do nothing here.
 */
using System;
using System.ComponentModel;
using Quavilix.Sorbet.View.Controls;
using Quavilix.Sorbet.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Quavilix.Sorbet.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TagWriterView : TidyTabbedPage
    {
        /// <summary>
        /// On iOS the toolbar is filled at construction from the locator's view model, before
        /// OnAppearing runs; other platforms get their items only on appearance.
        /// </summary>
        public TagWriterView()
        {
            InitializeComponent();

            if (Device.OS == TargetPlatform.iOS)
                PopulateToolbar(ViewModelLocator.Current.TagWriterViewModel);

        }

        void PopulateToolbar(TagWriterViewModel viewModel)
        {
            // Clearing first stops repeated calls from stacking duplicate items. A null view model
            // leaves the toolbar empty.
            ToolbarItems.Clear();

            if (viewModel != null)
            {
                if (Device.OS == TargetPlatform.iOS)
                    ToolbarItems.CreateToolbarItem(viewModel, () => viewModel.PerformStart, ToolbarItemOrder.Primary);
                else
                {
                    ToolbarItems.CreateToolbarItem(viewModel, () => viewModel.PerformCreateLogonTag, ToolbarItemOrder.Primary);
                    ToolbarItems.CreateToolbarItem(viewModel, () => viewModel.PerformCreateCheckpointTag, ToolbarItemOrder.Primary);
                    ToolbarItems.CreateToolbarItem(viewModel, () => viewModel.PerformEraseTag, ToolbarItemOrder.Primary);
                }
            }

        }

        protected override void OnAppearing(object sender, EventArgs eventArgs)
        {
            base.OnAppearing(sender, eventArgs);
            
            ViewModelLocator.Current.AggregateService.ToolbarService.SetToolbar();
            // If BindingContext is not a TagWriterViewModel, the cast gives null and the toolbar
            // is only cleared.
            PopulateToolbar(this.BindingContext as TagWriterViewModel);
            this.FixToolBarItemsNotAppearingOnAndroid();
        }

        protected override void OnCurrentPageChanged(object sender, EventArgs eventArgs)
        {

        }

        protected override void OnPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
        }
        protected override void AttachPropertyChanged()
        {
        }

        protected override void DetachPropertyChanged()
        {

        }
    }
}
