/*
 * Code-behind for a data template whose layout is declared in its paired XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Quavilix.Sorbet.Model;

namespace Quavilix.Sorbet.View.Controls.DataTemplates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BasicNavigationEditDataTemplate : DataTemplate
    {
        public BasicNavigationEditDataTemplate()
        {
            // Loads the template definition from that XAML markup when the template is
            // constructed.
            InitializeComponent();
        }
    }
}
