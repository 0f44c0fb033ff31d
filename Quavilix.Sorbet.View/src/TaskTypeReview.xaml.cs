/*
 * A tabbed page that rebuilds its toolbar whenever it appears, and also once in the constructor on
 * iOS. Each appearance resets the toolbar service, fills the page's toolbar items, raises
 * ToolbarPopulated and then applies an Android item workaround.
 */
using System;
using System.ComponentModel;
using Acr.UserDialogs;
using Quavilix.Sorbet.View.Controls;
using Quavilix.Sorbet.View.Interfaces;
using Quavilix.Sorbet.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace Quavilix.Sorbet.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TaskTypeReviewView : TidyTabbedPage, IToolbarPopulator
    {
        public TaskTypeReviewView()
        {
            InitializeComponent();

            // Read after InitializeComponent so a binding context set in the markup is seen; null
            // if absent or of another type.
            var viewModel = BindingContext as TaskTypeReviewViewModel;

            if (Device.OS == TargetPlatform.iOS)
            {
                PopulateToolbar(viewModel);
            }
        }

        void PopulateToolbar(TaskTypeReviewViewModel viewModel)
        {
            // Clearing first stops the constructor call and each later appearance from stacking
            // duplicate items.
            ToolbarItems.Clear();
            if (viewModel != null)
            {
                Quavilix.Sorbet.View.Extensions.Populate(PlatformToolbar, ToolbarItems);
            }
        }

        protected override void OnAppearing(object sender, EventArgs eventArgs)
        {
            base.OnAppearing(sender, eventArgs);
	        Quavilix.Sorbet.ViewModel.ViewModelLocator.Current.AggregateService.ToolbarService.SetToolbar();

            var viewModel = BindingContext as TaskTypeReviewViewModel;

            PopulateToolbar(viewModel);
            // Raised only after population, so handlers see the finished item list.
            RaiseToolbarPopulated();

            Extensions.FixToolBarItemsNotAppearingOnAndroid(this);
        }

        /// <summary>
        /// These empty overrides do not call the base versions.
        /// </summary>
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

        public event Action ToolbarPopulated;

        public void RaiseToolbarPopulated()
        {
            ToolbarPopulated?.Invoke();
        }
    }
}
