using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Quavilix.Sorbet.View
{
    /// <summary>
    /// Completes a shift item by hand: the reason it was skipped, extra information, confirm.
    /// NavigationManager binds it to ManuallyCompleteShiftViewModel when it pushes it.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ManuallyCompleteShiftView : ContentPage
    {
        public ManuallyCompleteShiftView()
        {
            InitializeComponent();
        }
    }
}
