/*
 * Shows a picture held as Base64 text: setting the bindable string decodes it into the
 * ImageCaptureImage element's source, and a null or empty value clears the picture.
 */
using System;
using System.IO;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Quavilix.Sorbet.View.Controls
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ImageCaptureVisualElementView : StackLayout
	{
		/// <summary>
		/// String as a Base64 string
		/// </summary>
		public static BindableProperty SourceAsBase64StringProperty = BindableProperty.Create<ImageCaptureVisualElementView, string>(o => 
			o.SourceAsBase64String, string.Empty, propertyChanged: OnSourceAsBase64StringChanged);

		/// <summary>
		/// String as a Base64 string
		/// </summary>
		public string SourceAsBase64String
		{
			// The stored default is string.Empty, so an unset view returns an empty string.
			get { return GetValue(SourceAsBase64StringProperty).ToString(); }
			set { SetValue(SourceAsBase64StringProperty, value); }
		}

		private static void OnSourceAsBase64StringChanged(BindableObject bindable, string oldvalue, string newvalue)
		{
			var visualView = bindable as ImageCaptureVisualElementView;

			if (visualView != null)
			{
				if (!string.IsNullOrEmpty(newvalue))
				{
					// The Base64 text is decoded only when the image opens the stream, not when
					// the property changes.
					visualView.ImageCaptureImage.Source = ImageSource.FromStream(() => new MemoryStream(Convert.FromBase64String(newvalue)));
				}
				else
				{
					visualView.ImageCaptureImage.Source = null;
				}
			}
		}

		public ImageCaptureVisualElementView()
		{
			// Builds ImageCaptureImage from the XAML, which the change handler assigns to.
			InitializeComponent();
		}
	}
}
