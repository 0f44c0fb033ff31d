/*
 * When a SorbetClearableEntry raises Completed, this moves focus to the next field. The target is
 * found either by NextEntryName in the parent's name scope, or by matching NextEntryTag on a
 * TextBoxVisualElementView. The name always takes precedence, and the tag is used only when no
 * name is set. The tag search starts at the entry itself and climbs the visual tree, checking the
 * direct children of each ancestor.
 */
using System;
using Xamarin.Forms;

namespace Quavilix.Sorbet.View.Controls
{
    public class OnCompletedBehavior : Behavior<SorbetClearableEntry>
    {
        SorbetClearableEntry _clearableEntry;

        public string NextEntryName { get; set; }

        public string NextEntryTag { get; set; }

        protected override void OnAttachedTo(SorbetClearableEntry bindable)
        {
            _clearableEntry = bindable;
            bindable.Completed += BindableOnCompleted;
            base.OnAttachedTo(bindable);
        }

        protected override void OnDetachingFrom(SorbetClearableEntry bindable)
        {
            base.OnDetachingFrom(bindable);
            bindable.Completed -= BindableOnCompleted;
        }

        private void BindableOnCompleted(object sender, EventArgs eventArgs)
        {
            var clearableEntry = sender as SorbetClearableEntry;

            if (clearableEntry != null)
            {
                if (!string.IsNullOrEmpty(NextEntryName))
                {
                    // The null-conditional leaves focus unchanged when no element is registered
                    // under that name.
                    clearableEntry.Parent.FindByName<SorbetClearableEntry>(NextEntryName)?.SetTextBoxEntryFocus();
                }
                else if (!string.IsNullOrEmpty(NextEntryTag))
                {
                    SetTextBoxEntryFocus(clearableEntry, NextEntryTag);
                }
            }
        }

        /// <summary>
        /// Recursive tag search. If element is a view container, its direct children are checked,
        /// and the first TextBoxVisualElementView with a matching tag is focused, returning true.
        /// Otherwise the search repeats on element.Parent, and returns false once the parent is
        /// null. Example: an entry in a Grid in a StackLayout is not a container itself, so the
        /// Grid's children are searched next, then the StackLayout's.
        /// </summary>
        bool SetTextBoxEntryFocus(Element element, string nextEntryTag)
        {
            try
            {
                if (element != null)
                {
                    var container = element as IViewContainer<Xamarin.Forms.View>;
                    if (container != null)
                    {
                        foreach (var child in container.Children)
                        {
                            if (child is TextBoxVisualElementView textBoxEntry
                            && textBoxEntry.ClearableEntryTag == nextEntryTag)
                            {
                                textBoxEntry.SetTextBoxEntryFocus();

                                return true;
                            }
                        }
                    }

                    return SetTextBoxEntryFocus(element.Parent, nextEntryTag);
                }
            }
            catch (Exception ex)
            {
                // An exception anywhere in the climb is passed to Tag, and the search reports
                // false.
                ex.Tag();
            }
            
            return false;
        }

        public void RaiseBindableOnCompleted()
        {
            BindableOnCompleted(_clearableEntry, new EventArgs());
        }
    }
}
