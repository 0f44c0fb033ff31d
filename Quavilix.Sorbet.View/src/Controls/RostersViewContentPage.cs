/*
 * A content page with a plain settable roster view-model mode.
 */
using Quavilix.Sorbet.ViewModel;
using Xamarin.Forms;

namespace Quavilix.Sorbet.View.Controls
{
    public class RostersViewContentPage : ContentPage
    {
        public RostersViewModelMode Mode { get; set; }
    }
}
