/*
 * A Frame-based control that bundles a text Entry, a leading icon, a clear image and a reveal
 * image, and exposes their settings as bindable properties on itself. The constructor points each
 * child's BindingContext at the control and binds child properties to the control's properties by
 * name, so values a page sets on the control reach the children. Entry events are raised again as
 * the control's own Completed and TextChanged events, and CompletedCommand attaches its own
 * handler that runs the command with the typed text. Focus changes either run the focus commands
 * or update HasFocus, whose change callback moves focus back onto the Entry. Tap commands for the
 * icons are attached through gesture recognizers that are created the first time a command or
 * parameter is set.
 */
using System;
using System.Windows.Input;
using Quavilix.Sorbet.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Quavilix.Sorbet.Model;

namespace Quavilix.Sorbet.View.Controls
{
    /// <summary>
    ///     Clearable Login Password Entry
    /// </summary>
    public partial class PasswordClearableEntry : Frame
    {

        /// <summary>
        /// Raised with this control as sender and empty EventArgs, before the platform-specific
        /// steps in the Entry's Completed handler.
        /// </summary>
        public event EventHandler Completed;
        /// <summary>
        /// Raised on every text change of the inner Entry, with plain EventArgs, so subscribers
        /// must read EntryText to get the new value.
        /// </summary>
        public event EventHandler TextChanged;

        /// <summary>
        /// Handler currently attached to TextBoxEntry.Completed on behalf of CompletedCommand. It
        /// is kept so it can be detached when the command changes. On UWP, a non-null value also
        /// stops the constructor's Completed handler from running CompletedCommand a second time.
        /// </summary>
        private EventHandler completedCommandHandler;

        /// <summary>
        /// When true, the CompletedCommand handler empties the text after the command runs. It does
        /// not affect the Completed event or the UWP path that passes a null parameter.
        /// </summary>
        public bool ClearAfterCompleted { get; set; }
        public bool AllowInputFilters { get; set; } = true;

        /// <summary>
        /// Only consulted when no focus command is set: it decides whether focus changes of the
        /// inner Entry are copied into HasFocus.
        /// </summary>
        public bool SetHasFocus { get; set; } = true;

