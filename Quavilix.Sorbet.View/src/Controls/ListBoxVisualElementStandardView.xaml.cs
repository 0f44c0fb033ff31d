/*
 * A Frame-based view whose content is declared in its XAML markup; the constructor only loads that
 * markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Quavilix.Sorbet.View.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListBoxVisualElementStandardView : Frame
    {
        #region construction

        /// <summary>
        /// Initialises a new ListBoxVisualElementStandardView
        /// </summary>
        public ListBoxVisualElementStandardView()
        {
            // Builds the elements declared in the XAML; without this call the Frame would show no
            // content.
            InitializeComponent();
        }

        #endregion
    }
}
