/*
 * Taps on AddImage go to one TapGestureRecognizer that the control owns and attaches in the
 * constructor. The two bindable properties do not read from that recognizer. Their change
 * callbacks copy each new value onto the recognizer's Command and CommandParameter, so a binding
 * takes effect without any tap handling here.
 */
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Quavilix.Sorbet.View.Controls
{
    /// <summary>
    /// The add button of the form designer's edit grids: tapping the image runs AddCommand with
    /// AddCommandParameter (the kind of thing to add).
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VisualElementAddStackLayout : StackLayout
    {
        private readonly TapGestureRecognizer _addImageTapGestureRecognizer = new TapGestureRecognizer();

        public VisualElementAddStackLayout()
        {
            InitializeComponent();

            // This must follow InitializeComponent, which creates AddImage. The recognizer itself
            // comes from the field initializer, so the property callbacks can reach it at any
            // time.
            AddImage.GestureRecognizers.Add(_addImageTapGestureRecognizer);
        }

        public static readonly BindableProperty AddCommandProperty =
            BindableProperty.Create(nameof(AddCommand), typeof(ICommand), typeof(VisualElementAddStackLayout), null,
                propertyChanged: (bindable, oldValue, newValue) => ((VisualElementAddStackLayout)bindable)._addImageTapGestureRecognizer.Command = (ICommand)newValue);

        public ICommand AddCommand
        {
            get => (ICommand)GetValue(AddCommandProperty);
            set => SetValue(AddCommandProperty, value);
        }

        public static readonly BindableProperty AddCommandParameterProperty =
            BindableProperty.Create(nameof(AddCommandParameter), typeof(object), typeof(VisualElementAddStackLayout), null,
                propertyChanged: (bindable, oldValue, newValue) => ((VisualElementAddStackLayout)bindable)._addImageTapGestureRecognizer.CommandParameter = newValue);

        public object AddCommandParameter
        {
            get => GetValue(AddCommandParameterProperty);
            set => SetValue(AddCommandParameterProperty, value);
        }
    }
}
