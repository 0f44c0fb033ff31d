/*
 * Builds the element from its XAML, compiled ahead of time instead of parsed at runtime.
 */
using Xamarin.Forms.Xaml;

namespace Quavilix.Sorbet.View.Controls.DataTemplates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CheckedImage
    {
        public CheckedImage()
        {
            InitializeComponent();
        }
    }
}
