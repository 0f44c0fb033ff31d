/*
 * Provides a framed text box that filters what is typed, reports completion, focus and clearing
 * through bindable commands, and lets outer code move the focus. An icon, an Editor and a clear
 * image sit side by side, and each binds to this control's own properties. Editor events come back
 * through OnEditorTextChanged, OnEditorCompleted and OnFocusChanged. The _refusing flag is the
 * state shared between a refused edit and the TextChanged event that the refusal itself raises.
 * HasFocus runs both ways: the Editor's focus events set it, and setting it calls Focus or Unfocus
 * on the Editor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;

namespace Quavilix.Sorbet.View.Controls
{
    /// <summary>
    /// The multi-line counterpart of SorbetClearableEntry: an icon, an Editor and a clear image.
    /// Outer bindings go to the Editor* properties (TwoWay), the inner controls bind to this one.
    /// Completing a non-empty text runs CompletedCommand with it (and clears it when
    /// ClearAfterCompleted); the icon runs EditorIconCommand; the clear image empties the text and
    /// runs ClearedCommand. While AllowInputFilters is true, a typed text that fails one of the
    /// ValidationFuncs is refused and the previous text stays.
    /// </summary>
    public class ClearableEditor : Frame
    {
        /// <summary>
        /// The inner Editor's Text is bound to this property, so text typed into the Editor, and
        /// text this class sets on the Editor, reaches outer bindings through it.
        /// </summary>
        public static readonly BindableProperty EditorTextProperty =
            BindableProperty.Create(nameof(EditorText), typeof(string), typeof(ClearableEditor), string.Empty, BindingMode.TwoWay);

        public static readonly BindableProperty EditorIconProperty =
            BindableProperty.Create(nameof(EditorIcon), typeof(ImageSource), typeof(ClearableEditor), null);

        public static readonly BindableProperty EditorIconOpacityProperty =
            BindableProperty.Create(nameof(EditorIconOpacity), typeof(double), typeof(ClearableEditor), 1.0);

        /// <summary>
        /// Passing the command into _iconTap lets a tap on the icon run it with no handler in this
        /// class. The recognizer is a field initializer, so it exists before any property callback
        /// can reach it.
        /// </summary>
        public static readonly BindableProperty EditorIconCommandProperty =
            BindableProperty.Create(nameof(EditorIconCommand), typeof(ICommand), typeof(ClearableEditor), null,
                propertyChanged: (bindable, oldValue, newValue) => ((ClearableEditor)bindable)._iconTap.Command = (ICommand)newValue);

        public static readonly BindableProperty EditorIconCommandParameterProperty =
            BindableProperty.Create(nameof(EditorIconCommandParameter), typeof(object), typeof(ClearableEditor), null,
                propertyChanged: (bindable, oldValue, newValue) => ((ClearableEditor)bindable)._iconTap.CommandParameter = newValue);

        public static readonly BindableProperty EditorKeyboardProperty =
            BindableProperty.Create(nameof(EditorKeyboard), typeof(Keyboard), typeof(ClearableEditor), Keyboard.Default);

        public static readonly BindableProperty EditorIsEnabledProperty =
            BindableProperty.Create(nameof(EditorIsEnabled), typeof(bool), typeof(ClearableEditor), true);

        public static readonly BindableProperty CompletedCommandProperty =
            BindableProperty.Create(nameof(CompletedCommand), typeof(ICommand), typeof(ClearableEditor), null);

        public static readonly BindableProperty FocusedCommandProperty =
            BindableProperty.Create(nameof(FocusedCommand), typeof(ICommand), typeof(ClearableEditor), null);

        public static readonly BindableProperty UnfocusedCommandProperty =
            BindableProperty.Create(nameof(UnfocusedCommand), typeof(ICommand), typeof(ClearableEditor), null);

        public static readonly BindableProperty ClearedCommandProperty =
            BindableProperty.Create(nameof(ClearedCommand), typeof(ICommand), typeof(ClearableEditor), null);

        /// <summary>
        /// Each function is given the whole new text, not the single character typed. A null list
        /// turns filtering off, and an empty list accepts every text.
        /// </summary>
        public static readonly BindableProperty ValidationFuncsProperty =
            BindableProperty.Create(nameof(ValidationFuncs), typeof(IEnumerable<Func<string, bool>>), typeof(ClearableEditor), null);

        /// <summary>
        /// The callback OnHasFocusChanged runs only when the value actually changes. Setting it
        /// from a binding moves the keyboard focus into or out of the Editor.
        /// </summary>
        public static readonly BindableProperty HasFocusProperty =
            BindableProperty.Create(nameof(HasFocus), typeof(bool), typeof(ClearableEditor), false, BindingMode.TwoWay, propertyChanged: OnHasFocusChanged);

        private readonly Editor _editor;
        private readonly Image _iconImage;
        private readonly Image _clearImage;
        private readonly TapGestureRecognizer _iconTap = new TapGestureRecognizer();
        /// <summary>
        /// Set only while a refused text is being put back, so that the TextChanged event raised by
        /// that restore is not validated again.
        /// </summary>
        private bool _refusing;

        public ClearableEditor()
        {
            // Removes the Frame's own padding and shadow, so the row of icon, Editor and clear
            // image fills the frame.
            Padding = 0;
            HasShadow = false;

            _editor = new Editor { HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand };
            // The inner controls bind to this control itself, not to the page's BindingContext, so
            // outer bindings reach them only through the Editor* properties.
            _editor.BindingContext = this;
            _editor.SetBinding(Editor.TextProperty, nameof(EditorText));
            _editor.SetBinding(Editor.KeyboardProperty, nameof(EditorKeyboard));
            _editor.SetBinding(Editor.IsEnabledProperty, nameof(EditorIsEnabled));
            _editor.TextChanged += OnEditorTextChanged;
            _editor.Completed += OnEditorCompleted;
            _editor.Focused += (sender, args) => OnFocusChanged(true);
            _editor.Unfocused += (sender, args) => OnFocusChanged(false);

            _iconImage = new Image { VerticalOptions = LayoutOptions.Center };
            _iconImage.BindingContext = this;
            _iconImage.SetBinding(Image.SourceProperty, nameof(EditorIcon));
            _iconImage.SetBinding(Image.OpacityProperty, nameof(EditorIconOpacity));
            _iconImage.GestureRecognizers.Add(_iconTap);

            // The clear image has no binding, so it stays visible and tappable even while the
            // Editor is disabled; Clear checks EditorIsEnabled itself.
            _clearImage = new Image { Source = Images.ClearIcon, VerticalOptions = LayoutOptions.Center };
            var clearTap = new TapGestureRecognizer();
            clearTap.Tapped += (sender, args) => Clear();
            _clearImage.GestureRecognizers.Add(clearTap);

            // Children are laid out from left to right in this order: the icon, then the Editor,
            // then the clear image.
            Content = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children = { _iconImage, _editor, _clearImage }
            };
        }

        public string EditorText
        {
            get => (string)GetValue(EditorTextProperty);
            set => SetValue(EditorTextProperty, value);
        }

        public ImageSource EditorIcon
        {
            get => (ImageSource)GetValue(EditorIconProperty);
            set => SetValue(EditorIconProperty, value);
        }

        public double EditorIconOpacity
        {
            get => (double)GetValue(EditorIconOpacityProperty);
            set => SetValue(EditorIconOpacityProperty, value);
        }

        public ICommand EditorIconCommand
        {
            get => (ICommand)GetValue(EditorIconCommandProperty);
            set => SetValue(EditorIconCommandProperty, value);
        }

        public object EditorIconCommandParameter
        {
            get => GetValue(EditorIconCommandParameterProperty);
            set => SetValue(EditorIconCommandParameterProperty, value);
        }

        public Keyboard EditorKeyboard
        {
            get => (Keyboard)GetValue(EditorKeyboardProperty);
            set => SetValue(EditorKeyboardProperty, value);
        }

        public bool EditorIsEnabled
        {
            get => (bool)GetValue(EditorIsEnabledProperty);
            set => SetValue(EditorIsEnabledProperty, value);
        }

        public ICommand CompletedCommand
        {
            get => (ICommand)GetValue(CompletedCommandProperty);
            set => SetValue(CompletedCommandProperty, value);
        }

        public ICommand FocusedCommand
        {
            get => (ICommand)GetValue(FocusedCommandProperty);
            set => SetValue(FocusedCommandProperty, value);
        }

        public ICommand UnfocusedCommand
        {
            get => (ICommand)GetValue(UnfocusedCommandProperty);
            set => SetValue(UnfocusedCommandProperty, value);
        }

        public ICommand ClearedCommand
        {
            get => (ICommand)GetValue(ClearedCommandProperty);
            set => SetValue(ClearedCommandProperty, value);
        }

        public IEnumerable<Func<string, bool>> ValidationFuncs
        {
            get => (IEnumerable<Func<string, bool>>)GetValue(ValidationFuncsProperty);
            set => SetValue(ValidationFuncsProperty, value);
        }

        public bool HasFocus
        {
            get => (bool)GetValue(HasFocusProperty);
            set => SetValue(HasFocusProperty, value);
        }

        /// <summary>
        /// A plain property, not bindable, so it can only be set in code or as a XAML attribute
        /// value.
        /// </summary>
        public bool ClearAfterCompleted { get; set; }

        public bool AllowInputFilters { get; set; } = true;

        private void OnEditorTextChanged(object sender, TextChangedEventArgs args)
        {
            // An empty new text is never filtered, so deleting everything or tapping Clear is
            // always allowed, even when a rule would reject an empty string.
            if (_refusing || !AllowInputFilters || ValidationFuncs == null || string.IsNullOrEmpty(args.NewTextValue))
            {
                return;
            }

            // Example: with a rule that accepts at most 5 characters, typing "f" after "abcde"
            // fails the check, and the Editor goes back to "abcde".
            if (!ValidationFuncs.All(isValid => isValid(args.NewTextValue)))
            {
                _refusing = true;
                // Putting the old text back raises TextChanged again. The _refusing flag makes
                // that nested call return at once.
                _editor.Text = args.OldTextValue;
                _refusing = false;
            }
        }

        private void OnEditorCompleted(object sender, EventArgs args)
        {
            // Reads the Editor's own text rather than EditorText. A null or empty text means the
            // command never runs.
            var text = _editor.Text;
            if (string.IsNullOrEmpty(text))
            {
                return;
            }

            if (CompletedCommand != null && CompletedCommand.CanExecute(text))
            {
                CompletedCommand.Execute(text);
                // The text is cleared only when the command actually ran. If CanExecute refused
                // it, the text stays for another try.
                if (ClearAfterCompleted)
                {
                    _editor.Text = string.Empty;
                }
            }
        }

        /// <summary>
        /// With a focus command bound, the command hears of the change (with the icon's
        /// parameter); otherwise HasFocus follows it.
        /// </summary>
        private void OnFocusChanged(bool focused)
        {
            // A disabled editor reports no focus changes, so neither HasFocus nor the commands
            // change.
            if (!EditorIsEnabled)
            {
                return;
            }

            var command = focused ? FocusedCommand : UnfocusedCommand;
            if (command != null)
            {
                // The focus commands get the icon's command parameter, not the text, so the two
                // share a single context value.
                if (command.CanExecute(EditorIconCommandParameter))
                {
                    command.Execute(EditorIconCommandParameter);
                }
            }
            else
            {
                // Writing HasFocus here also fires OnHasFocusChanged, which calls Focus or Unfocus
                // on an Editor that is already in that state.
                HasFocus = focused;
            }
        }

        private void Clear()
        {
            // Taps on the clear image do nothing while the Editor is disabled.
            if (!EditorIsEnabled)
            {
                return;
            }

            // This sets the Editor directly and goes through TextChanged. Because the text is
            // empty it skips validation, and the binding then empties EditorText.
            _editor.Text = string.Empty;
            // ClearedCommand runs even when the text was already empty, and it always gets a null
            // parameter.
            if (ClearedCommand != null && ClearedCommand.CanExecute(null))
            {
                ClearedCommand.Execute(null);
            }
        }

        private static void OnHasFocusChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // The value comes from the property system, so it is always a bool and the cast is
            // safe to make.
            var clearableEditor = (ClearableEditor)bindable;
            if ((bool)newValue)
            {
                clearableEditor._editor.Focus();
            }
            else
            {
                clearableEditor._editor.Unfocus();
            }
        }
    }
}
