/*
 * Builds the home page, binding it and its toolbar to the shared HomeViewModel. On each appearance
 * it asks the view model to refresh, gathers the grid's visible MetroTile children and starts a
 * one-shot one-second timer that runs Callback. Callback picks a random dynamic tile to animate
 * and passes itself to that tile's StartAnimation. AnimationActive, set false on disappearing, and
 * the static MetroTile.AnimationInProgress gate whether Callback starts anything.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using GalaSoft.MvvmLight.Helpers;
using Quavilix.Sorbet.View.Controls;
using Quavilix.Sorbet.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Quavilix.Sorbet.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomeView : TidyContentPage
    {
        /// <summary>
        /// Refilled on every OnAppearing with only the visible MetroTile children of the grid;
        /// Callback picks from it.
        /// </summary>
        public List<MetroTile> MetroTiles = new List<MetroTile>();

        public HomeView()
        {
            InitializeComponent();

            BindingContext = ViewModelLocator.Current.HomeViewModel;

            PopulateToolbar(ViewModelLocator.Current.HomeViewModel);
        }

        private void PopulateToolbar(HomeViewModel viewModel)
        {
            // Clearing first keeps repeated calls from stacking duplicate toolbar items.
            ToolbarItems.Clear();

            // Device Infomation
            ToolbarItems.CreateToolbarItem(viewModel, () => viewModel.PerformDeviceInfo, ToolbarItemOrder.Primary);
        }
        protected override void OnAppearing(object sender, EventArgs eventArgs)
        {
            base.OnAppearing(sender, eventArgs);

            ViewModelLocator.Current.HomeViewModel
                .SendActionMessage<HomeViewModel>(ActionMessageType.Refresh);

            // Rebuilt each time so tiles hidden since the last appearance are dropped.
            MetroTiles.Clear();

            foreach (Xamarin.Forms.View child in MetroTileGrid.Children)
            {
                MetroTile mt = child as MetroTile;
                if (mt != null && mt.IsVisible)
                {
                    MetroTiles.Add(mt);
                }
            }

            if (MetroTiles.Count > 0)
            {
                AnimationActive = true;
                // Resetting the shared static flag lets Callback start an animation; left true,
                // Callback would do nothing.
                MetroTile.AnimationInProgress = false;
                Device.StartTimer(new TimeSpan(0, 0, 0, 1), Callback);
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            if (MetroTiles.Count > 0)
            {
                // Only the flag is cleared; Callback checks it, so no new animation starts.
                AnimationActive = false;
            }
        }

        public bool AnimationActive { get; set; }

        bool Callback()
        {
            if (AnimationActive && !MetroTile.AnimationInProgress)
            {
                int dynamicCount = MetroTiles.Count(mt => mt.IsDynamic);
                if (dynamicCount > 0)
                {
                    Random ran = new Random();
                    // With three dynamic tiles, rand is 0, 1 or 2, an index counted among the
                    // dynamic tiles only.
                    int rand = ran.Next(0, dynamicCount);
                    MetroTiles.Where(mt => mt.IsDynamic).ElementAt(rand).StartAnimation(Callback);
                }
            }

            // Returning false stops the Device timer from repeating.
            return false;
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
