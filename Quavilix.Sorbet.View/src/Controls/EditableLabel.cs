/*
 * Shows a text as a label that switches to an entry for inline editing, then writes the edited
 * value back. Both inner controls sit in one StackLayout, and EditInProgress decides which of the
 * two is visible. A tap sets EditInProgress. Its callback copies Text into the entry, swaps the
 * visibility and focuses the entry. Completed or Unfocused then calls EndEdit, which writes the
 * text back and clears the flag. Every display property shares one callback, which copies the
 * current values to both controls.
 */
using System;
using Xamarin.Forms;

namespace Quavilix.Sorbet.View.Controls
{
    /// <summary>
    /// A label of the form designer that turns into an entry when tapped (while AllowTap is true).
    /// Completing or leaving the entry writes its text back to Text; an empty text is taken only
    /// when AllowBlank is true. EditInProgress is true while the entry is shown. AllowSwap,
    /// AllowClone and AllowRemove carry the designer's settings for the field; this control only
    /// holds them.
    /// </summary>
    public class EditableLabel : ContentView
    {
        /// <summary>
        /// TwoWay, so a value written back by EndEdit reaches the bound source. A change also
        /// refreshes the label through UpdateDisplay.
        /// </summary>
        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(EditableLabel), null, BindingMode.TwoWay, propertyChanged: OnDisplayChanged);

        public static readonly BindableProperty PlaceholderProperty =
            BindableProperty.Create(nameof(Placeholder), typeof(string), typeof(EditableLabel), null, propertyChanged: OnDisplayChanged);

        /// <summary>
        /// The default of int.MaxValue leaves the entry with no practical length limit.
        /// </summary>
        public static readonly BindableProperty MaxLengthProperty =
            BindableProperty.Create(nameof(MaxLength), typeof(int), typeof(EditableLabel), int.MaxValue, propertyChanged: OnDisplayChanged);

        public static readonly BindableProperty FontAttributesProperty =
            BindableProperty.Create(nameof(FontAttributes), typeof(FontAttributes), typeof(EditableLabel), FontAttributes.None, propertyChanged: OnDisplayChanged);

        /// <summary>
        /// The default of -1 means no size is set. UpdateDisplay applies only positive values, so
        /// the inner controls keep their own size until a positive one is given.
        /// </summary>
        public static readonly BindableProperty FontSizeProperty =
            BindableProperty.Create(nameof(FontSize), typeof(double), typeof(EditableLabel), -1d, propertyChanged: OnDisplayChanged);

