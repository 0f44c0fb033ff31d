/*
 * Entry whose bindable HasFocus property drops focus on every change and, when the new value is
 * true, asks the bound view model's delayed-action service to focus it again a millisecond later.
 * It also raises a backspace event on request.
 */
using System;

using Xamarin.Forms;
using Quavilix.Sorbet.ViewModel;
using Quavilix.Sorbet.Service.Interfaces;

namespace Quavilix.Sorbet.View.Controls
{
    public class PinEntry : Entry
    {
        public static readonly BindableProperty HasFocusProperty =
            BindableProperty.Create("HasFocus", typeof(bool), typeof(PinEntry), default(bool), BindingMode.TwoWay, propertyChanged: HasFocusPropertyChanged);

        private static void HasFocusPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var focused = bool.Parse(newValue.ToString());
            var pinEntry = bindable as PinEntry;
            if (pinEntry != null)
            {
                // Runs for both true and false, so false just removes focus.
                pinEntry.Unfocus();
                // If the binding context is not an ExtendedViewModelBase, setting true leaves the
                // entry unfocused.
                if (focused && pinEntry.BindingContext != null && pinEntry.BindingContext is ExtendedViewModelBase)
                {
                    var vm = pinEntry.BindingContext as ExtendedViewModelBase;
                    vm.DelayedActionService.ProcessDelayedAction(TimeSpan.FromMilliseconds(1), () => pinEntry.Focus());
                      
                }
            }
        }

        public bool HasFocus
        {
            set { SetValue(HasFocusProperty, value); }
            get { return (bool)GetValue(HasFocusProperty); }
        }

        public event EventHandler BackspacePressed;
        /// <summary>
        /// With no subscribers, the null-conditional call does nothing.
        /// </summary>
        public void RaiseBackspacePressed()
        {
            BackspacePressed?.Invoke(this,new EventArgs());
        }

    }
}
