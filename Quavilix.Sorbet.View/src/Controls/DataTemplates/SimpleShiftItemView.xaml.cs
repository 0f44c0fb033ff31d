/*
 * A StackLayout whose content comes from compiled XAML, with an analyzer warning about async void
 * methods suppressed for the file.
 */
#pragma warning disable RECS0165 // Asynchronous methods should return a Task instead of void
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Quavilix.Sorbet.View.Controls.DataTemplates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SimpleShiftItemView : StackLayout
    {
        public SimpleShiftItemView()
        {
            // Builds the children from the XAML markup, so elements named there exist only after
            // this call.
            InitializeComponent();
        }
    }
}
#pragma warning restore RECS0165 // Asynchronous methods should return a Task instead of void
