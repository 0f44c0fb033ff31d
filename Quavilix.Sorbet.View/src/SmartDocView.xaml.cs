/*
 * Keeps a tabbed page's toolbar in step with a SmartDocViewModel bound as its context. Once
 * attached, the page listens to the view model's PropertyChanged. A change to any of the four
 * Perform properties clears the toolbar and rebuilds it from the current commands.
 * SmartDocContentPage.PopulatePlatformToolbar then finishes the list.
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
    public partial class SmartDocView : TidyTabbedPage
    {
        public SmartDocView()
        {
            InitializeComponent();
        }

        protected override void OnCurrentPageChanged(object sender, EventArgs eventArgs)
        {

        }

        protected override void OnPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            try
            {
                var propertyName = args.PropertyName;
                // Only these four property names cause a rebuild; every other name is ignored.
                switch (propertyName)
                {
                    case "PerformUp":
                    case "PerformDown":
                    case "PerformBeginningEnd":
                    case "PerformDone":
                        // If the binding context is not a SmartDocViewModel, the toolbar is left
                        // as it is.
                        if (this.BindingContext is SmartDocViewModel viewModel)
                        {
                            PopulateToolbar(viewModel);
                        }

                        break;
                }
            }
            catch (Exception e)
            {
                // Errors from a rebuild are handed to Tag here instead of leaving the event
                // handler.
                e.Tag();
            }
        }

        protected override void AttachPropertyChanged()
        {
            if (this.BindingContext is SmartDocViewModel viewModel)
            {
                // Removing the handler before adding it means repeated attach calls leave one
                // subscription, not several that would each rebuild the toolbar.
                viewModel.PropertyChanged -= OnPropertyChanged;
                viewModel.PropertyChanged += OnPropertyChanged;
            }
        }

        protected override void DetachPropertyChanged()
        {
            if (this.BindingContext is SmartDocViewModel viewModel)
            {
                viewModel.PropertyChanged -= OnPropertyChanged;
            }
        }

        void PopulateToolbar(SmartDocViewModel viewModel)
        {
            // Clearing first stops items piling up with each rebuild; the four items are then
            // added in this order.
            this.ToolbarItems.Clear();
            this.ToolbarItems.CreateToolbarItem(viewModel, () => viewModel.PerformDown, ToolbarItemOrder.Primary);
            this.ToolbarItems.CreateToolbarItem(viewModel, () => viewModel.PerformUp, ToolbarItemOrder.Primary);
            this.ToolbarItems.CreateToolbarItem(viewModel, () => viewModel.PerformBeginningEnd, ToolbarItemOrder.Primary);
            this.ToolbarItems.CreateToolbarItem(viewModel, () => viewModel.PerformDone, ToolbarItemOrder.Primary);

            SmartDocContentPage.PopulatePlatformToolbar(this.ToolbarItems);

        }
    }
}
