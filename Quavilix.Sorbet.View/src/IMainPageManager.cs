using Xamarin.Forms;

namespace Quavilix.Sorbet.View
{
    /// <summary>
    /// Replaces the application's main page (App implements it and registers itself).
    /// NavigationManager uses it to start a new navigation stack, e.g. after logon or logoff.
    /// </summary>
    public interface IMainPageManager
    {
        void ShowMainPage(Page mainPage);
    }
}
