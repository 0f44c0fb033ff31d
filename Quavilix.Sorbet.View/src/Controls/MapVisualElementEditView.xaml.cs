/*
 * A StackLayout whose content is defined in its XAML, and the constructor only loads that markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Quavilix.Sorbet.View.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MapVisualElementEditView : StackLayout
    {
        public MapVisualElementEditView()
        {
            InitializeComponent();
        }
    }
}
