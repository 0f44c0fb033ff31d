/*
 * Tabbed page code-behind: loads its compiled XAML layout, then binds it to a view model from the
 * shared locator.
 */
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Ioc;
using Quavilix.Sorbet.Service;
using Quavilix.Sorbet.ViewModel;
using System.Web;
using Telerik.XamarinForms.Common.DataSync;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Quavilix.Sorbet.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DarkThemeIssueView : Xamarin.Forms.TabbedPage
    {
        public DarkThemeIssueView()
        {
            InitializeComponent();
            // Done after InitializeComponent so XAML-built children inherit this context.
            BindingContext = ViewModelLocator.Current.DarkThemeIssueViewModel;
        }
    }
}
