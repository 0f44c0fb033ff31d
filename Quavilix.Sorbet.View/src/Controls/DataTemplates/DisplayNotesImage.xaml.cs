/*
 * Code-behind for an Image with compiled XAML; the constructor applies its XAML-declared settings.
 */
using Xamarin.Forms.Xaml;
using Xamarin.Forms;

namespace Quavilix.Sorbet.View.Controls.DataTemplates {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DisplayNotesImage : Image {
        public DisplayNotesImage() {
            InitializeComponent();
        }
    }
}
