/*
 * Moves focus to a following ClearableEntry when the attached ClearableEntry raises Completed. A
 * set NextEntryName is looked up in the parent's name scope. Otherwise NextEntryTag selects
 * entries by Tag within a fixed two-level layout.
 */
using System;
using Xamarin.Forms;

namespace Quavilix.Sorbet.View.Controls
{
    public class OnEnterBehavior : Behavior<ClearableEntry>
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
            var clearableEntry = sender as ClearableEntry;

            if (clearableEntry != null)
            {
                if (!string.IsNullOrEmpty(NextEntryName))
                {
                    var nextEntry = clearableEntry.Parent.FindByName<ClearableEntry>(NextEntryName);
                    if (nextEntry != null)
                    {
                        nextEntry.SetTextBoxEntryFocus();
                    }
                }
                else if (!string.IsNullOrEmpty(NextEntryTag))
                {
                    // The tag search assumes one shape: the entry sits in a container whose own
                    // parent holds a row of such containers. Only ClearableEntry controls that are
                    // direct children of those sibling containers are checked. Deeper entries, or
                    // a grandparent that is not an IViewContainer, are never found.
                    var stackLayout = clearableEntry.Parent.Parent as IViewContainer<Xamarin.Forms.View>;
                    if (stackLayout != null)
                    {
                        foreach (var child in stackLayout.Children)
                        {
                            // Children that are not containers, such as plain views placed
                            // directly in the layout, are skipped.
                            if (child is IViewContainer<Xamarin.Forms.View> grid)
                            {
                                foreach (var grandChild in grid.Children)
                                {
                                    if (grandChild is ClearableEntry nextEntry)
                                    {
                                        if (nextEntry.Tag == NextEntryTag)
                                        {
                                            nextEntry.SetTextBoxEntryFocus();
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Lets code outside the event run the same navigation, using the entry from the last
        /// OnAttachedTo as the sender.
        /// </summary>
        public void RaiseBindableOnCompleted()
        {
            BindableOnCompleted(_clearableEntry, new EventArgs());
        }
    }}
