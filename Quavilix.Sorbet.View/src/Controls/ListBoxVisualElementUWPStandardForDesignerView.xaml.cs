/*
 * Code-behind for a Frame whose layout is declared in XAML and compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Quavilix.Sorbet.View.Controls {
	[XamlCompilation (XamlCompilationOptions.Compile)]
	public partial class ListBoxVisualElementUWPStandardForDesignerView : Frame {
		public ListBoxVisualElementUWPStandardForDesignerView() 
		{
			// Loads the paired XAML; without this call the frame's declared content is never
			// created.
			this.InitializeComponent ();
		}
	}
}
