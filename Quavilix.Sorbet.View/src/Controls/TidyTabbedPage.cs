/*
 * Tabbed pages built on this base attach property-change handling when they appear and handle tab
 * switches through derived handlers. TidyUp undoes all of it: it removes both event subscriptions
 * and calls DetachPropertyChanged. It then strips Content and BindingContext from every child
 * ContentPage and empties the toolbar items, the children and its own BindingContext.
 */
using System;
using System.ComponentModel;
using Quavilix.Sorbet.View.Interfaces;
using Xamarin.Forms;

namespace Quavilix.Sorbet.View.Controls
{
    public abstract class TidyTabbedPage : TabbedPage, ITidyUp
    {
        /// <summary>
        /// Event handler. All derived classes must subscripe to this event
        /// </summary>
        protected abstract void OnCurrentPageChanged(object sender, EventArgs eventArgs);
        protected abstract void OnPropertyChanged(object sender, PropertyChangedEventArgs args);
        protected abstract void AttachPropertyChanged();
        protected abstract void DetachPropertyChanged();

        protected TidyTabbedPage()
        {
            // Removing each handler before adding it leaves exactly one subscription of each.
            Appearing -= OnAppearing;
            Appearing += OnAppearing;
            CurrentPageChanged -= OnCurrentPageChanged;
            CurrentPageChanged += OnCurrentPageChanged;
        }

        protected virtual void OnAppearing(object sender, System.EventArgs eventArgs)
        {
            AttachPropertyChanged();
        }

        public virtual void TidyUp()
        {
            Appearing -= OnAppearing;
            CurrentPageChanged -= OnCurrentPageChanged;
            DetachPropertyChanged();
            // Children are cleared only after this loop, because clearing them first would leave
            // no pages to strip.
            foreach (var child in Children)
            {
                if (child is ContentPage page)
                {
                    page.Content = null;
                    page.BindingContext = null;
                }
            }

            ToolbarItems.Clear();
            Children.Clear();
            BindingContext = null;
        }
    }
}
