/*
 * Submits a SorbetClearableEntry automatically when its text comes from a scan. A text change
 * while ScanSource is Scanned calls SendCompleted and then clears the source. Changes under any
 * other ScanSource do nothing here. BindingContext is mirrored from the entry so that bindings on
 * the behavior resolve.
 */
using System;
using Xamarin.Forms;
using Quavilix.Sorbet.Model;

namespace Quavilix.Sorbet.View.Controls
{
    public class OnTextChangedSendCompletedBehavior : Behavior<SorbetClearableEntry>
    {
        SorbetClearableEntry _entry;

        protected override void OnAttachedTo(SorbetClearableEntry bindable)
        {
            _entry = bindable;
            bindable.TextChanged += OnTextChanged;
            bindable.BindingContextChanged += OnBindingContextChanged;
            base.OnAttachedTo(bindable);
        }

        protected override void OnDetachingFrom(SorbetClearableEntry bindable)
        {
            base.OnDetachingFrom(bindable);
            bindable.TextChanged -= OnTextChanged;
            bindable.BindingContextChanged -= OnBindingContextChanged;
        }

        private void OnTextChanged(object sender, EventArgs eventArgs)
        {
            var entry = sender as SorbetClearableEntry;

            // This tests the entry's EntryText, not the event arguments. An empty value after a
            // scan does not submit, and the source stays Scanned until text arrives.
            if (entry != null && 
                !string.IsNullOrEmpty(entry.EntryText) &&
                entry.EntryText.Length > 0 &&
                entry.ScanSource == ScanSource.Scanned)
            {
                entry.SendCompleted();
                // Resetting the source means each scan submits once. Later text changes do not
                // send again until ScanSource is Scanned once more.
                entry.ScanSource = ScanSource.NotSet;
            }
        }

        private void OnBindingContextChanged(object sender, EventArgs eventArgs)
        {
            // Behaviors do not inherit the attached element's BindingContext, so it is copied from
            // the entry whenever that context changes.
            BindingContext = ((BindableObject)sender).BindingContext;
        }

        public void RaiseOnTextChanged()
        {
            OnTextChanged(_entry, new EventArgs());
        }
    }
}
