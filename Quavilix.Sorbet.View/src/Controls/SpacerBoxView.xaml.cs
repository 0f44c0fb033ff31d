/*
 * BoxView whose appearance comes from its XAML, compiled at build time and loaded by
 * InitializeComponent.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Quavilix.Sorbet.View.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SpacerBoxView : BoxView
    {
        public SpacerBoxView()
        {
            InitializeComponent();
        }
    }
}
