/*
 * A StackLayout whose children are built from its compiled XAML by InitializeComponent.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Quavilix.Sorbet.View.Controls
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class VideoCaptureVisualElementEditView : StackLayout
	{
		public VideoCaptureVisualElementEditView()
		{
			InitializeComponent();
		}
	}
}
