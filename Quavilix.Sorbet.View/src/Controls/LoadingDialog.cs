/*
 * A bindable view with no content of its own that drives the shared Acr.UserDialogs loading popup.
 * Setting IsVisible to true shows the popup with Text as its caption, and setting it to false
 * hides it. Text is read only when IsVisible turns true, so set it first, because changing it
 * later does not update a popup already shown.
 */
using Acr.UserDialogs;
using Xamarin.Forms;

namespace Quavilix.Sorbet.View.Controls
{
    public class LoadingDialog : Xamarin.Forms.View
    {
        // Using a BindableProperty as the backing store for IsVisible. This enables animation, styling, binding, etc...
        public static readonly BindableProperty IsVisibleProperty =
            BindableProperty.Create("IsVisible", typeof(bool), typeof(LoadingDialog), false, BindingMode.TwoWay,
                propertyChanged: IsVisibleChanged);

        // Using a BindableProperty as the backing store for Text. This enables animation, styling, binding, etc...
        public static readonly BindableProperty TextProperty =
            BindableProperty.Create("Text", typeof(string), typeof(LoadingDialog), null);

        public static void Init()
        {
        }

        private static void IsVisibleChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // newValue is the boxed bool stored by the property, and parsing its string form gives
            // back the same value.
            if (bool.Parse(newValue.ToString()))
            {
                if (bindable is LoadingDialog loadingDialog)
                {
                    UserDialogs.Instance?.ShowLoading(loadingDialog.Text);
                }
                else
                {
                    UserDialogs.Instance?.ShowLoading();
                }
            }
            else
            {
                UserDialogs.Instance?.HideLoading();
            }
        }

        /// <summary>
        /// It has the same name as the inherited VisualElement.IsVisible and hides it, so it is
        /// backed by this class's own bindable property, not the base one.
        /// </summary>
        public bool IsVisible
        {
            get => (bool)GetValue(IsVisibleProperty);
            set => SetValue(IsVisibleProperty, value);
        }

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }
    }
}
