using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Quavilix.Sorbet.View.CustomControls;

namespace Quavilix.Sorbet.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AbsencesView : TabbedPage
    {
    }
}
