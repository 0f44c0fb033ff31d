/*
 * Code-behind for another data template whose layout is likewise built from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Quavilix.Sorbet.View.Controls.DataTemplates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ShiftEndDataTemplate : DataTemplate
    {
        public ShiftEndDataTemplate()
        {
            // Without this call the template gets no layout from its XAML.
            InitializeComponent();
        }
    }
}
