using Quavilix.Sorbet.ViewModel;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Quavilix.Sorbet.View
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AbsenceView : TabbedPage
	{
		public AbsenceView()
		{
			// The XAML sets no BindingContext, so the handler below is attached only if a context
			// already exists when construction finishes; a context assigned later never gets it.
			InitializeComponent();
			if (BindingContext is AbsenceViewModel viewModel)
			{
				viewModel.PropertyChanged += (sender, args) =>
				{
					if (args.PropertyName == nameof(AbsenceViewModel.PerformDone))
					{
						PopulateToolbar(this.BindingContext as AbsenceViewModel);
					}
				};
			}

			Appearing += async (sender, args) =>
			{
				PopulateToolbar(BindingContext as AbsenceViewModel);
			};

			SizeChanged += (sender, args) =>
			{
				// Off Windows phones, every resize returns to the absence tab.
				if (Device.OS != TargetPlatform.WinPhone)
				{
					SetCurrentPage();
				}

			};

			SetRowDefinitions();
		}

		private void SetRowDefinitions()
		{
			this.AbsenceGrid.RowDefinitions.Clear();
			this.AbsenceGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
			// Windows phones size the scroll row to its content; elsewhere it takes the remaining
			// height.
			this.AbsenceGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, Device.OS == TargetPlatform.WinPhone ? GridUnitType.Auto : GridUnitType.Star) });
		}

		void SetCurrentPage()
		{
			if (this.BindingContext is AbsenceViewModel viewModel)
			{
				this.CurrentPage = this.AbsenceContentPage;
			}
		}

		private void PopulateToolbar(AbsenceViewModel viewModel)
		{
			ToolbarItems.Clear();
			// The toolbar is always cleared first, so the done item is shown only while the
			// absence tab is current and disappears on any other tab or without a view model.
			if (viewModel is null || CurrentPage != AbsenceContentPage)
			{
				return;
			}

			ToolbarItems.CreateToolbarItem(viewModel, () => viewModel.PerformDone, ToolbarItemOrder.Primary);
			this.PlatformToolbarPending.Populate(ToolbarItems);
		}

		private void AbsenceView_OnCurrentPageChanged(object sender, EventArgs e)
		{
			PopulateToolbar(BindingContext as AbsenceViewModel);
		}
	}
}
