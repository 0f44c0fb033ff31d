namespace Quavilix.Sorbet.View.Controls
{
    using System;
    using System.IO;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    /// <summary>
    /// Represents the visual element editing interface for taking and storing images against an entity.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ImageCaptureVisualElementInlineEditView : StackLayout
    {
        /// <summary>
        /// Identifies the <see cref="SourceAsBase64String"/> bindable property.
        /// </summary>
        public static BindableProperty SourceAsBase64StringProperty = BindableProperty.Create<ImageCaptureVisualElementInlineEditView, string>(o => o.SourceAsBase64String, string.Empty, BindingMode.TwoWay, propertyChanged: OnSourceAsBase64StringChanged);

        /// <summary>
        /// Initializes a new instance of the <see cref="ImageCaptureVisualElementInlineEditView"/> class.
        /// </summary>
        public ImageCaptureVisualElementInlineEditView()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Gets or sets the source as base 64 string.
        /// </summary>
        public string SourceAsBase64String
        {
            get
            {
                // Yields null only when the value was explicitly set to null. Otherwise the
                // default is an empty string.
                return this.GetValue(SourceAsBase64StringProperty)?.ToString();
            }

            set
            {
                this.SetValue(SourceAsBase64StringProperty, value);
            }
        }

        /// <summary>
        /// Called when the source as base 64 string changes.
        /// </summary>
        /// <param name="bindable">Reference to the underlying bindable object.</param>
        /// <param name="oldvalue">Old property value.</param>
        /// <param name="newvalue">New property value.</param>
        private static void OnSourceAsBase64StringChanged(BindableObject bindable, string oldvalue, string newvalue)
        {
            if (bindable is ImageCaptureVisualElementInlineEditView databoundobject)
            {
                // Null or empty, including the default empty string, clears the image instead of
                // decoding.
                if (!string.IsNullOrEmpty(newvalue))
                {
                    // The factory runs each time the image opens its stream, so the text is
                    // decoded then rather than here, and each read gets a fresh stream. Text that
                    // is not valid base64 throws only at that point.
                    databoundobject.ImageCaptureImage.Source = ImageSource.FromStream(() => new MemoryStream(Convert.FromBase64String(newvalue)));
                }
                else
                {
                    databoundobject.ImageCaptureImage.Source = null;
                }
            }
        }
    }
}
