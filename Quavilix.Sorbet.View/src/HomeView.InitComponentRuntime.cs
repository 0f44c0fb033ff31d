/*
 * Builds the page from its XAML, then looks up the element named MetroTileGrid and keeps it in the
 * private field.
 */
using Quavilix.Sorbet.View.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Quavilix.Sorbet.View
{
    public partial class HomeView : TidyContentPage
    {
        private void __InitComponentRuntime()
        {
            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(global::Quavilix.Sorbet.View.HomeView));
            // This lookup must come after LoadFromXaml, because the names are only registered once
            // the XAML has been loaded.
            this.MetroTileGrid = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Grid>(this, "MetroTileGrid");
        }
        
        private global::Xamarin.Forms.Grid MetroTileGrid;
    }
}
