/*
 * Forwards choices from a Telerik autocomplete control to the binding context, but only when that
 * context implements IValuePairSelectedCommander. A picked suggestion goes over as a value pair,
 * and text left in the box on losing focus goes over as a value to match.
 */
using Quavilix.Sorbet.ViewModel.Interfaces.Commanders;
using Telerik.XamarinForms.Input;
using Telerik.XamarinForms.Input.AutoComplete;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Quavilix.Sorbet.View.Controls
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AutoCompleteVisualElementInlineEditView : StackLayout
	{
		public AutoCompleteVisualElementInlineEditView()
		{
			InitializeComponent();
		}
		
		private void RadAutoCompleteView_OnSuggestionItemSelected(object sender, SuggestionItemSelectedEventArgs e)
		{
			// Suggestions that are not ValuePairViewModel items are ignored.
			if (BindingContext is IValuePairSelectedCommander commander && e.DataItem is ViewModel.ValuePairViewModel valuePairViewModel)
			{
				commander.ExecuteValuePairSelected(valuePairViewModel);
			}
		}

		private void VisualElement_OnUnfocused(object sender, FocusEventArgs e)
		{
			var radAutoCompleteView = (sender as RadAutoCompleteView);

			if (radAutoCompleteView == null)
			{
				return;
			}

			var viewModel = BindingContext as IValuePairSelectedCommander;

			// Passes the raw search text, so typed text can still select a pair when no suggestion
			// was picked.
			viewModel?.SelectValuePairBasedOnValue(radAutoCompleteView.SearchText);
		}
	}
}
