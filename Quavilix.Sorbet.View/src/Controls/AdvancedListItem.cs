using Xamarin.Forms;

namespace Quavilix.Sorbet.View.Controls
{
    /// <summary>
    /// A BaseControl list item whose icon shows only while its Source names an image file
    /// (BaseControl.SourceChanged sets IconIsVisible).
    /// </summary>
    public class AdvancedListItem : BaseControl
    {
        public static readonly BindableProperty IconIsVisibleProperty =
            BindableProperty.Create(nameof(IconIsVisible), typeof(bool), typeof(AdvancedListItem), true);

        public bool IconIsVisible
        {
            get => (bool)GetValue(IconIsVisibleProperty);
            set => SetValue(IconIsVisibleProperty, value);
        }
    }
}
