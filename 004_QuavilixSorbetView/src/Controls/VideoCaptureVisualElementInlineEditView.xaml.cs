using System.Runtime.CompilerServices;
using Quavilix.Sorbet.Elements.Models;
using Quavilix.Sorbet.View.Views;
using Quavilix.Sorbet.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Quavilix.Sorbet.View.Helpers;

namespace Quavilix.Sorbet.View.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VideoCaptureVisualElementInlineEditView : StackLayout
    {
        /// <summary>
        /// Sets no BindingContext, so every XAML binding resolves against the context inherited
        /// from the parent.
        /// </summary>
        public VideoCaptureVisualElementInlineEditView()
        {
            InitializeComponent();
        }
    }
}
