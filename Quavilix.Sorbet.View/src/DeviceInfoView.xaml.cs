/*
 * Compiled XAML page that shows device information, with its bindings reading from the view model
 * supplied by `ViewModelLocator.Current`.
 */
using Quavilix.Sorbet.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Quavilix.Sorbet.View
{    
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DeviceInfoView : ContentPage
    {
        public DeviceInfoView()
        {
            InitializeComponent();
            BindingContext = ViewModelLocator.Current.DeviceInfoViewModel;            
        }
    }
}
