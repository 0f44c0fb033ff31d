/*
 * Picks a template per item: the advanced one when the item is a TaskTypeStepEditViewModel whose
 * TaskTypeEditViewModel has AdvancedNavigation set, and the basic one otherwise.
 */
using Xamarin.Forms;
using Quavilix.Sorbet.ViewModel;

namespace Quavilix.Sorbet.View.Controls.DataTemplates {
    public class NavigationEditDataTemplateSelector : DataTemplateSelector {
        public DataTemplate BasicNavigationEditTemplate { get; set; }
        public DataTemplate AdvancedNavigationEditTemplate { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container) {
            if (item is TaskTypeStepEditViewModel taskTypeStepEditViewModel && taskTypeStepEditViewModel.TaskTypeEditViewModel.AdvancedNavigation) {
                return AdvancedNavigationEditTemplate;
            }

            // Fallback for every other item, including null and other types.
            return BasicNavigationEditTemplate;
        }
    }
}
