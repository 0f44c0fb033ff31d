using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Quavilix.Sorbet.View.Controls
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ImageCaptureVisualElementEditView : StackLayout
	{
		public ImageCaptureVisualElementEditView()
		{
			// Builds the row from the XAML: edit grid, expand and remove parts, as for the video
			// capture field.
			InitializeComponent();
		}
	}
}
