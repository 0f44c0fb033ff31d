/*
 * Code-behind for a StackLayout whose child layout is defined in XAML and loaded when constructed.
 */
using System.Runtime.CompilerServices;
using Quavilix.Sorbet.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Quavilix.Sorbet.View.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VideoCaptureVisualElementInlineEditView : StackLayout
    {
        public VideoCaptureVisualElementInlineEditView()
        {
            // Builds the XAML-declared children; named elements stay null until this call runs.
            InitializeComponent();
        }
    }
}
