// Stand-in for Acr.UserDialogs' loading popup: ShowLoading puts a modal Xamarin.Forms page with a
// busy indicator and the given text over the app's main page, HideLoading takes it away.
using System;
using System.Linq;
using Xamarin.Forms;

namespace Acr.UserDialogs
{
    public interface IUserDialogs
    {
        void ShowLoading(string title = null);

        void HideLoading();
    }

    public static class UserDialogs
    {
        /// <summary>
        /// Null until Init is called.
        /// </summary>
        public static IUserDialogs Instance { get; private set; }

        /// <summary>
        /// Android's start-up call. The popup is a Xamarin.Forms page, so the stand-in has no use
        /// for the activity that topActivityFactory gives.
        /// </summary>
        public static IUserDialogs Init(Func<object> topActivityFactory)
        {
            Instance = new FormsUserDialogs();
            return Instance;
        }
    }

    internal class FormsUserDialogs : IUserDialogs
    {
        private readonly Label _title = new Label { HorizontalTextAlignment = TextAlignment.Center };
        private readonly ContentPage _loadingPage;

        public FormsUserDialogs()
        {
            _loadingPage = new LoadingPage
            {
                BackgroundColor = Color.FromRgba(0, 0, 0, 0.5),
                Content = new StackLayout
                {
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    Children = { new ActivityIndicator { IsRunning = true }, _title }
                }
            };
        }

        /// <summary>
        /// While the popup shows, a second call only changes its text. With no main page there is
        /// nothing to show it over, and nothing is shown.
        /// </summary>
        public void ShowLoading(string title = null)
        {
            _title.Text = title;
            _title.IsVisible = !string.IsNullOrEmpty(title);

            var navigation = Application.Current?.MainPage?.Navigation;
            if (navigation != null && !navigation.ModalStack.Contains(_loadingPage))
            {
                navigation.PushModalAsync(_loadingPage, false);
            }
        }

        public void HideLoading()
        {
            // Quavilix.Sorbet.View pushes no modal page of its own, so the popup is the top one while it shows.
            var navigation = Application.Current?.MainPage?.Navigation;
            if (navigation != null && navigation.ModalStack.LastOrDefault() == _loadingPage)
            {
                navigation.PopModalAsync(false);
            }
        }

        /// <summary>
        /// A dialog over the app's pages, not a page of the app's: Android tells the page beneath
        /// nothing when it shows.
        /// </summary>
        private sealed class LoadingPage : ContentPage
        {
        }
    }
}
