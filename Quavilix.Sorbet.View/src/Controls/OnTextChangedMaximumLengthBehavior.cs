/*
 * Caps an Entry's text at MaximumLength characters. Once the text is within the limit, it moves
 * focus to a named sibling entry. NextEntryName is a bindable property, so the behavior copies the
 * entry's BindingContext onto itself whenever that context changes, which lets bindings on the
 * behavior resolve.
 */
using System;
using Xamarin.Forms;

namespace Quavilix.Sorbet.View.Controls
{
    public class OnTextChangedMaximumLengthBehavior : Behavior<Entry>
    {
        Entry _entry;

        public int MaximumLength { get; set; }

        /// <summary>
        /// Bindable Property - NextEntryName
        /// </summary>
        public static readonly BindableProperty NextEntryNameProperty =
            BindableProperty.Create("NextEntryName", typeof(string), typeof(OnTextChangedMaximumLengthBehavior),
                string.Empty, BindingMode.OneWay, null, null);

        public string NextEntryName
        {
            get => (string)GetValue(NextEntryNameProperty);
            set => SetValue(NextEntryNameProperty, value);
        }

        protected override void OnAttachedTo(Entry bindable)
        {
            _entry = bindable;
            bindable.TextChanged += OnTextChanged;
            bindable.BindingContextChanged += OnBindingContextChanged;
            base.OnAttachedTo(bindable);
        }

        protected override void OnDetachingFrom(Entry bindable)
        {
            base.OnDetachingFrom(bindable);
            bindable.TextChanged -= OnTextChanged;
            bindable.BindingContextChanged -= OnBindingContextChanged;
        }

        private void OnTextChanged(object sender, EventArgs eventArgs)
        {
            var entry = sender as Entry;

            if (entry != null && !string.IsNullOrEmpty(entry.Text))
            {
                if (entry.Text.Length > MaximumLength)
                {
                    // Setting Text raises TextChanged again, and that second pass sees a length
                    // within the limit, so it takes the focus branch. Example: with MaximumLength
                    // 1, text "12" becomes "1", then focus moves on.
                    entry.Text = entry.Text.Remove(MaximumLength, entry.Text.Length - MaximumLength);
                }
                else
                {
                    // Any non-empty text within the limit advances focus, so with MaximumLength 1
                    // each box takes exactly one character.
                    if (entry.Text.Length > 0 && !string.IsNullOrEmpty(NextEntryName))
                    {
                        var nextEntry = entry.Parent.FindByName<Entry>(NextEntryName);

                        if (nextEntry != null)
                        {
                            nextEntry.Focus();
                        }
                    }
                }
            }
        }

        private void OnBindingContextChanged(object sender, EventArgs eventArgs)
        {
            // Behaviors do not inherit the attached element's BindingContext, so it is copied
            // here. Without this, the NextEntryName binding has no source.
            BindingContext = ((BindableObject)sender).BindingContext;
        }

        public void RaiseOnTextChanged()
        {
            OnTextChanged(_entry, new EventArgs());
        }
    }
}