        public PasswordClearableEntry()
        {
            InitializeComponent();

			// With the Entry's context set to this control, the string paths below resolve against
			// this control's bindable properties rather than the page's view model.
			TextBoxEntry.BindingContext = this;
			TextBoxEntry.SetBinding(Entry.TextProperty, "EntryText");
            TextBoxEntry.SetBinding(Entry.PlaceholderProperty, "EntryPlaceholder");
            // EntryIsEnabled also gates the focus handlers, the clear tap and the reveal tap, not
            // just input to the Entry.
            TextBoxEntry.SetBinding(IsEnabledProperty, "EntryIsEnabled");
            TextBoxEntry.SetBinding(Entry.KeyboardProperty, "EntryKeyboard");
            TextBoxEntry.SetBinding(Entry.FontAttributesProperty, "EntryFontAttributes");
            TextBoxEntry.SetBinding(Entry.MaxLengthProperty, "EntryMaxLength");

            // The Entry's visibility follows this Frame's own IsVisible.
            TextBoxEntry.SetBinding(IsVisibleProperty, "IsVisible");

            TextBoxEntry.Completed += (sender, args) =>
            {
                if (Completed != null)
                {
                    Completed(this, new EventArgs());
                }

                if (Device.RuntimePlatform == "WinPhone")
                {
                    TextBoxEntry.IsEnabled = false;
                    TextBoxEntry.IsEnabled = true;
                }

                if (Device.RuntimePlatform == Device.UWP)
                {
                    // The command runs here with a null parameter only while no
                    // completedCommandHandler exists. Once CompletedCommandPropertyChanged has
                    // attached one, that handler runs the command with the text instead.
                    if (CompletedCommand != null && completedCommandHandler == null)
                    {
                        CompletedCommand.Execute(null);
                    }
                }
            };
            TextBoxEntry.TextChanged += (sender, args) =>
            {
                if (TextChanged != null)
                {
                    TextChanged(this, new EventArgs());
                }
            };

			// The leading icon gets the same self-binding so EntryIcon and EntryIconOpacity drive
			// it.
			TextBoxImage.BindingContext = this;
            TextBoxImage.SetBinding(Image.SourceProperty, "EntryIcon");
            TextBoxImage.SetBinding(OpacityProperty, "EntryIconOpacity");

            TextBoxEntry.Focused += TextBoxEntry_Focused;
            TextBoxEntry.Unfocused += TextBoxEntry_Unfocused;

			RevealImage.BindingContext = this;
            RevealImage.SetBinding(Image.SourceProperty, "RevealIcon");
            RevealImage.SetBinding(OpacityProperty, "RevealIconOpacity");

        }

		
        /// <summary>
        /// Ignored while EntryIsEnabled is false. A FocusedCommand takes precedence: when one is
        /// set, it runs with EntryIconCommandParameter and HasFocus is left unchanged.
        /// </summary>
        private void TextBoxEntry_Focused(object sender, FocusEventArgs e)
        {
            if (EntryIsEnabled)
            {
                if (FocusedCommand != null)
                {
                    FocusedCommand.Execute(EntryIconCommandParameter);
                }
                else
                {
                    if (SetHasFocus)
                    {
                        HasFocus = true;
                    }
                }
            }
        }
        /// <summary>
        /// Mirrors TextBoxEntry_Focused. UnfocusedCommand also receives EntryIconCommandParameter,
        /// and HasFocus is cleared only when no command is set and SetHasFocus is true.
        /// </summary>
        private void TextBoxEntry_Unfocused(object sender, FocusEventArgs e)
        {
            if (EntryIsEnabled)
            {
                if (UnfocusedCommand != null)
                {
                    UnfocusedCommand.Execute(EntryIconCommandParameter);
                }
                else
                {
                    if (SetHasFocus)
                    {
                        HasFocus = false;
                    }
                }
            }
        }

        #region Bindable Properties

        /// <summary>
        /// Two-way, default empty string. Because Entry.Text is bound to it, typing updates
        /// EntryText, and through it any binding the page has on this property.
        /// </summary>
        public static readonly BindableProperty EntryTextProperty =
            BindableProperty.Create("EntryText", typeof(string), typeof(PasswordClearableEntry), string.Empty, BindingMode.TwoWay);

        public string EntryText
        {
            get { return (string)GetValue(EntryTextProperty); }
            set { SetValue(EntryTextProperty, value); }
        }

        public static readonly BindableProperty EntryPlaceholderProperty =
            BindableProperty.Create("EntryPlaceholder", typeof(string), typeof(PasswordClearableEntry), string.Empty, BindingMode.TwoWay);

        public string EntryPlaceholder
        {
            get { return (string)GetValue(EntryPlaceholderProperty); }
            set { SetValue(EntryPlaceholderProperty, value); }
        }

        public static readonly BindableProperty EntryIconProperty =
            BindableProperty.Create("EntryIcon", typeof(ImageSource), typeof(PasswordClearableEntry), null, BindingMode.TwoWay);

        public ImageSource EntryIcon
        {
            get { return (ImageSource)GetValue(EntryIconProperty); }
            set { SetValue(EntryIconProperty, value); }
        }

        /// <summary>
        /// One-way, default 1.0 (fully opaque), applied to the leading icon.
        /// </summary>
        public static readonly BindableProperty EntryIconOpacityProperty =
            BindableProperty.Create("EntryIconOpacity", typeof(double), typeof(PasswordClearableEntry), 1.0, BindingMode.OneWay);

        public double EntryIconOpacity
        {
            get { return (double)GetValue(EntryIconOpacityProperty); }
            set { SetValue(EntryIconOpacityProperty, value); }
        }

        public static readonly BindableProperty EntryIsEnabledProperty =
            BindableProperty.Create("EntryIsEnabled", typeof(bool), typeof(PasswordClearableEntry), true, BindingMode.TwoWay);

