using System;
using Quavilix.Sorbet.Service;
using Xamarin.Forms;

namespace Quavilix.Sorbet.View.Controls
{
    /// <summary>
    /// A header whose back button raises BackButtonTapped; the page that holds it goes back then.
    /// </summary>
    public class NavigationHeader : ContentView
    {
        public NavigationHeader()
        {
            var backButton = new Button
            {
                Text = TermValue.BackCommandText,
                HorizontalOptions = LayoutOptions.Start
            };
            backButton.Clicked += (sender, args) => BackButtonTapped?.Invoke(this, EventArgs.Empty);
            Content = backButton;
        }

        public event EventHandler BackButtonTapped;
    }
}
