/*
 * Tabbed page that, each time it appears, rebuilds its toolbar from the bound view model with one
 * primary add-comment item.
 */
using Quavilix.Sorbet.ViewModel;
using System;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Quavilix.Sorbet.View
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class DOLEntryView : Controls.TidyTabbedPage
	{
		public DOLEntryView()
		{
			InitializeComponent();
		}

		private void PopulateToolbar(DOLEntryViewModel viewModel)
		{
			// Clearing first keeps repeated appearances from stacking duplicate items.
			ToolbarItems.Clear();
			ToolbarItems.CreateToolbarItem(viewModel, () => viewModel.PerformAddComment, ToolbarItemOrder.Primary);
		}

		protected override void OnAppearing(object sender, System.EventArgs eventArgs)
		{
			PopulateToolbar(BindingContext as DOLEntryViewModel);
		}

		/// <summary>
		/// These overrides do nothing and skip the base implementations, so page-change and
		/// property-change handling is disabled here.
		/// </summary>
		protected override void OnCurrentPageChanged (object sender, EventArgs eventArgs) { }

		protected override void OnPropertyChanged (object sender, PropertyChangedEventArgs args) { }

		protected override void AttachPropertyChanged () { }

		protected override void DetachPropertyChanged () { }
	}
}
