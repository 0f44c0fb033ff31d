/*
 * Pages built on this base tie property-change handling to the page's appearance and release it on
 * teardown. The constructor subscribes to Appearing, and each appearance calls the derived
 * AttachPropertyChanged. TidyUp unsubscribes, calls DetachPropertyChanged, and clears Content and
 * BindingContext so the page stops holding its view tree and data.
 */
using System.ComponentModel;
using Quavilix.Sorbet.View.Interfaces;
using Xamarin.Forms;

namespace Quavilix.Sorbet.View.Controls
{
    public abstract class TidyContentPage : ContentPage, ITidyUp
    {
        /// <summary>
        /// Event handler. All derived classes must subscripe to this event
        /// </summary>
        protected abstract void OnPropertyChanged(object sender, PropertyChangedEventArgs args);
        protected abstract void AttachPropertyChanged();
        protected abstract void DetachPropertyChanged();

        protected TidyContentPage()
        {
            Appearing += OnAppearing;
        }

        protected virtual void OnAppearing(object sender, System.EventArgs eventArgs)
        {
            AttachPropertyChanged();
        }

        public virtual void TidyUp()
        {
            Appearing -= OnAppearing;
            DetachPropertyChanged();
            Content = null;
            BindingContext = null;
        }
    }
}
