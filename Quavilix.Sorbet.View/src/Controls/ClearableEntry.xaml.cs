/*
 * A Xamarin.Forms Frame that wraps an Entry and two images built by InitializeComponent
 * (TextBoxEntry, TextBoxImage, ClearImage) and exposes their settings as bindable properties on
 * the control itself. The constructor binds the inner views to this instance, so values set or
 * bound on the outer control flow to them. Property-changed callbacks turn command properties into
 * wiring: CompletedCommand swaps a handler on the entry's Completed event, and the icon command
 * and parameter properties fill in one lazily created TapGestureRecognizer per image. Focus
 * changes on the entry forward to optional commands, and HasFocus pushes focus requests back into
 * the entry.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace Quavilix.Sorbet.View.Controls
{
    /// <summary>
    /// ClearableEntry class
    /// </summary>
    public partial class ClearableEntry : Frame
    {
        /// <summary>
        /// Raised when the entry is completed
        /// </summary>
        public event EventHandler Completed;

        /// <summary>
        /// Clear text after completed
        /// </summary>
        public bool ClearAfterCompleted { get; set; }

        /// <summary>
        /// Delegate currently attached to TextBoxEntry.Completed on behalf of CompletedCommand,
        /// kept so it can be detached when the command changes; null while no command is set.
        /// </summary>
        private EventHandler _completedCommandHandler;

        /// <summary>
        /// Constructor
        /// </summary>
        public ClearableEntry()
        {
            // Must run first: it creates TextBoxEntry, TextBoxImage and ClearImage, which every
            // binding and event subscription below dereferences.
            InitializeComponent();

            #region TextBoxEntry bindings

            // Pointing the inner entry's BindingContext at this control makes the string paths
            // below resolve against this control's own properties instead of a binding context
            // inherited from the page.
            TextBoxEntry.BindingContext = this;

            // Entry.Text binds two ways by default, so typed text flows back into EntryText, and
            // EntryText's own TwoWay default passes it on to any outer binding.
            TextBoxEntry.SetBinding(Entry.TextProperty, "EntryText");
            TextBoxEntry.SetBinding(Entry.PlaceholderProperty, "EntryPlaceholder");
            TextBoxEntry.SetBinding(Entry.IsEnabledProperty, "EntryIsEnabled");
            TextBoxEntry.SetBinding(Entry.KeyboardProperty, "EntryKeyboard");
            // Ties the inner entry's visibility to the outer control's IsVisible.
            TextBoxEntry.SetBinding(Entry.IsVisibleProperty, "IsVisible");
            // Attached once, before any CompletedCommand handler, so the public Completed event is
            // raised first and its subscribers still see the text before ClearAfterCompleted wipes
            // it.
            TextBoxEntry.Completed += (sender, args) =>
            {
                Completed?.Invoke(this, new EventArgs());

                // Only on the platform reported as "WinPhone"; other platforms skip the toggle.
                if (Device.RuntimePlatform == "WinPhone")
                {
                    // The two assignments leave IsEnabled set to true.
                    TextBoxEntry.IsEnabled = false;
                    TextBoxEntry.IsEnabled = true;
                }
            };

            #endregion TextBoxEntry bindings

            #region TextBoxImage bindings

            // Same self-binding as for the entry, so EntryIcon and EntryIconOpacity drive the
            // image directly.
            TextBoxImage.BindingContext = this;

            TextBoxImage.SetBinding(Image.SourceProperty, "EntryIcon");
            TextBoxImage.SetBinding(Image.OpacityProperty, "EntryIconOpacity");

            #endregion TextBoxImage bindings

            // Focus changes are forwarded to FocusedCommand and UnfocusedCommand by the two
            // handlers below.
            TextBoxEntry.Focused += TextBoxEntry_Focused;
            TextBoxEntry.Unfocused += TextBoxEntry_Unfocused;
        }

        private void TextBoxEntry_Focused(object sender, FocusEventArgs e)
        {
            // Runs only when the control is enabled and a command is set; CanExecute is not
            // consulted, and the icon's command parameter is reused as the argument.
            if (EntryIsEnabled && FocusedCommand != null)
            {
                FocusedCommand.Execute(EntryIconCommandParameter);
            }
        }

        private void TextBoxEntry_Unfocused(object sender, FocusEventArgs e)
        {
            // Mirrors the focused handler: the same enabled check and the same
            // EntryIconCommandParameter argument.
            if (EntryIsEnabled && UnfocusedCommand != null)
            {
                UnfocusedCommand.Execute(EntryIconCommandParameter);
            }
        }

        #region properties

        /// <summary>
        /// Gets or sets the text. TwoWay Binding.
        /// </summary>
        /// <value>
        /// The text.
        /// </value>
        public string EntryText
        {
            // Backed by EntryTextProperty, whose default is string.Empty and whose default binding
            // mode is TwoWay.
            get { return (string)GetValue(EntryTextProperty); }
            set { SetValue(EntryTextProperty, value); }
        }

        /// <summary>
        /// Gets or sets the placeholder.
        /// </summary>
        /// <value>
        /// The placeholder.
        /// </value>
        public string EntryPlaceholder
        {
            get { return (string)GetValue(EntryPlaceholderProperty); }
            set { SetValue(EntryPlaceholderProperty, value); }
        }

        /// <summary>
        /// Gets or sets the entry icon.
        /// </summary>
        /// <value>
        /// The entry icon.
        /// </value>
        public ImageSource EntryIcon
        {
            get { return (ImageSource)GetValue(EntryIconProperty); }
            set { SetValue(EntryIconProperty, value); }
        }

        /// <summary>
        /// Gets or sets the opacity of the entry icon.
        /// </summary>
        /// <value>
        /// The opacity of the entry icon.
        /// </value>
        public double EntryIconOpacity
        {
            // Defaults to 1.0, fully opaque.
            get { return (double)GetValue(EntryIconOpacityProperty); }
            set { SetValue(EntryIconOpacityProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether entry controll is enabled.
        /// </summary>
        /// <value>
        /// A value indicating whether the entry controll is enabled.
        /// </value>
        public bool EntryIsEnabled
        {
            // Defaults to true; besides the binding to the inner entry, it gates the focus
            // commands and the clear tap.
            get { return (bool)GetValue(EntryIsEnabledProperty); }
            set { SetValue(EntryIsEnabledProperty, value); }
        }

        /// <summary>
        /// Handles TapGestureRecognizer.Tapped event for ClearImage - empties the entry.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        protected void ClearImage_OnTapped(object sender, EventArgs e)
        {
            // A disabled control ignores the tap entirely.
            if (EntryIsEnabled)
            {
                // With commands set, one clear tap runs FocusedCommand, empties the text, which
                // reaches EntryText through the binding, then runs UnfocusedCommand when focus is
                // released.
                TextBoxEntry.Focus();
                TextBoxEntry.Text = string.Empty;
                TextBoxEntry.Unfocus();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether entry control is password
        /// </summary>
        /// <value>
        ///   <c>true</c> if [entry is password]; otherwise, <c>false</c>.
        /// </value>
        public bool EntryIsPassword
        {
            // Not a bindable property: it reads and writes the inner entry directly, so it cannot
            // be data bound and has no default of its own.
            get { return TextBoxEntry.IsPassword; }
            set { TextBoxEntry.IsPassword = value; }
        }

        /// <summary>
        /// Keyboard of the entry
        /// </summary>
        public Keyboard EntryKeyboard
        {
            get { return (Keyboard)GetValue(EntryKeyboardProperty); }
            set { SetValue(EntryKeyboardProperty, value); }
        }

        /// <summary>
        /// Event handler
        /// </summary>
        /// <param name="bindable">Bindable object with property changing</param>
        /// <param name="oldValue">Old value of the property</param>
        /// <param name="newValue">New value of the property</param>
        private static void CompletedCommandPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // A value that is not an ICommand becomes null here and is handled like clearing the
            // command.
            var newValueAsICommand = newValue as ICommand;

            // Bindable has been changed
            var clearableTextBox = bindable as ClearableEntry;
            if (clearableTextBox == null)
            {
                return;
            }

            // Detaching the previous handler first ensures that replacing the command never leaves
            // two handlers running, and that a null command leaves none.
            if (clearableTextBox._completedCommandHandler != null)
            {
                clearableTextBox.TextBoxEntry.Completed -= clearableTextBox._completedCommandHandler;
                clearableTextBox._completedCommandHandler = null;
            }

            if (newValueAsICommand == null)
            {
                return;
            }

            // Each time a non-null command is assigned, the previous Completed handler is replaced,
            // and the new command is captured in it. Empty or null text never reaches the command.
            clearableTextBox._completedCommandHandler = (sender, args) =>
            {
                if (!string.IsNullOrEmpty(clearableTextBox.TextBoxEntry.Text))
                {
                    newValueAsICommand.Execute(clearableTextBox.TextBoxEntry.Text);
                    // Clearing happens after Execute, so the command still receives the text; for
                    // example "abc" is passed to Execute, then Text becomes "" and the binding
                    // pushes "" into EntryText.
                    if (clearableTextBox.ClearAfterCompleted)
                    {
                        clearableTextBox.TextBoxEntry.Text = string.Empty;
                    }
                }
            };
            // Subscribed after the constructor's handler, so on each completion the public
            // Completed event fires before this command runs.
            clearableTextBox.TextBoxEntry.Completed += clearableTextBox._completedCommandHandler;
        }

        /// <summary>
        /// CompletedCommand
        /// </summary>
        public ICommand CompletedCommand
        {
            get { return (ICommand)GetValue(CompletedCommandProperty); }
            set { SetValue(CompletedCommandProperty, value); }
        }

        /// <summary>
        /// Created lazily by whichever of EntryIconCommandChanged or
        /// EntryIconCommandParameterChanged runs first, then reused by both.
        /// </summary>
        public TapGestureRecognizer EntryIconTapGestureRecognizer { get; set; }

        #region Icon

        /// <summary>
        /// Only a non-null ICommand is applied; setting the property to null leaves the recognizer
        /// with its previous command, so after command A then null, taps still run A. Any exception
        /// is swallowed.
        /// </summary>
        public static void EntryIconCommandChanged(BindableObject bindable, object oldValue, object newValue)
        {
            try
            {
                var command = newValue as ICommand;
                if (command != null)
                {
                    var entryControl = bindable as ClearableEntry;
                    if (entryControl != null)
                    {
                        if (entryControl.EntryIconTapGestureRecognizer == null)
                        {
                            // Add TapGestureRecognizer to the Image.GestureRecognizter collection
                            entryControl.EntryIconTapGestureRecognizer = new TapGestureRecognizer
                            {
                                Command = command
                            };
                            // The recognizer is added to the icon only when it is first created;
                            // later changes update that same instance, so one tap runs one
                            // command.
                            entryControl.TextBoxImage.GestureRecognizers.Add(entryControl.EntryIconTapGestureRecognizer);
                        }
                        else
                        {
                            // Update TapGestureRecognizer command
                            entryControl.EntryIconTapGestureRecognizer.Command = command;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Unlike the command callback, this one applies any value, null included, and creates the
        /// recognizer if needed, which can leave a recognizer with a parameter but no command until
        /// EntryIconCommand is set.
        /// </summary>
        private static void EntryIconCommandParameterChanged(BindableObject bindable, object oldValue, object newValue)
        {
            try
            {
                var entryControl = bindable as ClearableEntry;
                if (entryControl != null)
                {
                    if (entryControl.EntryIconTapGestureRecognizer == null)
                    {
                        // Add TapGestureRecognizer to the Image.GestureRecognizter collection
                        entryControl.EntryIconTapGestureRecognizer = new TapGestureRecognizer
                        {
                            CommandParameter = newValue
                        };
                        entryControl.TextBoxImage.GestureRecognizers.Add(entryControl.EntryIconTapGestureRecognizer);
                    }
                    else
                    {
                        // Update TapGestureRecognizer CommandParameter
                        entryControl.EntryIconTapGestureRecognizer.CommandParameter = newValue;
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Same lazy, shared recognizer pattern as EntryIconTapGestureRecognizer, attached to
        /// ClearImage by the clear-icon callbacks.
        /// </summary>
        public TapGestureRecognizer ClearIconTapGestureRecognizer { get; set; }

        /// <summary>
        /// EntryIconCommand
        /// </summary>
        public ICommand EntryIconCommand
        {
            get { return (ICommand)GetValue(EntryIconCommandProperty); }
            set { SetValue(EntryIconCommandProperty, value); }
        }

        /// <summary>
        /// Icon command parameter
        /// </summary>
        public object EntryIconCommandParameter
        {
            // Also passed as the argument to FocusedCommand and UnfocusedCommand, not only to the
            // icon tap command.
            get { return GetValue(EntryIconCommandParameterProperty); }
            set { SetValue(EntryIconCommandParameterProperty, value); }
        }

        /// <summary>
        /// Nothing to wire here: FocusedCommand is read when the entry gains focus.
        /// </summary>
        private static void FocusedCommandPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
        }
        /// <summary>
        /// Focused
        /// </summary>
        public ICommand FocusedCommand
        {
            get { return (ICommand)GetValue(FocusedCommandProperty); }
            set { SetValue(FocusedCommandProperty, value); }
        }

        /// <summary>
        /// Likewise empty: UnfocusedCommand is read when the entry loses focus.
        /// </summary>
        private static void UnfocusedCommandPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
        }
        /// <summary>
        /// Unfocused
        /// </summary>
        public ICommand UnfocusedCommand
        {
            get { return (ICommand)GetValue(UnfocusedCommandProperty); }
            set { SetValue(UnfocusedCommandProperty, value); }
        }
        /// <summary>
        /// Focuses the inner entry directly without changing HasFocus.
        /// </summary>
        public void SetTextBoxEntryFocus()
        {
            TextBoxEntry.Focus();
        }

        /// <summary>
        /// Tag
        /// </summary>
        public string Tag
        {
            // Stored only; nothing in this class reads Tag.
            get { return (string)GetValue(TagProperty); }
            set { SetValue(TagProperty, value); }
        }

        private static void HasFocusPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // HasFocus is bool-typed, so newValue is a boxed bool whose text "True" or "False"
            // parses back to that bool.
            var val = bool.Parse(newValue.ToString());
            var entryControl = bindable as ClearableEntry;
            if (entryControl != null)
            {
                // The callback runs only when the value changes, and the entry's own focus events
                // never write back to HasFocus, so assigning the same value again does not move
                // focus.
                if (val)
                {
                    entryControl.TextBoxEntry.Focus();
                }
                else
                {
                    entryControl.TextBoxEntry.Unfocus();
                }
            }
        }
        /// <summary>
        /// HasFocus
        /// </summary>
        public bool HasFocus
        {
            get { return (bool)GetValue(HasFocusProperty); }
            set { SetValue(HasFocusProperty, value); }
        }

        /// <summary>
        /// ClearIconCommand
        /// </summary>
        public ICommand ClearIconCommand
        {
            get { return (ICommand)GetValue(ClearIconCommandProperty); }
            set { SetValue(ClearIconCommandProperty, value); }
        }

        /// <summary>
        /// Same pattern as EntryIconCommandChanged but for ClearImage: a null or non-command value
        /// keeps the previous command, and exceptions are swallowed.
        /// </summary>
        public static void ClearIconCommandChanged(BindableObject bindable, object oldValue, object newValue)
        {
            try
            {
                var command = newValue as ICommand;
                if (command != null)
                {
                    var entryControl = bindable as ClearableEntry;
                    if (entryControl != null)
                    {
                        if (entryControl.ClearIconTapGestureRecognizer == null)
                        {
                            // Add TapGestureRecognizer to the Image.GestureRecognizter collection
                            entryControl.ClearIconTapGestureRecognizer = new TapGestureRecognizer
                            {
                                Command = command
                            };
                            // Added to ClearImage only on first creation; later command or
                            // parameter changes mutate this one recognizer.
                            entryControl.ClearImage.GestureRecognizers.Add(entryControl.ClearIconTapGestureRecognizer);
                        }
                        else
                        {
                            // Update TapGestureRecognizer command
                            entryControl.ClearIconTapGestureRecognizer.Command = command;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Applies any value, null included, creating the clear icon's recognizer if neither
        /// callback has yet.
        /// </summary>
        private static void ClearIconCommandParameterChanged(BindableObject bindable, object oldValue, object newValue)
        {
            try
            {
                var entryControl = bindable as ClearableEntry;
                if (entryControl != null)
                {
                    if (entryControl.ClearIconTapGestureRecognizer == null)
                    {
                        // Add TapGestureRecognizer to the Image.GestureRecognizter collection
                        entryControl.ClearIconTapGestureRecognizer = new TapGestureRecognizer
                        {
                            CommandParameter = newValue
                        };
                        entryControl.ClearImage.GestureRecognizers.Add(entryControl.ClearIconTapGestureRecognizer);
                    }
                    else
                    {
                        // Update TapGestureRecognizer CommandParameter
                        entryControl.ClearIconTapGestureRecognizer.CommandParameter = newValue;
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// ClearIcon CommandParameter
        /// </summary>
        public object ClearIconCommandParameter
        {
            // Reaches the tap only through ClearIconCommandParameterChanged, which copies it onto
            // ClearIconTapGestureRecognizer.
            get { return GetValue(ClearIconCommandParameterProperty); }
            set { SetValue(ClearIconCommandParameterProperty, value); }
        }

        #endregion

        #endregion properties

        #region BindableProperties

        /// <summary>
        /// Text Property 
        /// </summary>
        public static readonly BindableProperty EntryTextProperty = BindableProperty.Create("EntryText", typeof(string), typeof(ClearableEntry), string.Empty, BindingMode.TwoWay);

        /// <summary>
        /// Placeholder Property 
        /// </summary>
        public static readonly BindableProperty EntryPlaceholderProperty = BindableProperty.Create("EntryPlaceholder", typeof(string), typeof(ClearableEntry), string.Empty, BindingMode.TwoWay);

        /// <summary>
        /// EntryIcon
        /// </summary>
        public static readonly BindableProperty EntryIconProperty = BindableProperty.Create("EntryIcon", typeof(ImageSource), typeof(ClearableEntry), null, BindingMode.TwoWay);

        /// <summary>
        /// EntryIconOpacity
        /// </summary>
        public static readonly BindableProperty EntryIconOpacityProperty = BindableProperty.Create("EntryIconOpacity", typeof(double), typeof(ClearableEntry), 1.0d, BindingMode.TwoWay);

        /// <summary>
        /// EntryIsEnabledProperty
        /// </summary>
        public static readonly BindableProperty EntryIsEnabledProperty = BindableProperty.Create("EntryIsEnabled", typeof(bool), typeof(ClearableEntry), true, BindingMode.TwoWay);

        /// <summary>
        /// EntryKeyboard 
        /// </summary>
        public static readonly BindableProperty EntryKeyboardProperty = BindableProperty.Create("EntryKeyboard", typeof(Keyboard), typeof(ClearableEntry), Keyboard.Default, BindingMode.TwoWay);

        /// <summary>
        /// CompletedCommand Property 
        /// </summary>
        public static readonly BindableProperty CompletedCommandProperty = BindableProperty.Create("CompletedCommand", typeof(ICommand), typeof(ClearableEntry), null, BindingMode.TwoWay, null, CompletedCommandPropertyChanged);

        /// <summary>
        /// EntryIconCommand
        /// </summary>
        public static readonly BindableProperty EntryIconCommandProperty = BindableProperty.Create("EntryIconCommand", typeof(ICommand), typeof(ClearableEntry), null, BindingMode.TwoWay, null, EntryIconCommandChanged);

        /// <summary>
        /// EntryIconCommandParameter
        /// </summary>
        public static readonly BindableProperty EntryIconCommandParameterProperty = BindableProperty.Create("EntryIconCommandParameter", typeof(object), typeof(ClearableEntry), null, BindingMode.TwoWay, null, EntryIconCommandParameterChanged);

        /// <summary>
        /// FocusedCommand
        /// </summary>
        public static readonly BindableProperty FocusedCommandProperty = BindableProperty.Create("FocusedCommand", typeof(ICommand), typeof(ClearableEntry), null, BindingMode.TwoWay, null, FocusedCommandPropertyChanged);

        /// <summary>
        /// UnfocusedCommand
        /// </summary>
        public static readonly BindableProperty UnfocusedCommandProperty = BindableProperty.Create("UnfocusedCommand", typeof(ICommand), typeof(ClearableEntry), null, BindingMode.TwoWay, null, UnfocusedCommandPropertyChanged);

        /// <summary>
        /// Tag Property 
        /// </summary>
        public static readonly BindableProperty TagProperty = BindableProperty.Create("Tag", typeof(string), typeof(ClearableEntry), null, BindingMode.TwoWay);

        /// <summary>
        /// HasFocus Property 
        /// </summary>
        public static readonly BindableProperty HasFocusProperty = BindableProperty.Create("HasFocus", typeof(bool), typeof(ClearableEntry), false, BindingMode.TwoWay, null, HasFocusPropertyChanged);

        /// <summary>
        /// ClearIconCommand
        /// </summary>
        public static readonly BindableProperty ClearIconCommandProperty = BindableProperty.Create("ClearIconCommand", typeof(ICommand), typeof(ClearableEntry), null, BindingMode.TwoWay, null, ClearIconCommandChanged);

        /// <summary>
        /// ClearIconCommandParameter
        /// </summary>
        public static readonly BindableProperty ClearIconCommandParameterProperty = BindableProperty.Create("ClearIconCommandParameter", typeof(object), typeof(ClearableEntry), null, BindingMode.TwoWay, null, ClearIconCommandParameterChanged);
        #endregion BindableProperties
    }
}
