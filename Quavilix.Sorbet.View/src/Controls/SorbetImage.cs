/*
 * Extends the Xamarin.Forms Image with five bindable properties: original and inverted image
 * names, a highlight flag, a reference style id and tooltip text. Each CLR property only reads or
 * writes its BindableProperty through GetValue and SetValue, so each value can come from a
 * binding, a style or XAML. Nothing in this class reacts when these values change; it only stores
 * them.
 */
using System;


using Xamarin.Forms;
using System.Linq.Expressions;

namespace Quavilix.Sorbet.View.Controls
{
    public class SorbetImage : Image
    {
        /// <summary>
        /// The generic Create overload takes the property name from the lambda; the default is an
        /// empty string, binding is OneWay, and every validate, change and coerce callback is null.
        /// </summary>
        public static readonly BindableProperty OriginalImageProperty = BindableProperty.Create<SorbetImage, string>(p => p.OriginalImage, string.Empty, BindingMode.OneWay, null, null, null, null, null);
        public static readonly BindableProperty InvertedImageProperty = BindableProperty.Create<SorbetImage, string>(p => p.InvertedImage, string.Empty, BindingMode.OneWay, null, null, null, null, null);
        /// <summary>
        /// Unless it is set, AllowHighlight reads as false.
        /// </summary>
        public static readonly BindableProperty AllowHighlightProperty = BindableProperty.Create<SorbetImage, bool>(p => p.AllowHighlight, false, BindingMode.OneWay, null, null, null, null, null);
        public static readonly BindableProperty ReferenceStyleIdProperty = BindableProperty.Create<SorbetImage, string>(p => p.ReferenceStyleId, string.Empty, BindingMode.OneWay, null, null, null, null, null);
        public static readonly BindableProperty ToolTipTextProperty = BindableProperty.Create<SorbetImage, string>(p => p.ToolTipText, string.Empty, BindingMode.OneWay, null, null, null, null, null);

        public string OriginalImage
        {
            // Unless it is set, this returns string.Empty rather than null.
            get { return (string)GetValue(OriginalImageProperty); }
            set { SetValue(OriginalImageProperty, value); }
        }

        public string InvertedImage
        {
            get { return (string)GetValue(InvertedImageProperty); }
            set { SetValue(InvertedImageProperty, value); }
        }

        public bool AllowHighlight
        {
            get { return (bool)GetValue(AllowHighlightProperty); }
            set { SetValue(AllowHighlightProperty, value); }
        }

        public string ReferenceStyleId
        {
            get { return (string)GetValue(ReferenceStyleIdProperty); }
            set { SetValue(ReferenceStyleIdProperty, value); }
        }

        public string ToolTipText
        {
            get { return (string)GetValue(ToolTipTextProperty); }
            set { SetValue(ToolTipTextProperty, value); }
        }
    }
}
