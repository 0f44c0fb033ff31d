/*
 * Moves focus back to another entry when backspace is pressed on a PinEntry that is already empty.
 * While attached, the behavior handles the entry's BackspacePressed event. RaiseOnTextChanged runs
 * the same handler for the entry it was last attached to.
 */
using System;
using Xamarin.Forms;

namespace Quavilix.Sorbet.View.Controls
{
    public class OnBackspacePressedBehavior : Behavior<PinEntry>
    {
        PinEntry _entry;

        public string PreviousEntryName { get; set; }

        protected override void OnAttachedTo(PinEntry bindable)
        {
            _entry = bindable;
            bindable.BackspacePressed += OnBackspacePressed;
            base.OnAttachedTo(bindable);
        }

        protected override void OnDetachingFrom(PinEntry bindable)
        {
            base.OnDetachingFrom(bindable);
            bindable.BackspacePressed -= OnBackspacePressed;
        }

        private void OnBackspacePressed(object sender, EventArgs eventArgs)
        {
            var entry = sender as PinEntry;

            // Only an empty box hands focus back, and only when PreviousEntryName is set. A box
            // that still holds text gets no focus change here.
            if (entry != null && (string.IsNullOrEmpty(entry.Text) && !string.IsNullOrEmpty(PreviousEntryName)))
            {
                var nextEntry = entry.Parent.FindByName<Entry>(PreviousEntryName);

                if (nextEntry != null)
                {
                    nextEntry.Focus();
                }
            }
        }

        public void RaiseOnTextChanged()
        {
            OnBackspacePressed(_entry, new EventArgs());
        }
    }
}