        public static readonly BindableProperty TextColorProperty =
            BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(EditableLabel), Color.Default, propertyChanged: OnDisplayChanged);

        public static readonly BindableProperty AllowBlankProperty =
            BindableProperty.Create(nameof(AllowBlank), typeof(bool), typeof(EditableLabel), true);

        public static readonly BindableProperty AllowSwapProperty =
            BindableProperty.Create(nameof(AllowSwap), typeof(bool), typeof(EditableLabel), true);

        public static readonly BindableProperty AllowCloneProperty =
            BindableProperty.Create(nameof(AllowClone), typeof(bool), typeof(EditableLabel), true);

        public static readonly BindableProperty AllowRemoveProperty =
            BindableProperty.Create(nameof(AllowRemove), typeof(bool), typeof(EditableLabel), true);

        public static readonly BindableProperty AllowTapProperty =
            BindableProperty.Create(nameof(AllowTap), typeof(bool), typeof(EditableLabel), true);

        /// <summary>
        /// TwoWay and public, so outer code can open or close the editor as well. Setting it to
        /// false from outside hides the entry without EndEdit, and the entry's text is then
        /// dropped.
        /// </summary>
        public static readonly BindableProperty EditInProgressProperty =
            BindableProperty.Create(nameof(EditInProgress), typeof(bool), typeof(EditableLabel), false, BindingMode.TwoWay, propertyChanged: OnEditInProgressChanged);

        private readonly Label _label;
        private readonly Entry _entry;

        public EditableLabel()
        {
            _label = new Label();
            // The entry starts hidden; only OnEditInProgressChanged changes its visibility.
            _entry = new Entry { IsVisible = false };

            var tap = new TapGestureRecognizer();
            tap.Tapped += (sender, args) =>
            {
                // A tap during an edit is ignored, and AllowTap false makes the label read-only
                // for taps.
                if (AllowTap && !EditInProgress)
                {
                    EditInProgress = true;
                }
            };
            _label.GestureRecognizers.Add(tap);

            _entry.Completed += (sender, args) => EndEdit();
            // Completed and Unfocused can both fire for one edit. The guard in EndEdit makes the
            // second call do nothing.
            _entry.Unfocused += (sender, args) => EndEdit();

            Content = new StackLayout { Children = { _label, _entry } };
            // Property callbacks do not fire for default values, so this first call applies the
            // defaults, such as showing the placeholder for a null Text.
            UpdateDisplay();
        }

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public string Placeholder
        {
            get => (string)GetValue(PlaceholderProperty);
            set => SetValue(PlaceholderProperty, value);
        }

        public int MaxLength
        {
            get => (int)GetValue(MaxLengthProperty);
            set => SetValue(MaxLengthProperty, value);
        }

        public FontAttributes FontAttributes
        {
            get => (FontAttributes)GetValue(FontAttributesProperty);
            set => SetValue(FontAttributesProperty, value);
        }

        [TypeConverter(typeof(FontSizeConverter))]
        public double FontSize
        {
            get => (double)GetValue(FontSizeProperty);
            set => SetValue(FontSizeProperty, value);
        }

        public Color TextColor
        {
            get => (Color)GetValue(TextColorProperty);
            set => SetValue(TextColorProperty, value);
        }

        public bool AllowBlank
        {
            get => (bool)GetValue(AllowBlankProperty);
            set => SetValue(AllowBlankProperty, value);
        }

        public bool AllowSwap
        {
            get => (bool)GetValue(AllowSwapProperty);
            set => SetValue(AllowSwapProperty, value);
        }

        public bool AllowClone
        {
            get => (bool)GetValue(AllowCloneProperty);
            set => SetValue(AllowCloneProperty, value);
        }

        public bool AllowRemove
        {
            get => (bool)GetValue(AllowRemoveProperty);
            set => SetValue(AllowRemoveProperty, value);
        }

        public bool AllowTap
        {
            get => (bool)GetValue(AllowTapProperty);
            set => SetValue(AllowTapProperty, value);
        }

        public bool EditInProgress
        {
            get => (bool)GetValue(EditInProgressProperty);
            set => SetValue(EditInProgressProperty, value);
        }

        private void EndEdit()
        {
            // The edit was already ended, either by the other entry event or from outside, so
            // there is nothing left to write.
            if (!EditInProgress)
            {
                return;
            }

            // With AllowBlank false, an empty entry is discarded and Text keeps its old value, but
            // the edit still ends below.
            if (AllowBlank || !string.IsNullOrEmpty(_entry.Text))
            {
                Text = _entry.Text;
            }

            // Clearing the flag runs OnEditInProgressChanged, which shows the label again with the
            // new text.
            EditInProgress = false;
        }

        /// <summary>
        /// The label shows the text, or the placeholder while the text is empty.
        /// </summary>
        private void UpdateDisplay()
        {
            _label.Text = string.IsNullOrEmpty(Text) ? Placeholder : Text;
            _label.FontAttributes = FontAttributes;
            _label.TextColor = TextColor;
            _entry.Placeholder = Placeholder;
            _entry.MaxLength = MaxLength;
            _entry.FontAttributes = FontAttributes;
            _entry.TextColor = TextColor;
            // A value of zero or below leaves both controls at whatever size they already have.
            if (FontSize > 0)
            {
                _label.FontSize = FontSize;
                _entry.FontSize = FontSize;
            }
        }

        private static void OnDisplayChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((EditableLabel)bindable).UpdateDisplay();
        }

        private static void OnEditInProgressChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var editableLabel = (EditableLabel)bindable;
            var editing = (bool)newValue;
            if (editing)
            {
                // The entry is not bound to Text. It gets a copy each time an edit starts, so an
                // edit that is discarded never touches Text.
                editableLabel._entry.Text = editableLabel.Text;
            }

            editableLabel._label.IsVisible = !editing;
            editableLabel._entry.IsVisible = editing;
            if (editing)
            {
                // Focusing the entry means that leaving it raises Unfocused, and that ends the
                // edit.
                editableLabel._entry.Focus();
            }
        }
    }
}
