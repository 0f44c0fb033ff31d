/*
 * Extends the Forms list view so that tapping an item runs a bindable command with the tapped item
 * as its parameter, then clears the selection.
 */
using System.Windows.Input;
using Xamarin.Forms;

namespace Quavilix.Sorbet.View.Controls
{
    public class ListView : Xamarin.Forms.ListView
    {
        public ListView() : base()
        {
            // On Android no tap handler is attached, so this class never runs the command there.
            if (Device.RuntimePlatform != Device.Android)
            {
                ItemTapped += OnItemTapped;
            }
        }

        public static BindableProperty ItemClickCommandProperty = BindableProperty.Create(nameof(ItemClickCommand), typeof(ICommand), typeof(ListView), null);

        public ICommand ItemClickCommand
        {
            get { return (ICommand)GetValue(ItemClickCommandProperty); }
            set { SetValue(ItemClickCommandProperty, value); }
        }

        private void OnItemTapped(object sender, ItemTappedEventArgs e)
        {
            if (e.Item != null && ItemClickCommand != null && ItemClickCommand.CanExecute(e.Item))
            {
                ItemClickCommand.Execute(e.Item);
                // Only reached after the command ran, so a tap the command refuses leaves the item
                // selected.
                SelectedItem = null;
            }
        }
    }
}
