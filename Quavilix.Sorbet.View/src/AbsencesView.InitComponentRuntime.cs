/*
 * Loads this tabbed page's XAML at runtime, then stores each named element in a field, so the rest
 * of the class can reach the pending and completed tabs, their grids and their toolbar layouts.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Quavilix.Sorbet.View
{
    public partial class AbsencesView : TabbedPage
    {
        private void __InitComponentRuntime()
        {
            // Loading must come first, because the lookups below search the name scope that
            // loading the XAML registers.
            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(global::Quavilix.Sorbet.View.AbsencesView));
            // Each string must match an x:Name in the XAML exactly, and the type argument must
            // match that element's type.
            this.PendingAbsencesContentPage = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.ContentPage>(this, "PendingAbsencesContentPage");
            this.PendingAbsencesGrid = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Grid>(this, "PendingAbsencesGrid");
            this.PlatformToolbarPending = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.StackLayout>(this, "PlatformToolbarPending");
            this.CompletedAbsencesContentPage = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.ContentPage>(this, "CompletedAbsencesContentPage");
            this.CompletedAbsencesGrid = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Grid>(this, "CompletedAbsencesGrid");
            this.PlatformToolbarCompleted = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.StackLayout>(this, "PlatformToolbarCompleted");
        }
    }
}
