/*
 * A Frame-based control that carries bindable colours, a command and its parameter, text colour,
 * font size and an image source. Most properties are registered through CreateWithCheck, which
 * checks each default value against the declared type and then registers a one-way property.
 * Source is registered directly, with two-way binding and a change callback that shows or hides an
 * AdvancedListItem's icon. The CLR properties only wrap GetValue and SetValue, so all values live
 * in the bindable property store.
 */
using System;
using System.Reflection;
using Xamarin.Forms;
using System.Windows.Input;
using Color = Xamarin.Forms.Color;

namespace Quavilix.Sorbet.View.Controls
{
    public class BaseControl : Frame
    {
        /// <summary>
        /// Static field initializers run in textual order when the type is first initialized, so a
        /// default rejected by CreateWithCheck surfaces as a TypeInitializationException.
        /// </summary>
        public static readonly BindableProperty MouseUpColorProperty = CreateWithCheck("MouseUpColor", typeof(Color), typeof(BaseControl), default(Color));

        public static readonly BindableProperty MouseDownColorProperty = CreateWithCheck("MouseDownColor", typeof(Color), typeof(BaseControl), default(Color));

        public static readonly BindableProperty CommandProperty = CreateWithCheck("Command", typeof(ICommand), typeof(BaseControl), null);

        public static readonly BindableProperty CommandParameterProperty = CreateWithCheck("CommandParameter", typeof(object), typeof(BaseControl), null);

        public static readonly BindableProperty TextColorProperty = CreateWithCheck("TextColor", typeof(Color), typeof(BaseControl), default(Color));

        /// <summary>
        /// The default must be a boxed double. The int literal 0 would fail the IsInstanceOfType
        /// check in CreateWithCheck, because a boxed int is not a double.
        /// </summary>
        public static readonly BindableProperty FontSizeProperty = CreateWithCheck("FontSize", typeof(double), typeof(BaseControl), (double)0);

        /// <summary>
        /// Wraps BindableProperty.Create and fixes the mode to OneWay, with no validation, change
        /// or coercion callbacks.
        /// </summary>
        private static BindableProperty CreateWithCheck(string propertyName, Type returnType, Type declaringType, object defaultValue = null)
        {
            // Rejects a null default for a non-nullable value type such as Color, because the
            // getters unbox the stored value with casts like (Color), which fail on null.
            // Reference types and Nullable<T> may default to null.
            if (defaultValue == null && Nullable.GetUnderlyingType(returnType) == null && returnType.GetTypeInfo().IsValueType)
            {
                throw new ArgumentException(string.Format("Not a valid default value : {0}", propertyName), nameof(defaultValue));
            }

            // The boxed default must match the declared type as IsInstanceOfType judges it, so no
            // numeric widening applies.
            if (defaultValue != null && !returnType.IsInstanceOfType(defaultValue))
            {
                throw new ArgumentException(string.Format("Default value did not match return type : {0}", propertyName), nameof(defaultValue));
            }
            return BindableProperty.Create(propertyName, returnType, declaringType, defaultValue, BindingMode.OneWay, null, null, null, null);
        }

        public Color MouseUpColor
        {
            get
            {
                return (Color)GetValue(MouseUpColorProperty);
            }
            set
            {
                SetValue(MouseUpColorProperty, value);
            }
        }

        public Color MouseDownColor
        {
            get
            {
                return (Color)GetValue(MouseDownColorProperty);
            }
            set
            {
                SetValue(MouseDownColorProperty, value);
            }
        }

        public ICommand Command
        {
            get
            {
                return (ICommand)GetValue(CommandProperty);
            }
            set
            {
                SetValue(CommandProperty, value);
            }
        }

        public object CommandParameter
        {
            get
            {
                return GetValue(CommandParameterProperty);
            }
            set
            {
                SetValue(CommandParameterProperty, value);
            }
        }

        public Color TextColor
        {
            get
            {
                return (Color)GetValue(TextColorProperty);
            }
            set
            {
                SetValue(TextColorProperty, value);
            }
        }

        public double FontSize
        {
            get
            {
                return (double)GetValue(FontSizeProperty);
            }
            set
            {
                SetValue(FontSizeProperty, value);
            }
        }

        public static readonly BindableProperty SourceProperty = BindableProperty.Create("Source", typeof(ImageSource), typeof(BaseControl), default(ImageSource), BindingMode.TwoWay, null, new BindableProperty.BindingPropertyChangedDelegate(SourceChanged));

        /// <summary>
        /// Only a non-null FileImageSource set on an AdvancedListItem has an effect. A null or
        /// empty File hides the icon, and any other file name shows it. Null and other image source
        /// kinds leave IconIsVisible as it was.
        /// </summary>
        private static void SourceChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var imageSource = newValue as ImageSource;

            if (imageSource != null)
            {
                var listView = bindable as AdvancedListItem;

                if (listView != null)
                {
                    var fileImageSource = newValue as FileImageSource;

                    if (fileImageSource != null)
                    {
                        listView.IconIsVisible = !string.IsNullOrEmpty(fileImageSource.File);
                    }
                }
            }
        }

        public ImageSource Source
        {
            get 
            { 
                return (ImageSource)GetValue(SourceProperty); 
            }
            set 
            { 
                SetValue(SourceProperty, value); 
            }
        }

  
    }
}
