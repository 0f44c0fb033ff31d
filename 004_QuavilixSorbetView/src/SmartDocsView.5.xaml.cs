using Quavilix.Sorbet.View.Controls;
using Quavilix.Sorbet.View.Interfaces;
using Xamarin.Forms.Xaml;

namespace Quavilix.Sorbet.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SmartDocsView : TidyTabbedPage, IToolbarPopulator
    {
    }
}
