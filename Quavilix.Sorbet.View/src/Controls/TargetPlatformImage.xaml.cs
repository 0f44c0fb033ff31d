/*
 * Hosts an image whose control type depends on the platform. Android, WinPhone and Windows get a
 * plain Image, and any other platform gets an FFImageLoading CachedImage. Each change to Source
 * runs SourcePropertyChanged, which builds a new control and puts it in Content in place of the
 * old one.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Quavilix.Sorbet.View.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TargetPlatformImage : ContentView
    {
        /// <summary>
        /// Source binds TwoWay by default, and the change callback runs only when the value
        /// actually changes.
        /// </summary>
        public static readonly BindableProperty SourceProperty = 
        BindableProperty.Create(nameof(Source), typeof(ImageSource), typeof(TargetPlatformImage), null, propertyChanged: SourcePropertyChanged, defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// If the new value is null or is not an ImageSource, a new empty control still replaces
        /// Content, so the previous image is cleared.
        /// </summary>
        private static void SourcePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var imageView = bindable as TargetPlatformImage;
            if (imageView != null)
            {
                // iOS and any platform not listed here fall through to the else branch.
                if (Device.OS == TargetPlatform.Android || Device.OS == TargetPlatform.WinPhone || Device.OS == TargetPlatform.Windows)
                {
                    var image = new Image();
                    var imageSource = newValue as ImageSource;
                    if (imageSource != null)
                        image.Source = imageSource;

                    imageView.Content = image;
                }
                else
                {
                    var image = new FFImageLoading.Forms.CachedImage();
                    var imageSource = newValue as ImageSource;
                    if (imageSource != null)
                        image.Source = imageSource;

                    imageView.Content = image;
                }
            }
        }

        public TargetPlatformImage()
        {
            InitializeComponent();
        }

        public ImageSource Source
        {
            get { return (ImageSource)GetValue(SourceProperty); }
            set { SetValue(SourceProperty, value); }
        }
    }
}
