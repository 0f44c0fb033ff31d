using Quavilix.Sorbet.ViewModel;
using System.Collections.Generic;
using System.Windows.Input;
using Xamarin.Forms;

namespace Quavilix.Sorbet.View.Controls
{
    /// <summary>
    /// List view with ability to accept command for List Item Click
    /// </summary>
    public class SorbetListView : ListView
    {
        /// <summary>
        /// On UWP no tap handler is attached, so this class never runs ItemClickCommand there.
        /// </summary>
        public SorbetListView()
        {
            //UWP already provide ItemClick event out of box
            if (Device.RuntimePlatform != Device.UWP)
            {
                this.ItemTapped += this.OnItemTapped;
            }
        }

        public static BindableProperty ItemClickCommandProperty = BindableProperty.Create("ItemClickCommand", typeof(ICommand), typeof(ListView), null, BindingMode.OneWay, null, null, null, null);


        public ICommand ItemClickCommand
        {
            get { return (ICommand)GetValue(ItemClickCommandProperty); }
            set { SetValue(ItemClickCommandProperty, value); }
        }

        private void OnItemTapped(object sender, ItemTappedEventArgs e)
        {
            // A tap with no item does nothing.
            if (e.Item != null)
            {
                if ((ItemClickCommand != null) && (ItemClickCommand.CanExecute(e.Item)))
                {
                    ItemClickCommand.Execute(e.Item);

                    //Deselect item if multiselect is enabled
                    //Note that if clickcommand is NULL, multiselect will not work
                    VisualElementViewModel vm = this.BindingContext as VisualElementViewModel;
                    // Selection is cleared only after the command has run, and only when the
                    // binding context is a VisualElementViewModel with MultiSelect on.
                    if (vm != null)
                    {
                        if (vm.MultiSelect)
                            this.SelectedItem = null;
                    }
                }
            }
        }
    }
}
