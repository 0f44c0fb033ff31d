/*
 * Constructor for a partial tabbed page whose layout comes from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Quavilix.Sorbet.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RostersView : TabbedPage
    {
        public RostersView()
        {
            // Builds the tabs and controls declared in XAML.
            InitializeComponent();
        }
    }
}