        public bool EntryIsEnabled
        {
            get { return (bool)GetValue(EntryIsEnabledProperty); }
            set { SetValue(EntryIsEnabledProperty, value); }
        }

		/// <summary>
		/// Only acts while enabled. The empty text flows back to EntryText through the binding. The
		/// Focus and Unfocus calls around it can raise the Entry's focus events, so the focus
		/// commands or the HasFocus updates above may run as a side effect.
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
		/// A plain property rather than a bindable one. It reads and writes the Entry directly, so
		/// it cannot be a binding target, and RevealImage_OnTapped sees whatever the Entry
		/// currently has.
		/// </summary>
		public bool EntryIsPassword
        {
            get
            {
                return TextBoxEntry.IsPassword;
            }
            set
            {
                TextBoxEntry.IsPassword = value;
            }
        }

        public static readonly BindableProperty EntryKeyboardProperty =
            BindableProperty.Create("EntryKeyboard", typeof(Keyboard), typeof(PasswordClearableEntry), Keyboard.Default, BindingMode.TwoWay);

        public Keyboard EntryKeyboard
        {
            get { return (Keyboard)GetValue(EntryKeyboardProperty); }
            set { SetValue(EntryKeyboardProperty, value); }
        }

        /// <summary>
        /// Two-way, no default. Its change callback wires a Completed handler onto the Entry.
        /// </summary>
        public static readonly BindableProperty CompletedCommandProperty =
            BindableProperty.Create("CompletedCommand", typeof(ICommand), typeof(PasswordClearableEntry), null, BindingMode.TwoWay, null,
                CompletedCommandPropertyChanged);


        /// <summary>
        /// Detaches the previous handler first so that replacing the command never leaves two
        /// handlers running. Setting null leaves none attached. Example: set A, then B; completing
        /// with "abc" runs only B.Execute("abc").
        /// </summary>
        private static void CompletedCommandPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var clearableTextBox = bindable as PasswordClearableEntry;
            if (clearableTextBox != null && clearableTextBox.completedCommandHandler != null)
            {
                clearableTextBox.TextBoxEntry.Completed -= clearableTextBox.completedCommandHandler;
                clearableTextBox.completedCommandHandler = null;
            }

