/*
 * Turns a StackLayout into a notification bar whose label and image show the bar's own Text,
 * TextColor and Source, bound once in the constructor. Command and CommandParameter feed one tap
 * recognizer on the whole bar, kept in the TapGestureRecognizer property; ImageCommand and
 * ImageCommandParameter feed the first recognizer on the image instead. TickerText scrolls by
 * dropping one leading character every 250 ms, then restores the earlier Text and clears itself.
 * IsVisibleWithAnimation fades the bar in or out over 1000 ms. The property-changed handlers
 * swallow every exception, except the visibility one.
 */
namespace Quavilix.Sorbet.View.Controls
{
    using System;
    using System.CodeDom.Compiler;
    using System.Windows.Input;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    public partial class NotificationBar : StackLayout
    {
        /// <summary>
        /// Text, TextColor and Source register no change handler: they reach the child views only
        /// through the bindings made in the constructor.
        /// </summary>
        public static readonly BindableProperty CommandProperty = BindableProperty.Create("Command", typeof(ICommand), typeof(NotificationBar), null, BindingMode.TwoWay, null, new BindableProperty.BindingPropertyChangedDelegate(NotificationBar.CommandPropertyChanged), null, null, null);
        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create("CommandParameter", typeof(object), typeof(NotificationBar), null, BindingMode.TwoWay, null, new BindableProperty.BindingPropertyChangedDelegate(NotificationBar.CommandParameterPropertyChanged), null, null, null);
        public static readonly BindableProperty TextProperty = BindableProperty.Create("Text", typeof(string), typeof(NotificationBar), null, BindingMode.OneWay, null, null, null, null, null);
        public static readonly BindableProperty TickerTextProperty = BindableProperty.Create("TickerText", typeof(string), typeof(NotificationBar), null, BindingMode.TwoWay, null, new BindableProperty.BindingPropertyChangedDelegate(NotificationBar.TickerTextPropertyChanged), null, null, null);
        public static readonly BindableProperty TextColorProperty = BindableProperty.Create("TextColor", typeof(Color), typeof(NotificationBar), Color.Default, BindingMode.OneWay, null, null, null, null, null);
        public static readonly BindableProperty SourceProperty = BindableProperty.Create("Source", typeof(ImageSource), typeof(NotificationBar), null, BindingMode.OneWay, null, null, null, null, null);
        public static readonly BindableProperty IsVisibleWithAnimationProperty = BindableProperty.Create("IsVisibleWithAnimation", typeof(bool), typeof(NotificationBar), false, BindingMode.TwoWay, null, new BindableProperty.BindingPropertyChangedDelegate(NotificationBar.IsVisibleWithAnimationPropertyChanged), null, null, null);
        public static readonly BindableProperty ImageCommandProperty = BindableProperty.Create("ImageCommand", typeof(ICommand), typeof(NotificationBar), null, BindingMode.TwoWay, null, new BindableProperty.BindingPropertyChangedDelegate(NotificationBar.ImageCommandPropertyChanged), null, null, null);
        public static readonly BindableProperty ImageCommandParameterProperty = BindableProperty.Create("ImageCommandParameter", typeof(object), typeof(NotificationBar), null, BindingMode.TwoWay, null, new BindableProperty.BindingPropertyChangedDelegate(NotificationBar.ImageCommandParameterPropertyChanged), null, null, null);

        public NotificationBar()
        {
            this.InitializeComponent();
            // With the label's BindingContext set to the bar, the path "Text" resolves against the
            // bar's own Text property. This has to come after InitializeComponent, which creates
            // the named child views.
            NotificationBarLabel.BindingContext = this;
            NotificationBarLabel.SetBinding(Label.TextProperty, "Text", BindingMode.Default, null, null);
            NotificationBarLabel.SetBinding(Label.TextColorProperty, "TextColor", BindingMode.Default, null, null);
            NotificationBarImage.BindingContext = this;
            NotificationBarImage.SetBinding(Image.SourceProperty, "Source", BindingMode.Default, null, null);
        }

        /// <summary>
        /// The bar's recognizer is created by whichever of Command or CommandParameter is set
        /// first, and the other reuses it, so the bar only gets one recognizer from these handlers.
        /// A null or non-command value leaves the old command on the recognizer.
        /// </summary>
        private static void CommandPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            try
            {
                NotificationBar element = bindable as NotificationBar;
                if ((element != null) && (newValue is ICommand))
                {
                    // Handlers add the recognizer to GestureRecognizers only when they create it
                    // here; an instance assigned to the property from outside gets its Command
                    // updated but is never added.
                    if (element.TapGestureRecognizer == null)
                    {
                        element.TapGestureRecognizer = new TapGestureRecognizer { Command = (ICommand) newValue };
                        element.GestureRecognizers.Add(element.TapGestureRecognizer);
                    }
                    else
                    {
                        element.TapGestureRecognizer.Command = (ICommand) newValue;
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Unlike Command, any value is forwarded here, null included. If the parameter comes
        /// first, the recognizer starts with a null Command until Command is set.
        /// </summary>
        private static void CommandParameterPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            try
            {
                NotificationBar element = bindable as NotificationBar;
                if (element != null)
                {
                    if (element.TapGestureRecognizer == null)
                    {
                        element.TapGestureRecognizer = new TapGestureRecognizer { CommandParameter = newValue };
                        element.GestureRecognizers.Add(element.TapGestureRecognizer);
                    }
                    else
                    {
                        element.TapGestureRecognizer.CommandParameter = newValue;
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Runs as async void, so each change to TickerText starts its own loop and returns at the
        /// first await. Example with "abc": Text shows "abc", then "bc" after 250 ms and "c" after
        /// 500 ms; the loop ends at about 750 ms and Text returns to what it was before.
        /// </summary>
        private static async void TickerTextPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            try
            {
                // A null TickerText throws here and is caught by the empty handler, so Text is not
                // touched.
                string newValueAsString = newValue.ToString();
                NotificationBar element = bindable as NotificationBar;
                // The earlier Text is captured before the ticker overwrites it, so the end of the
                // loop can put it back.
                string previousText = string.Empty;
                if (element != null)
                {
                    previousText = element.Text;
                    element.Text = newValueAsString;
                }
                // Each pass shows the current suffix and then shortens it by one character. An
                // empty string skips the loop entirely.
                while (newValueAsString.Length > 0)
                {
                    if (element != null)
                    {
                        element.Text = newValueAsString;
                    }
                    await System.Threading.Tasks.Task.Delay(250);
                    newValueAsString = newValueAsString.Substring(1);
                }
                // Clearing TickerText lets the same string, assigned again later, count as a
                // change and restart the ticker. Setting it to "" re-enters this handler: that
                // call blanks Text, skips the loop, and writes back the restored text.
                if (element != null)
                {
                    element.Text = previousText;
                    // With two-way binding, this empty value is also pushed back to the bound
                    // source.
                    element.TickerText = string.Empty;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Unlike the other handlers, this one has no try/catch, so an exception from bool.Parse or
        /// FadeTo is not swallowed here.
        /// </summary>
        private static async void IsVisibleWithAnimationPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            bool isVisible = bool.Parse(newValue.ToString());
            NotificationBar element = bindable as NotificationBar;
            if (element != null)
            {
                if (isVisible)
                {
                    // IsVisible is set before the fade-in so that the animation can be seen. The
                    // fade starts from the current Opacity, so a first show at the default opacity
                    // of 1 changes nothing visible.
                    element.IsVisible = true;
                    await element.FadeTo(1, 0x3e8u, null);
                }
                else
                {
                    // On hide the order is reversed: the fade runs to 0 first, and only then is
                    // the bar removed from layout.
                    await element.FadeTo(0, 0x3e8u, null);
                    element.IsVisible = false;
                }
            }
        }

        /// <summary>
        /// The image's recognizer is not stored anywhere; it is found as the first entry in the
        /// image's GestureRecognizers. If that entry is not a TapGestureRecognizer, the new command
        /// is dropped.
        /// </summary>
        private static void ImageCommandPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            try
            {
                NotificationBar element = bindable as NotificationBar;
                if ((element != null) && (newValue is ICommand))
                {
                    // An empty list means neither image handler has run yet, so the recognizer is
                    // created here with only the command set.
                    if (element.NotificationBarImage.GestureRecognizers.Count == 0)
                    {
                        TapGestureRecognizer recognizer = new TapGestureRecognizer { Command = (ICommand) newValue };
                        element.NotificationBarImage.GestureRecognizers.Add(recognizer);
                    }
                    else
                    {
                        TapGestureRecognizer recognizer2 = element.NotificationBarImage.GestureRecognizers[0] as TapGestureRecognizer;
                        if (recognizer2 != null)
                        {
                            recognizer2.Command = (ICommand) newValue;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Works like ImageCommandPropertyChanged, except that any value, null included, is passed
        /// to the first recognizer on the image.
        /// </summary>
        private static void ImageCommandParameterPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            try
            {
                NotificationBar element = bindable as NotificationBar;
                if (element != null)
                {
                    if (element.NotificationBarImage.GestureRecognizers.Count == 0)
                    {
                        TapGestureRecognizer recognizer = new TapGestureRecognizer { CommandParameter = newValue };
                        element.NotificationBarImage.GestureRecognizers.Add(recognizer);
                    }
                    else
                    {
                        TapGestureRecognizer recognizer2 = element.NotificationBarImage.GestureRecognizers[0] as TapGestureRecognizer;
                        if (recognizer2 != null)
                        {
                            recognizer2.CommandParameter = newValue;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        public ICommand Command
        {
            set
            {
                base.SetValue(CommandProperty, value);
            }
            get
            {
                return (ICommand) base.GetValue(CommandProperty);
            }
        }

        public object CommandParameter
        {
            set
            {
                base.SetValue(CommandParameterProperty, value);
            }
            get
            {
                return base.GetValue(CommandParameterProperty);
            }
        }

        public string Text
        {
            set
            {
                base.SetValue(TextProperty, value);
            }
            get
            {
                return (string) base.GetValue(TextProperty);
            }
        }

        /// <summary>
        /// Null until Command or CommandParameter is first set, after which the handlers keep it as
        /// the bar's single tap recognizer.
        /// </summary>
        public TapGestureRecognizer TapGestureRecognizer { get; set; }

        public string TickerText
        {
            set
            {
                base.SetValue(TickerTextProperty, value);
            }
            get
            {
                return (string) base.GetValue(TickerTextProperty);
            }
        }

        public Color TextColor
        {
            set
            {
                base.SetValue(TextColorProperty, value);
            }
            get
            {
                return (Color) base.GetValue(TextColorProperty);
            }
        }

        public ImageSource Source
        {
            set
            {
                base.SetValue(SourceProperty, value);
            }
            get
            {
                return (ImageSource) base.GetValue(SourceProperty);
            }
        }

        /// <summary>
        /// Setting this fades the bar in or out, while IsVisible shows or hides it at once. The
        /// default is false, so nothing runs at construction.
        /// </summary>
        public bool IsVisibleWithAnimation
        {
            set
            {
                base.SetValue(IsVisibleWithAnimationProperty, value);
            }
            get
            {
                return (bool) base.GetValue(IsVisibleWithAnimationProperty);
            }
        }

        public ICommand ImageCommand
        {
            set
            {
                base.SetValue(ImageCommandProperty, value);
            }
            get
            {
                return (ICommand) base.GetValue(ImageCommandProperty);
            }
        }

        public object ImageCommandParameter
        {
            set
            {
                base.SetValue(ImageCommandParameterProperty, value);
            }
            get
            {
                return base.GetValue(ImageCommandParameterProperty);
            }
        }
    }
}
