using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Quavilix.Sorbet.View.Controls
{
    /// <summary>
    /// A Grid that groups the <see cref="VisualElementTypeStackLayout"/>, the <see cref="VisualElementChainForwardEditGrid"/> and the <see cref="VisualElementChainEditGrid"/>.
    /// </summary>
    /// <seealso cref="Xamarin.Forms.Grid" />
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VisualElementChainEditCombinedGrid : Grid
	{
        /// <summary>
        /// Initializes a new instance of the <see cref="VisualElementChainEditCombinedGrid"/> class.
        /// </summary>
        public VisualElementChainEditCombinedGrid()
		{
			// Builds the three child editors declared in the XAML. None of them sets its own
			// BindingContext, so each one inherits this grid's.
			InitializeComponent();
		}
    }
}
