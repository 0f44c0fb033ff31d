/*
 * A StackLayout control whose layout comes from compiled XAML markup, which its constructor loads.
 */
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Security.Cryptography.X509Certificates;
using Quavilix.Sorbet.View;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Quavilix.Sorbet.View.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VideoCaptureVisualElementView : StackLayout
    {
        public VideoCaptureVisualElementView()
        {
            // Builds the XAML-defined children, so they exist only after this call returns.
            InitializeComponent();
        }
    }
}
