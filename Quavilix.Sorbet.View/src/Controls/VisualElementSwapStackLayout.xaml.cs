/*
 * Code-behind for a StackLayout subclass whose markup is compiled XAML, loaded at construction.
 */
using GalaSoft.MvvmLight.Command;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Quavilix.Sorbet.View.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VisualElementSwapStackLayout : StackLayout
    {
        public VisualElementSwapStackLayout()
        {
            // Loads the compiled XAML into this instance.
            InitializeComponent();
        }
    }
}