            var newValueAsICommand = newValue as ICommand;
            if (newValueAsICommand != null)
            {
                if (clearableTextBox != null)
                {
                    clearableTextBox.completedCommandHandler = (sender, args) =>
                    {
                        // With empty or null text, the command is not executed and the text is not
                        // cleared.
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

        /// <summary>
        ///     Completed command which is executed with the entered text when this clearable entry's Entry is completed.
        /// </summary>
        /// <value>The command.</value>
        public ICommand CompletedCommand
        {
            get { return (ICommand)GetValue(CompletedCommandProperty); }
            set { SetValue(CompletedCommandProperty, value); }
        }

        /// <summary>
        /// Null until the first command or parameter change for that icon. After that a single
        /// recognizer holds both the command and the parameter and is updated in place.
        /// </summary>
        public TapGestureRecognizer EntryIconTapGestureRecognizer { get; set; }
        public TapGestureRecognizer ClearIconTapGestureRecognizer { get; set; }

        //entry click 

        public static readonly BindableProperty EntryIconCommandProperty =
            BindableProperty.Create("EntryIconCommand", typeof(ICommand), typeof(PasswordClearableEntry), null, BindingMode.TwoWay, null,
                EntryIconCommandChanged);

		public ICommand EntryIconCommand
        {
            get { return (ICommand)GetValue(EntryIconCommandProperty); }
            set { SetValue(EntryIconCommandProperty, value); }
        }

        /// <summary>
        /// A null new value leaves any existing recognizer and its previous command in place; only
        /// non-null commands are applied.
        /// </summary>
        public static void EntryIconCommandChanged(BindableObject bindable, object oldValue, object newValue)
        {
            try
            {
                var newCommand = newValue as ICommand;
                if (newCommand != null)
                {
                    var viewControl = bindable as PasswordClearableEntry;
                    if (viewControl != null)
                    {
                        if (viewControl.EntryIconTapGestureRecognizer == null)
                        {
                            viewControl.EntryIconTapGestureRecognizer = new TapGestureRecognizer { Command = newCommand };
                            viewControl.TextBoxImage.GestureRecognizers.Add(viewControl.EntryIconTapGestureRecognizer);
                        }
                        else
                        {
                            viewControl.EntryIconTapGestureRecognizer.Command = newCommand;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Creates the recognizer even when no command exists yet. Example: set parameter "x"
        /// first, then command C; the recognizer created here keeps "x", and
        /// EntryIconCommandChanged finds it non-null and only assigns Command = C.
        /// </summary>
        private static void EntryIconCommandParameterChanged(BindableObject bindable, object oldValue, object newValue)
        {
            try
            {
                var viewControl = bindable as PasswordClearableEntry;
                if (viewControl != null)
                {
                    if (viewControl.EntryIconTapGestureRecognizer == null)
                    {
                        viewControl.EntryIconTapGestureRecognizer = new TapGestureRecognizer { CommandParameter = newValue };
                        viewControl.TextBoxImage.GestureRecognizers.Add(viewControl.EntryIconTapGestureRecognizer);
                    }
                    else
                    {
                        viewControl.EntryIconTapGestureRecognizer.CommandParameter = newValue;
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Besides the icon tap, this value is also passed to FocusedCommand and UnfocusedCommand.
        /// </summary>
        public object EntryIconCommandParameter
        {
            get { return GetValue(EntryIconCommandParameterProperty); }
            set { SetValue(EntryIconCommandParameterProperty, value); }
        }

        public static readonly BindableProperty EntryIconCommandParameterProperty =
            BindableProperty.Create("EntryIconCommandParameter", typeof(object), typeof(PasswordClearableEntry), null, BindingMode.TwoWay, null,
                EntryIconCommandParameterChanged);

        public static readonly BindableProperty FocusedCommandProperty =
            BindableProperty.Create("FocusedCommand", typeof(ICommand), typeof(PasswordClearableEntry), null, BindingMode.TwoWay, null,
                FocusedCommandPropertyChanged);

        private static void FocusedCommandPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
        }

        /// <summary>
        /// When set, this runs on focus in place of setting HasFocus.
        /// </summary>
        public ICommand FocusedCommand
        {
            get { return (ICommand)GetValue(FocusedCommandProperty); }
            set { SetValue(FocusedCommandProperty, value); }
        }

        public static readonly BindableProperty UnfocusedCommandProperty =
            BindableProperty.Create("UnfocusedCommand", typeof(ICommand), typeof(PasswordClearableEntry), null, BindingMode.TwoWay, null,
                UnfocusedCommandPropertyChanged);

        private static void UnfocusedCommandPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
        }

        /// <summary>
        /// When set, this runs on unfocus in place of clearing HasFocus.
        /// </summary>
        public ICommand UnfocusedCommand
        {
            get { return (ICommand)GetValue(UnfocusedCommandProperty); }
            set { SetValue(UnfocusedCommandProperty, value); }
        }

        /// <summary>
        /// Focuses the Entry directly without going through HasFocus. HasFocus changes only if the
        /// Focused handler then sets it.
        /// </summary>
        public void SetTextBoxEntryFocus()
        {
            TextBoxEntry.Focus();
        }

        public static readonly BindableProperty TagProperty =
            BindableProperty.Create("Tag", typeof(string), typeof(PasswordClearableEntry), null, BindingMode.TwoWay);

        public string Tag
        {
            get { return (string)GetValue(TagProperty); }
            set { SetValue(TagProperty, value); }
        }

        /// <summary>
        /// Two-way, default false. The change callback runs only when the stored value actually
        /// changes.
        /// </summary>
        public static readonly BindableProperty HasFocusProperty =
            BindableProperty.Create("HasFocus", typeof(bool), typeof(PasswordClearableEntry), false, BindingMode.TwoWay, null, HasFocusPropertyChanged);

        /// <summary>
        /// The value is parsed from its string form. On UWP, true and false map straight to Focus
        /// and Unfocus. On other platforms the Entry is always unfocused first, and refocusing
        /// happens only when the value is true and the control's BindingContext is an
        /// ExtendedViewModelBase, after a 1 ms delay through its DelayedActionService. Example: on
        /// Android with a context of another type, setting true leaves the Entry unfocused.
        /// </summary>
        private static void HasFocusPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var hasFocus = bool.Parse(newValue.ToString());
            var clearableEntry = bindable as PasswordClearableEntry;
            if (clearableEntry != null)
            {
                if (Device.RuntimePlatform == Device.UWP)
                {
                    if (hasFocus == true)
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
                    clearableEntry.TextBoxEntry.Unfocus();
                    if (hasFocus == true && clearableEntry.BindingContext != null)
                    {
                        var viewModel = clearableEntry.BindingContext as ExtendedViewModelBase;
                        if (viewModel != null)
                        {
                            viewModel.DelayedActionService.ProcessDelayedAction(TimeSpan.FromMilliseconds(1.0), () =>
                            {
                                clearableEntry.TextBoxEntry.Focus();
                            });
                        }
                    }
                }
            }
        }

        public bool HasFocus
        {
            get { return (bool)GetValue(HasFocusProperty); }
            set { SetValue(HasFocusProperty, value); }
        }

        //clear

        public static readonly BindableProperty ClearIconCommandProperty =
            BindableProperty.Create("ClearIconCommand", typeof(ICommand), typeof(PasswordClearableEntry), null, BindingMode.TwoWay, null, ClearIconCommandChanged);

        /// <summary>
        /// Tap command for the clear image, attached through ClearIconTapGestureRecognizer in the
        /// same lazy way as the entry icon.
        /// </summary>
        public ICommand ClearIconCommand
        {
            get { return (ICommand)GetValue(ClearIconCommandProperty); }
            set { SetValue(ClearIconCommandProperty, value); }
        }

        /// <summary>
        /// A null new value leaves any existing recognizer and command unchanged.
        /// </summary>
        public static void ClearIconCommandChanged(BindableObject bindable, object oldValue, object newValue)
        {
            try
            {
                var newCommand = newValue as ICommand;
                if (newCommand != null)
                {
                    var viewControl = bindable as PasswordClearableEntry;
                    if (viewControl != null)
                    {
                        if (viewControl.ClearIconTapGestureRecognizer == null)
                        {
                            viewControl.ClearIconTapGestureRecognizer = new TapGestureRecognizer { Command = newCommand };
                            viewControl.ClearImage.GestureRecognizers.Add(viewControl.ClearIconTapGestureRecognizer);
                        }
                        else
                        {
                            viewControl.ClearIconTapGestureRecognizer.Command = newCommand;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The parameter can arrive before the command. The recognizer is created here in that case
        /// and reused by ClearIconCommandChanged.
        /// </summary>
        private static void ClearIconCommandParameterChanged(BindableObject bindable, object oldValue, object newValue)
        {
            try
            {
                var viewControl = bindable as PasswordClearableEntry;
                if (viewControl != null)
                {
                    if (viewControl.ClearIconTapGestureRecognizer == null)
                    {
                        viewControl.ClearIconTapGestureRecognizer = new TapGestureRecognizer { CommandParameter = newValue };
                        viewControl.ClearImage.GestureRecognizers.Add(viewControl.ClearIconTapGestureRecognizer);
                    }
                    else
                    {
                        viewControl.ClearIconTapGestureRecognizer.CommandParameter = newValue;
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
            set { SetValue(ClearIconCommandParameterProperty, value); }
        }

        public static readonly BindableProperty ClearIconCommandParameterProperty =
            BindableProperty.Create("ClearIconCommandParameter", typeof(object), typeof(PasswordClearableEntry), null, BindingMode.TwoWay, null,
                ClearIconCommandParameterChanged);

        /// <summary>
        /// Raises the Entry's Completed programmatically, so the Completed event, the
        /// platform-specific steps and the CompletedCommand handler all run just as they do when
        /// the user finishes typing.
        /// </summary>
        public void SendCompleted()
        {
            TextBoxEntry.SendCompleted();
        }

        public ScanSource ScanSource
        {
            get { return (ScanSource)GetValue(ScanSourceProperty); }
            set { SetValue(ScanSourceProperty, value); }
        }

		public static readonly BindableProperty ScanSourceProperty =
            BindableProperty.Create("ScanSource", typeof(ScanSource), typeof(PasswordClearableEntry), null, BindingMode.TwoWay);

        public FontAttributes EntryFontAttributes
        {
            get { return (FontAttributes)GetValue(EntryFontAttributesProperty); }
            set { SetValue(EntryFontAttributesProperty, value); }
        }

        public static readonly BindableProperty EntryFontAttributesProperty =
            BindableProperty.Create("EntryFontAttributes", typeof(FontAttributes), typeof(PasswordClearableEntry), FontAttributes.None, BindingMode.TwoWay);

        /// <summary>
        /// Default int.MaxValue, which leaves length effectively unlimited unless a page sets a
        /// smaller value.
        /// </summary>
        public int EntryMaxLength
        {
            get { return (int)GetValue(EntryMaxLengthProperty); }
            set { SetValue(EntryMaxLengthProperty, value); }
        }

        public static readonly BindableProperty EntryMaxLengthProperty =
            BindableProperty.Create("EntryMaxLength", typeof(int), typeof(PasswordClearableEntry), int.MaxValue, BindingMode.TwoWay);

        /// <summary>
        /// Only acts while enabled and while the Entry is currently masked. Because EntryIsPassword
        /// reads the Entry itself, a second tap during the revealed second finds it false and does
        /// nothing, so the reveal cannot be extended. It also does nothing for an Entry that is not
        /// a password field.
        /// </summary>
        protected void RevealImage_OnTapped(object sender, EventArgs e)
        {
            if (EntryIsEnabled && EntryIsPassword)
            {
                TextBoxEntry.IsPassword = false;
                RevealImage.Source = ConcealIcon;

                Device.BeginInvokeOnMainThread(() =>
                {
                    // A one-shot timer: returning false stops it after the first tick, so the text
                    // is masked again one second after the tap.
                    Device.StartTimer(TimeSpan.FromSeconds(1.0), () =>
                    {
                        TextBoxEntry.IsPassword = true;
                        // Reads RevealIcon at the moment the timer fires, so a change made during
                        // the revealed second is what gets shown.
                        RevealImage.Source = RevealIcon;
                        return false;
                    });
                });
            }
        }

        /// <summary>
        /// Shown on the reveal image while the text is masked. ConcealIcon replaces it during the
        /// one-second reveal.
        /// </summary>
        public static readonly BindableProperty RevealIconProperty =
            BindableProperty.Create("RevealIcon", typeof(ImageSource), typeof(PasswordClearableEntry), null, BindingMode.TwoWay);

        public ImageSource RevealIcon
        {
            get { return (ImageSource)GetValue(RevealIconProperty); }
            set { SetValue(RevealIconProperty, value); }
        }

        public static readonly BindableProperty RevealIconOpacityProperty =
            BindableProperty.Create("RevealIconOpacity", typeof(double), typeof(PasswordClearableEntry), 1.0, BindingMode.OneWay);

        public double RevealIconOpacity
        {
            get { return (double)GetValue(RevealIconOpacityProperty); }
            set { SetValue(RevealIconOpacityProperty, value); }
        }

        /// <summary>
        /// Assigned to the reveal image only inside RevealImage_OnTapped; it is not bound in the
        /// constructor.
        /// </summary>
        public static readonly BindableProperty ConcealIconProperty =
            BindableProperty.Create("ConcealIcon", typeof(ImageSource), typeof(PasswordClearableEntry), null, BindingMode.TwoWay);

        public ImageSource ConcealIcon
        {
            get { return (ImageSource)GetValue(ConcealIconProperty); }
            set { SetValue(ConcealIconProperty, value); }
        }

        #endregion

    }
}
