/*
 * Picks a template by platform, not by item. iOS gets iOSTemplate, and every other platform,
 * Android included, gets WinPhoneTemplate.
 */
using Quavilix.Sorbet.ViewModel;
using Xamarin.Forms;

namespace Quavilix.Sorbet.View.Controls
{
    public class TargetPlatformDataTemplateSelector : DataTemplateSelector
    {
        public DataTemplate WinPhoneTemplate { get; set; }
        public DataTemplate iOSTemplate { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // The item and container are ignored, and an unset template property is returned as
            // null.
            switch (Device.OS)
            {
                case TargetPlatform.iOS:
                    return this.iOSTemplate;

                default:
                    return this.WinPhoneTemplate;
            }
        }
    }
}
