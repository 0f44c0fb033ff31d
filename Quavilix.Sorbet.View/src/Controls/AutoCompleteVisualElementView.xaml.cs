/*
 * Hosts a Telerik autocomplete control and passes the user's picks to a view model that implements
 * IValuePairSelectedCommander. A chosen suggestion is sent straight to that view model. When the
 * box loses focus, the typed text goes to the view model instead. Tapping a suggestion row hides
 * the list, then calls the control's SelectItem method through reflection; the constructor looks
 * that method up once.
 */
using System;
using System.Reflection;
using Quavilix.Sorbet.ViewModel;
using Quavilix.Sorbet.ViewModel.Interfaces.Commanders;
using Telerik.XamarinForms.Input;
using Telerik.XamarinForms.Input.AutoComplete;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Quavilix.Sorbet.View.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AutoCompleteVisualElementView : StackLayout
    {
        /// <summary>
        /// Stays null if the lookup finds no method or throws, and then tapping a row only hides
        /// the suggestion list.
        /// </summary>
        private readonly MethodInfo _selectItemMethod;

        public AutoCompleteVisualElementView()
        {
            InitializeComponent();

            try
            {
                // DeclaredOnly restricts the search to a SelectItem declared on the control's
                // runtime type itself; more than one overload would throw, which the catch
                // handles.
                _selectItemMethod = ValuePairsAutoComplete.GetType()
                    .GetMethod("SelectItem", BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Static);
            }
            catch (Exception ex)
            {
                ex.Tag();
            }
        }

        private void RadAutoCompleteView_OnSuggestionItemSelected(object sender, SuggestionItemSelectedEventArgs e)
        {
            // Both checks must pass, so a binding context without the commander interface or any
            // other item type is ignored.
            if (BindingContext is IValuePairSelectedCommander viewModel &&
                e.DataItem is ValuePairViewModel valuePair)
            {
                viewModel.ExecuteValuePairSelected(valuePair);
            }
        }

        private void VisualElement_OnUnfocused(object sender, FocusEventArgs e)
        {
            if (sender is RadAutoCompleteView radAutoComplete &&
                BindingContext is IValuePairSelectedCommander viewModel)
            {
                // Hands whatever text is in the box to the view model, which resolves it to a
                // value pair.
                viewModel.SelectValuePairBasedOnValue(radAutoComplete.SearchText);
            }
        }

        /// <summary>
        /// Force the enduser to select a value from the _suggestion list_
        ///
        /// This prevents typing a value into the searchbox and not having the value accepted by the viewmodels.
        /// </summary>
        private void TapGestureRecognizer_OnTapped(object sender, EventArgs e)
        {
            try
            {
                ValuePairsAutoComplete.HideSuggestions();

                if (sender is Grid grid &&
                    grid.BindingContext is ValuePairViewModel valuePairViewModel &&
                    _selectItemMethod != null)
                {
                    // Passes the tapped row's view model as the single argument, so the selection
                    // goes through the control's own selection logic.
                    _selectItemMethod.Invoke(ValuePairsAutoComplete, new object[] { valuePairViewModel });
                }
            }
            catch (Exception ex)
            {
                ex.Tag();
            }
        }
    }
}
