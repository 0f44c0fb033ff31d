/*
 * A Frame-based view whose layout comes from XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Quavilix.Sorbet.View.Controls {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListBoxVisualElementiOSStandardView : Frame {
		public ListBoxVisualElementiOSStandardView () {
			// Builds the XAML-declared children; named element fields stay null until this runs.
			InitializeComponent ();
		}
	}
}
