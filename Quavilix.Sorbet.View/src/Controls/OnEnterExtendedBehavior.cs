/*
 * Like the plain enter behavior, this moves focus to the next field when a ClearableEntry raises
 * Completed, but the target may also be a PasswordClearableEntry. The name lookup returns a
 * general View and then picks the focus call by type. The tag search walks the child containers of
 * the entry's grandparent and checks both entry kinds. The whole handler is wrapped so that any
 * exception is passed to Tag instead of leaving the Completed event.
 */
using System;
using Xamarin.Forms;

namespace Quavilix.Sorbet.View.Controls
{
    public class OnEnterExtendedBehavior : Behavior<ClearableEntry>
    {
        ClearableEntry _clearableEntry;

        public string NextEntryName { get; set; }

        public string NextEntryTag { get; set; }

        protected override void OnAttachedTo(ClearableEntry bindable)
        {
            _clearableEntry = bindable;
            bindable.Completed += BindableOnCompleted;
            base.OnAttachedTo(bindable);
        }

        protected override void OnDetachingFrom(ClearableEntry bindable)
        {
            base.OnDetachingFrom(bindable);
            bindable.Completed -= BindableOnCompleted;
        }

        private void BindableOnCompleted(object sender, EventArgs eventArgs)
        {
            try
            {
                if (sender is ClearableEntry clearableEntry)
                {
                    if (!string.IsNullOrEmpty(NextEntryName))
                    {
                        // The lookup is typed as View so that either entry kind can be the target.
                        // A named view of any other type gets no focus call.
                        var nextEntry = clearableEntry.Parent.FindByName<Xamarin.Forms.View>(NextEntryName);
                        if (nextEntry != null)
                        {
                            if (nextEntry is ClearableEntry clearEntry)
                            {
                                clearEntry.SetTextBoxEntryFocus();
                            }
                            else if (nextEntry is PasswordClearableEntry passwordClearEntry)
                            {
                                passwordClearEntry.SetTextBoxEntryFocus();
                            }
                        }
                    }
                    else if (!string.IsNullOrEmpty(NextEntryTag))
                    {
                        // This is the same fixed two-level search as the plain behavior. It looks
                        // at the grandparent layout, then at the direct children of each child
                        // container, and matches them by Tag.
                        var stackLayout = clearableEntry.Parent.Parent as IViewContainer<Xamarin.Forms.View>;
                        if (stackLayout != null)
                        {
                            foreach (var child in stackLayout.Children)
                            {
                                if (child is IViewContainer<Xamarin.Forms.View> grid)
                                {
                                    foreach (var grandChild in grid.Children)
                                    {
                                        if (grandChild is ClearableEntry nextClearableEntry)
                                        {
                                            if (nextClearableEntry.Tag == NextEntryTag)
                                            {
                                                nextClearableEntry.SetTextBoxEntryFocus();
                                            }
                                        }
                                        else if (grandChild is PasswordClearableEntry nextPasswordClearableEntry)
                                        {
                                            if (nextPasswordClearableEntry.Tag == NextEntryTag)
                                            {
                                                nextPasswordClearableEntry.SetTextBoxEntryFocus();
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ex.Tag();
            }
        }

        public void RaiseBindableOnCompleted()
        {
            // Runs the handler against the entry from the last OnAttachedTo.
            BindableOnCompleted(_clearableEntry, new EventArgs());
        }
    }
}
