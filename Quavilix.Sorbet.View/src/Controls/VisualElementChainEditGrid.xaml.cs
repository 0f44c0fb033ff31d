using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Quavilix.Sorbet.View.Controls
{
    /// <summary>
    /// A Grid that contains the ChainPrefix entry, the ChainSuffix entry and a picker to edit and select a chain operation.
    /// </summary>
    /// <seealso cref="Xamarin.Forms.Grid" />
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class VisualElementChainEditGrid : Grid
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="VisualElementChainEditGrid"/> class.
        /// </summary>
        public VisualElementChainEditGrid()
        {
            // Creates the two entries and the picker. Their bindings to ChainPrefix, ChainSuffix
            // and ChainOperationValuePairIndex resolve against whatever BindingContext this grid
            // inherits.
            InitializeComponent();
        }
    }
}
