/*
 * A StackLayout control defined in compiled XAML that exposes a bindable command and a bindable
 * command parameter and forwards both to one tap recognizer on PopulateImage. Both change
 * callbacks share the PopulateImageTapGestureRecognizer property. Whichever value arrives first
 * creates the recognizer and adds it to PopulateImage. Later changes only update the recognizer's
 * Command or CommandParameter, so the two properties can be bound in either order.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Quavilix.Sorbet.View.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VisualElementPopulateStackLayout : StackLayout
    {
        public VisualElementPopulateStackLayout()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Null until the first command or parameter change; while it is non-null, both callbacks
        /// reuse it instead of adding another recognizer to PopulateImage.
        /// </summary>
        public TapGestureRecognizer PopulateImageTapGestureRecognizer { get; set; }

        /// <summary>
        /// Default binding mode is TwoWay, and every change runs PopulateCommandChanged.
        /// </summary>
        public static readonly BindableProperty PopulateCommandProperty =
            BindableProperty.Create("PopulateCommand", typeof(System.Windows.Input.ICommand), typeof(VisualElementPopulateStackLayout), defaultValue: null, defaultBindingMode: BindingMode.TwoWay, propertyChanged: PopulateCommandChanged);
        public System.Windows.Input.ICommand PopulateCommand
        {
            get
            {
                return ((System.Windows.Input.ICommand)GetValue(PopulateCommandProperty));
            }
            set
            {
                SetValue(PopulateCommandProperty, value);
            }
        }
        public static void PopulateCommandChanged(BindableObject bindable, object oldValue, object newValue)
        {
            try
            {
                var command = newValue as System.Windows.Input.ICommand;
                // A null or non-command value is skipped, so the recognizer keeps whatever Command
                // it already had.
                if (command != null)
                {
                    var tile = bindable as VisualElementPopulateStackLayout;
                    if (tile != null)
                    {
                        // For example, if the parameter was bound first, the recognizer already
                        // exists with its CommandParameter set, and only Command is assigned here.
                        if (tile.PopulateImageTapGestureRecognizer == null)
                        {
                            tile.PopulateImageTapGestureRecognizer = new TapGestureRecognizer() { Command = command };
                            tile.PopulateImage.GestureRecognizers.Add(tile.PopulateImageTapGestureRecognizer);
                        }
                        else
                            tile.PopulateImageTapGestureRecognizer.Command = command;
                    }
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Works like PopulateCommandChanged but has no null check, so a null parameter is passed
        /// through and clears CommandParameter.
        /// </summary>
        private static void PopulateCommandParameterChanged(BindableObject bindable, object oldValue, object newValue)
        {
            try
            {
                var tile = bindable as VisualElementPopulateStackLayout;
                if (tile != null)
                {
                    if (tile.PopulateImageTapGestureRecognizer == null)
                    {
                        tile.PopulateImageTapGestureRecognizer = new TapGestureRecognizer() { CommandParameter = newValue };
                        tile.PopulateImage.GestureRecognizers.Add(tile.PopulateImageTapGestureRecognizer);
                    }
                    else
                        tile.PopulateImageTapGestureRecognizer.CommandParameter = newValue;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Default binding mode is TwoWay, and every change is routed to
        /// PopulateCommandParameterChanged.
        /// </summary>
        public static readonly BindableProperty PopulateCommandParameterProperty =
            BindableProperty.Create("PopulateCommandParameter", typeof(Object), typeof(VisualElementPopulateStackLayout), defaultValue: null, defaultBindingMode: BindingMode.TwoWay, propertyChanged: PopulateCommandParameterChanged);
        public Object PopulateCommandParameter
        {
            get
            {
                return GetValue(PopulateCommandParameterProperty);
            }
            set
            {
                SetValue(PopulateCommandParameterProperty, value);
            }
        }



    }
}
