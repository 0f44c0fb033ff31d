/*
 * A VideoSource that holds its location as a string bindable property rather than a System.Uri,
 * defaulting to null.
 */
using System;

namespace Quavilix.Sorbet.View.Controls
{
    public class UriVideoSource : VideoSource
    {
        public static readonly Xamarin.Forms.BindableProperty UriProperty = Xamarin.Forms.BindableProperty.Create("Uri", typeof(string), typeof(UriVideoSource), null);

        public string Uri
        {
            get => (string)GetValue(UriProperty);
            set => SetValue(UriProperty, value);
        }
    }
}
