/*
 * A Xamarin.Forms page that loads its compiled XAML layout and, when it disappears on iOS, lets
 * its view model handle the back step before the base disappearing logic runs.
 */
using Quavilix.Sorbet.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Quavilix.Sorbet.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ImageCaptureView : ContentPage
    {
        public ImageCaptureView()
        {
            InitializeComponent();
        }

        protected override void OnDisappearing()
        {
            if (Device.RuntimePlatform == "iOS")
            {
                // The cast gives null when no binding context is set or it is another type, so
                // HandleBack is then skipped.
                var viewModel = BindingContext as ImageCaptureViewModel;
                if (null != viewModel)
                {
                    viewModel.HandleBack();
                }
            }

            base.OnDisappearing();
        }
    }
}
