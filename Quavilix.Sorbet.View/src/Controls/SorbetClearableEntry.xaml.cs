/*
 * Builds a Frame-based text input that wraps an inner Entry, an icon Image and a clear Image, and
 * re-exposes their settings as bindable properties on the control itself. The constructor binds
 * the inner Entry and icon Image to those properties, so values set from XAML or a view model flow
 * through to the inner views. The Entry's Completed, TextChanged, Focused and Unfocused events are
 * forwarded as the control's own events or turned into bound commands, with extra handling on the
 * UWP and WinPhone platforms. Each image gets one tap recognizer, created by whichever of its
 * command or parameter properties is set first and updated by the other. HasFocus links focus both
 * ways: the Entry's focus events write it, and writing it moves focus, off UWP through a delayed
 * refocus.
 */
using Quavilix.Sorbet.Model;
using Quavilix.Sorbet.Service;
using Quavilix.Sorbet.ViewModel;
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace Quavilix.Sorbet.View.Controls
{
    public partial class SorbetClearableEntry : Frame
    {
        /// <summary>
        /// Raised with this control as sender and an empty EventArgs, not the inner Entry's
        /// arguments, after the inner Entry reports Completed.
        /// </summary>
        public event EventHandler Completed;
        /// <summary>
        /// Forwarded on every inner text change, including the clears done by the clear icon and by
        /// ClearAfterCompleted. The old and new text values are not passed on, so handlers read
        /// EntryText instead.
        /// </summary>
        public event EventHandler TextChanged;

        /// <summary>
        /// Read only inside the handler that CompletedCommandPropertyChanged attaches, so it has
        /// effect only while a CompletedCommand is set and only after that command ran on non-empty
        /// text.
        /// </summary>
        public bool ClearAfterCompleted { get; set; }

        public bool AllowInputFilters { get; set; } = true;
        /// <summary>
        /// When no FocusedCommand or UnfocusedCommand is set, this decides whether the inner
        /// Entry's focus changes are mirrored into HasFocus.
        /// </summary>
        public bool SetHasFocus { get; set; } = true;

        /// <summary>
        /// Binding steps need InitializeComponent to have run first, because TextBoxEntry and
        /// TextBoxImage come from it.
        /// </summary>
        public SorbetClearableEntry()
        {
            InitializeComponent();

            // Pointing the inner views' BindingContext at this control makes every binding below
            // read this control's own bindable properties, not the page's view model. Because
            // Entry.TextProperty binds two-way by default, typing flows back into EntryText.
            TextBoxEntry.BindingContext = this;
            TextBoxEntry.SetBinding(Entry.TextProperty, nameof(EntryText));
            TextBoxEntry.SetBinding(Entry.PlaceholderProperty, nameof(EntryPlaceholder));
            TextBoxEntry.SetBinding(Entry.IsEnabledProperty, nameof(EntryIsEnabled));
            TextBoxEntry.SetBinding(Entry.KeyboardProperty, nameof(EntryKeyboard));
            TextBoxEntry.SetBinding(Entry.FontAttributesProperty, nameof(EntryFontAttributes));
            TextBoxEntry.SetBinding(Entry.MaxLengthProperty, nameof(EntryMaxLength));
            // Ties the inner Entry's visibility to the Frame's own IsVisible.
            TextBoxEntry.SetBinding(Entry.IsVisibleProperty, nameof(IsVisible));
            // Attached before any CompletedCommand handler, so on one Completed this lambda runs
            // first and the command handler runs after it, in subscription order.
            TextBoxEntry.Completed += (sender, args) =>
             {
                 Completed?.Invoke(this, new EventArgs());
                 // On this platform only, the Entry is disabled and re-enabled right after
                 // Completed is raised.
                 if (Device.RuntimePlatform == "WinPhone")
                 {
                     TextBoxEntry.IsEnabled = false;
                     TextBoxEntry.IsEnabled = true;
                 }

                 // On UWP, CompletedCommand runs here with a null parameter and with no empty-text
                 // check, unless CompletedCommandPropertyChanged has attached its handler, as
                 // PasswordClearableEntry does. A command bound on UWP must accept null.
                 if (Device.RuntimePlatform == "UWP" && completedCommandHandler == null)
                 {
                     CompletedCommand?.Execute(null);
                 }
             };

            TextBoxEntry.TextChanged += (sender, args) =>
            {
                TextChanged?.Invoke(this, new EventArgs());
            };

            // The icon's source and opacity come from EntryIcon and EntryIconOpacity on this
            // control.
            TextBoxImage.BindingContext = this;
            TextBoxImage.SetBinding(Image.SourceProperty, nameof(EntryIcon));
            TextBoxImage.SetBinding(Image.OpacityProperty, nameof(EntryIconOpacity));

            TextBoxEntry.Focused += TextBoxEntry_Focused;
            TextBoxEntry.Unfocused += TextBoxEntry_Unfocused;
        }

        /// <summary>
        /// Runs only while EntryIsEnabled is true. A FocusedCommand takes priority and gets
        /// EntryIconCommandParameter; only without one does SetHasFocus push the focus into
        /// HasFocus.
        /// </summary>
        void TextBoxEntry_Focused(object sender, FocusEventArgs e)
        {
            if (EntryIsEnabled)
            {
                if (FocusedCommand != null)
                {
                    // A command that implements this interface has its haptic feedback turned off
                    // before every focus-driven run.
                    if (FocusedCommand is IAllowHapticFeedbackProvider commandWithHPFeedback)
                    {
                        commandWithHPFeedback.AllowHapticFeedback = false;
                    }
                    FocusedCommand.Execute(EntryIconCommandParameter);
                }
                else if (SetHasFocus)
                {
                    // Setting HasFocus runs HasFocusPropertyChanged when the value changes. Off
                    // UWP the Entry already reports IsFocused, so that handler returns at once; on
                    // UWP it calls Focus again on the already focused Entry.
                    this.HasFocus = true;
                }
            }
        }

        /// <summary>
        /// Mirrors TextBoxEntry_Focused: UnfocusedCommand takes priority over SetHasFocus, and
        /// nothing happens while EntryIsEnabled is false.
        /// </summary>
        void TextBoxEntry_Unfocused(object sender, FocusEventArgs e)
        {
            if (EntryIsEnabled)
            {
                if (UnfocusedCommand != null)
                {
                    if (UnfocusedCommand is IAllowHapticFeedbackProvider commandWithHPFeedback)
                    {
                        commandWithHPFeedback.AllowHapticFeedback = false;
                    }
                    UnfocusedCommand.Execute(EntryIconCommandParameter);
                }
                else if (SetHasFocus)
                {
                    // Going through HasFocusPropertyChanged, this calls Unfocus on the Entry that
                    // has just lost focus.
                    this.HasFocus = false;
                }
            }
        }

        /// <summary>
        /// Two-way by default, so a bound view model property both sets the inner text and receives
        /// what the user types.
        /// </summary>
        public static readonly BindableProperty EntryTextProperty =
           BindableProperty.Create(nameof(EntryText), typeof(string), typeof(SorbetClearableEntry), string.Empty, BindingMode.TwoWay);
        public string EntryText
        {
            get { return (string)GetValue(EntryTextProperty); }
            set
            {
                SetValue(EntryTextProperty, value);
            }
        }

        public static readonly BindableProperty EntryPlaceholderProperty =
           BindableProperty.Create(nameof(EntryPlaceholder), typeof(string), typeof(SorbetClearableEntry), string.Empty, BindingMode.TwoWay);
        public string EntryPlaceholder
        {
            get { return (string)GetValue(EntryPlaceholderProperty); }
            set
            {
                SetValue(EntryPlaceholderProperty, value);
            }
        }

        public static readonly BindableProperty EntryIconProperty =
           BindableProperty.Create(nameof(EntryIcon), typeof(ImageSource), typeof(SorbetClearableEntry), null, BindingMode.TwoWay);
        public ImageSource EntryIcon
        {
            get { return (ImageSource)GetValue(EntryIconProperty); }
            set
            {
                SetValue(EntryIconProperty, value);
            }
        }

        /// <summary>
        /// One-way only, so the icon opacity flows from the source into the control and is never
        /// written back.
        /// </summary>
        public static readonly BindableProperty EntryIconOpacityProperty =
           BindableProperty.Create(nameof(EntryIconOpacity), typeof(double), typeof(SorbetClearableEntry), 1.0, BindingMode.OneWay);
        public double EntryIconOpacity
        {
            get { return (double)GetValue(EntryIconOpacityProperty); }
            set
            {
                SetValue(EntryIconOpacityProperty, value);
            }
        }

        /// <summary>
        /// Besides enabling the inner Entry, this gates the focus handlers and the clear icon tap,
        /// so a disabled control ignores them.
        /// </summary>
        public static readonly BindableProperty EntryIsEnabledProperty =
           BindableProperty.Create(nameof(EntryIsEnabled), typeof(bool), typeof(SorbetClearableEntry), true, BindingMode.TwoWay);
        public bool EntryIsEnabled
        {
            get { return (bool)GetValue(EntryIsEnabledProperty); }
            set
            {
                SetValue(EntryIsEnabledProperty, value);
            }
        }

        /// <summary>
        /// Focuses, clears, then unfocuses the inner Entry. Each step raises its own event, so the
        /// Focused and Unfocused handlers run their commands or toggle HasFocus, and TextChanged
        /// fires with EntryText becoming empty.
        /// </summary>
        protected void ClearImage_OnTapped(object sender, EventArgs e)
        {
            if (EntryIsEnabled)
            {
                TextBoxEntry.Focus();
                TextBoxEntry.Text = string.Empty;
                TextBoxEntry.Unfocus();
            }
        }

        /// <summary>
        /// Not a bindable property; it reads and writes the inner Entry's IsPassword directly, so
        /// it can be set in code or XAML but not bound.
        /// </summary>
        public bool EntryIsPassword
        {
            get => TextBoxEntry.IsPassword;
            set => TextBoxEntry.IsPassword = value;
        }

        /// <summary>
        /// Defaults to Keyboard.Default and is copied to the inner Entry through the constructor's
        /// binding.
        /// </summary>
        public static readonly BindableProperty EntryKeyboardProperty =
           BindableProperty.Create(nameof(EntryKeyboard), typeof(Keyboard), typeof(SorbetClearableEntry), Keyboard.Default, BindingMode.TwoWay);
        public Keyboard EntryKeyboard
        {
            get { return (Keyboard)GetValue(EntryKeyboardProperty); }
            set
            {
                SetValue(EntryKeyboardProperty, value);
            }
        }

        public static readonly BindableProperty CompletedCommandProperty = BindableProperty.Create(
                                                   propertyName: nameof(CompletedCommand),
                                                   returnType: typeof(ICommand),
                                                   declaringType: typeof(SorbetClearableEntry),
                                                   defaultValue: null,
                                                   defaultBindingMode: BindingMode.TwoWay, propertyChanged: CompletedCommandPropertyChanged);

        /// <summary>
        /// Holds the handler currently attached to the inner Entry's Completed event for the bound
        /// command, so that a later change to CompletedCommand can detach exactly that handler.
        /// Null means no command handler is attached.
        /// </summary>
        EventHandler completedCommandHandler;

        /// <summary>
        /// Always detaches the earlier handler first, then attaches a new one only when the new
        /// value is an ICommand. Setting CompletedCommand to null therefore leaves no command
        /// handler attached.
        /// </summary>
        private static void CompletedCommandPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var clearableTextBox = bindable as SorbetClearableEntry;
            if (clearableTextBox != null && clearableTextBox.completedCommandHandler != null)
            {
                clearableTextBox.TextBoxEntry.Completed -= clearableTextBox.completedCommandHandler;
                clearableTextBox.completedCommandHandler = null;
            }
            if (newValue is ICommand newValueAsICommand)
            {
                if (clearableTextBox != null)
                {
                    // Each assignment replaces the earlier Completed handler, so one Completed
                    // runs only the current command, with the text as it is when the handler
                    // runs. The handler holds on to the command it was created with, not the
                    // current CompletedCommand value.
                    clearableTextBox.completedCommandHandler = (sender, args) =>
                    {
                        // Example: text "abc" with ClearAfterCompleted set runs the command with
                        // "abc", then empties the text, which raises TextChanged and sets
                        // EntryText to empty. Empty or null text runs nothing.
                        if (!string.IsNullOrEmpty(clearableTextBox.TextBoxEntry.Text))
                        {
                            newValueAsICommand.Execute(clearableTextBox.TextBoxEntry.Text);
                            if (clearableTextBox.ClearAfterCompleted)
                            {
                                clearableTextBox.TextBoxEntry.Text = string.Empty;
                            }
                        }
                    };
                    clearableTextBox.TextBoxEntry.Completed += clearableTextBox.completedCommandHandler;
                }
            }
        }

        public ICommand CompletedCommand
        {
            get { return (ICommand)GetValue(CompletedCommandProperty); }
            set
            {
                SetValue(CompletedCommandProperty, value);
            }
        }

        /// <summary>
        /// Created lazily by EntryIconCommandChanged or EntryIconCommandParameterChanged and then
        /// reused, so the icon image never gets more than one recognizer from these setters.
        /// </summary>
        public TapGestureRecognizer EntryIconTapGestureRecognizer { get; set; }

        /// <summary>
        /// Created lazily by the clear-icon command or parameter setters and reused afterwards, in
        /// the same way as the entry icon recognizer.
        /// </summary>
        public TapGestureRecognizer ClearIconTapGestureRecognizer { get; set; }

        public static readonly BindableProperty EntryIconCommandProperty = BindableProperty.Create(
                                                   propertyName: nameof(EntryIconCommand),
                                                   returnType: typeof(ICommand),
                                                   declaringType: typeof(SorbetClearableEntry),
                                                   defaultValue: null,
                                                   defaultBindingMode: BindingMode.TwoWay,
                                                   propertyChanged: EntryIconCommandChanged);

        public ICommand EntryIconCommand
        {
            get { return (ICommand)GetValue(EntryIconCommandProperty); }
            set
            {
                SetValue(EntryIconCommandProperty, value);
            }
        }

        /// <summary>
        /// Only an ICommand value reaches the recognizer; setting the property to null leaves the
        /// recognizer's existing command in place. Any exception thrown while creating or updating
        /// the recognizer is swallowed.
        /// </summary>
        public static void EntryIconCommandChanged(BindableObject bindable, object oldValue, object newValue)
        {
            try
            {
                if (newValue is ICommand commandValue)
                {
                    var control = bindable as SorbetClearableEntry;
                    if (control != null)
                    {
						// If the parameter was set first, the recognizer already exists and only
						// its Command is filled in, keeping the earlier parameter.
						if (control.EntryIconTapGestureRecognizer == null) 
						{
							control.EntryIconTapGestureRecognizer = new TapGestureRecognizer { Command = commandValue };
                            (control.TextBoxImage.GestureRecognizers).Add(control.EntryIconTapGestureRecognizer);
						}
						else
						{
							control.EntryIconTapGestureRecognizer.Command = commandValue;
						}
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        public static readonly BindableProperty EntryIconCommandParameterProperty = BindableProperty.Create(
                                                   propertyName: nameof(EntryIconCommandParameter),
                                                   returnType: typeof(object),
                                                   declaringType: typeof(SorbetClearableEntry),
                                                   defaultValue: null,
                                                   defaultBindingMode: BindingMode.TwoWay,
                                                   propertyChanged: EntryIconCommandParameterChanged);

        /// <summary>
        /// Unlike the command setter, any value including null is copied to the recognizer,
        /// creating it with only a parameter if the command was not yet set.
        /// </summary>
        static void EntryIconCommandParameterChanged(BindableObject bindable, object oldValue, object newValue)
        {
            try
            {
                var control = bindable as SorbetClearableEntry;
                if (control != null)
                {
                    if (control.EntryIconTapGestureRecognizer == null)
                    {
                        control.EntryIconTapGestureRecognizer = new TapGestureRecognizer { CommandParameter = newValue };
                        (control.TextBoxImage.GestureRecognizers).Add(control.EntryIconTapGestureRecognizer);
                    }
                    else
                    {
                        control.EntryIconTapGestureRecognizer.CommandParameter = newValue;
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Besides feeding the icon's tap recognizer, this value is also the argument passed to
        /// FocusedCommand and UnfocusedCommand.
        /// </summary>
        public object EntryIconCommandParameter
        {
            get { return GetValue(EntryIconCommandParameterProperty); }
            set
            {
                SetValue(EntryIconCommandParameterProperty, value);
            }
        }

        public static readonly BindableProperty FocusedCommandProperty = BindableProperty.Create(
                                                   propertyName: nameof(FocusedCommand),
                                                   returnType: typeof(ICommand),
                                                   declaringType: typeof(SorbetClearableEntry),
                                                   defaultValue: null,
                                                   defaultBindingMode: BindingMode.TwoWay,
                                                   propertyChanged: FocusedCommandPropertyChanged);

        static void FocusedCommandPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
        }

        public ICommand FocusedCommand
        {
            get { return (ICommand)GetValue(FocusedCommandProperty); }
            set
            {
                SetValue(FocusedCommandProperty, value);
            }
        }

        public static readonly BindableProperty UnfocusedCommandProperty = BindableProperty.Create(
                                                   propertyName: nameof(UnfocusedCommand),
                                                   returnType: typeof(ICommand),
                                                   declaringType: typeof(SorbetClearableEntry),
                                                   defaultValue: null,
                                                   defaultBindingMode: BindingMode.TwoWay,
                                                   propertyChanged: UnfocusedCommandPropertyChanged);

        static void UnfocusedCommandPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
        }

        public ICommand UnfocusedCommand
        {
            get { return (ICommand)GetValue(UnfocusedCommandProperty); }
            set
            {
                SetValue(UnfocusedCommandProperty, value);
            }
        }

        /// <summary>
        /// Focusing the inner Entry raises its Focused event, so TextBoxEntry_Focused then runs
        /// FocusedCommand or sets HasFocus.
        /// </summary>
        public void SetTextBoxEntryFocus()
        {
            TextBoxEntry.Focus();
        }
        
        /// <summary>
        /// Stores a string on the control; nothing in this class reads it.
        /// </summary>
        public static readonly BindableProperty TagProperty =
            BindableProperty.Create(nameof(Tag), typeof(string), typeof(SorbetClearableEntry), null, BindingMode.TwoWay);
        public string Tag
        {
            get { return (string)GetValue(TagProperty); }
            set
            {
                SetValue(TagProperty, value);
            }
        }

        /// <summary>
        /// Two-way, so focus changes mirrored from the inner Entry flow back to a bound view model
        /// property, and the view model can move focus by writing it.
        /// </summary>
        public static readonly BindableProperty HasFocusProperty =
          BindableProperty.Create(nameof(HasFocus), typeof(bool), typeof(SorbetClearableEntry), false, BindingMode.TwoWay, propertyChanged: HasFocusPropertyChanged);
        static void HasFocusPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // The property is declared as bool, so the value's ToString gives "True" or "False",
            // which parse back to the same bool.
            var setValue = bool.Parse(newValue.ToString());
            var clearableEntry = bindable as SorbetClearableEntry;            

            if (clearableEntry != null)
            {
                // On UWP focus moves at once in both directions, with no delay and no check of the
                // current focus.
                if (Device.RuntimePlatform == "UWP")
                {
                    if (setValue)
                    {
                        clearableEntry.TextBoxEntry.Focus();
                    }
                    else
                    {
                        clearableEntry.TextBoxEntry.Unfocus();
                    }
                }
                else
                {
                    // Off UWP the Entry is unfocused first, even when HasFocus becomes true,
                    // unless it already has focus, in which case nothing changes. The refocus
                    // then comes back about 100 ms later through the view
                    // model's delayed action service. If the BindingContext is not an
                    // ExtendedViewModelBase, setting HasFocus to true leaves the Entry unfocused.
                    if (setValue && clearableEntry.TextBoxEntry.IsFocused)
                    {
                        return;
                    }
                    // When HasFocus becomes false, this Unfocus is the only step.
                    clearableEntry.TextBoxEntry.Unfocus();
                    if (setValue)
                    {
                        if (clearableEntry.BindingContext != null)
                        {
                            if (clearableEntry.BindingContext is ExtendedViewModelBase vmBase)
                            {
                                vmBase.DelayedActionService.ProcessDelayedAction(TimeSpan.FromMilliseconds(100), new Action(() =>
                                {
                                    clearableEntry.TextBoxEntry.Focus();
                                }));
                            }
                        }
                    }
                }
            }
        }       
        public bool HasFocus
        {
            get { return (bool)GetValue(HasFocusProperty); }
            set
            {
                SetValue(HasFocusProperty, value);
            }
        }

        /// <summary>
        /// Wired to the clear image through its own tap recognizer, separate from
        /// ClearImage_OnTapped.
        /// </summary>
        public static readonly BindableProperty ClearIconCommandProperty = BindableProperty.Create(
                                                   propertyName: nameof(ClearIconCommand),
                                                   returnType: typeof(ICommand),
                                                   declaringType: typeof(SorbetClearableEntry),
                                                   defaultValue: null,
                                                   defaultBindingMode: BindingMode.TwoWay,
                                                   propertyChanged: ClearIconCommandChanged);

        public ICommand ClearIconCommand
        {
            get { return (ICommand)GetValue(ClearIconCommandProperty); }
            set
            {
                SetValue(ClearIconCommandProperty, value);
            }
        }

        /// <summary>
        /// Same pattern as EntryIconCommandChanged, applied to the clear image: only an ICommand
        /// value is stored, the recognizer is created once and reused, and exceptions are
        /// swallowed.
        /// </summary>
        public static void ClearIconCommandChanged(BindableObject bindable, object oldValue, object newValue)
        {
            try
            {
                if (newValue is ICommand commandValue)
                {
                    var control = bindable as SorbetClearableEntry;
                    if (control != null)
                    {
                        if (control.ClearIconTapGestureRecognizer == null)
                        {
                            control.ClearIconTapGestureRecognizer = new TapGestureRecognizer { Command = commandValue };
                            (control.ClearImage.GestureRecognizers).Add(control.ClearIconTapGestureRecognizer);
                        }
                        else
                        {
							control.ClearIconTapGestureRecognizer.Command = commandValue;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        public static readonly BindableProperty ClearIconCommandParameterProperty = BindableProperty.Create(
                                                   propertyName: nameof(ClearIconCommandParameter),
                                                   returnType: typeof(object),
                                                   declaringType: typeof(SorbetClearableEntry),
                                                   defaultValue: null,
                                                   defaultBindingMode: BindingMode.TwoWay,
                                                   propertyChanged: ClearIconCommandParameterChanged);

        /// <summary>
        /// Copies any value, including null, to the clear image's recognizer, creating the
        /// recognizer with only a parameter if no command was set yet.
        /// </summary>
        static void ClearIconCommandParameterChanged(BindableObject bindable, object oldValue, object newValue)
        {
            try
            {
                var control = bindable as SorbetClearableEntry;
                if (control != null)
                {
                    if (control.ClearIconTapGestureRecognizer == null)
                    {
                        control.ClearIconTapGestureRecognizer = new TapGestureRecognizer { CommandParameter = newValue };
                        (control.ClearImage.GestureRecognizers).Add(control.ClearIconTapGestureRecognizer);
                    }
                    else
                    {
                        control.ClearIconTapGestureRecognizer.CommandParameter = newValue;
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        public object ClearIconCommandParameter
        {
            get { return GetValue(ClearIconCommandParameterProperty); }
            set
            {
                SetValue(ClearIconCommandParameterProperty, value);
            }
        }

        /// <summary>
        /// Raises the inner Entry's Completed event in code, so the same handlers run as when the
        /// user presses return, including the Completed event and any CompletedCommand handler.
        /// </summary>
        public void SendCompleted()
        {
            TextBoxEntry.SendCompleted();
        }

        /// <summary>
        /// Stores a ScanSource value on the control for bindings; this class only reads and writes
        /// it through the property.
        /// </summary>
        public static readonly BindableProperty ScanSourceProperty =
          BindableProperty.Create(nameof(ScanSource), typeof(ScanSource), typeof(SorbetClearableEntry), null, BindingMode.TwoWay);

        public ScanSource ScanSource
        {
            get { return (ScanSource)GetValue(ScanSourceProperty); }
            set
            {
                SetValue(ScanSourceProperty, value);
            }
        }

        /// <summary>
        /// Copied to the inner Entry through the constructor's binding; the default None gives
        /// regular text.
        /// </summary>
        public static readonly BindableProperty EntryFontAttributesProperty = BindableProperty.Create(
                                                        propertyName: nameof(EntryFontAttributes),
                                                        returnType: typeof(FontAttributes),
                                                        declaringType: typeof(SorbetClearableEntry),
                                                        defaultValue: FontAttributes.None,
                                                        defaultBindingMode: BindingMode.TwoWay);

        public FontAttributes EntryFontAttributes
        {
            get { return (FontAttributes)GetValue(EntryFontAttributesProperty); }
            set
            {
                SetValue(EntryFontAttributesProperty, value);
            }
        }

        /// <summary>
        /// The default int.MaxValue places no practical limit on the inner Entry's text length
        /// until a smaller value is set.
        /// </summary>
        public static readonly BindableProperty EntryMaxLengthProperty =
          BindableProperty.Create(nameof(EntryMaxLength), typeof(int), typeof(SorbetClearableEntry), int.MaxValue, BindingMode.TwoWay);
        public int EntryMaxLength
        {
            get { return (int)GetValue(EntryMaxLengthProperty); }
            set
            {
                SetValue(EntryMaxLengthProperty, value);
            }
        }
    }
}
