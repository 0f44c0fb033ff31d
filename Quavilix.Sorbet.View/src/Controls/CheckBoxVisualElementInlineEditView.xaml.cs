/*
 * Code-behind for a Grid whose content is declared in compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Quavilix.Sorbet.View.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CheckBoxVisualElementInlineEditView : Grid
    {
        #region Constructors

        public CheckBoxVisualElementInlineEditView()
        {
            // Builds the XAML-declared children; without this call the grid stays empty.
            this.InitializeComponent();
        }

        #endregion
    }
}
