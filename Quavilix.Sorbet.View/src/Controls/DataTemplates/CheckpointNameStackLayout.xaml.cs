/*
 * Code-behind that only loads its compiled XAML layout.
 */
using Xamarin.Forms.Xaml;

namespace Quavilix.Sorbet.View.Controls.DataTemplates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CheckpointNameStackLayout
    {
        public CheckpointNameStackLayout()
        {
            // Named XAML elements stay unset until this runs.
            InitializeComponent();
        }
    }
}
