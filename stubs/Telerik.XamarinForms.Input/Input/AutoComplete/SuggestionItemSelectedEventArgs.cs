// Stand-in for Telerik UI for Xamarin's SuggestionItemSelectedEventArgs: which item the user
// picked from a RadAutoCompleteView's suggestions.
using System;

namespace Telerik.XamarinForms.Input.AutoComplete
{
    public class SuggestionItemSelectedEventArgs : EventArgs
    {
        public SuggestionItemSelectedEventArgs(object dataItem)
        {
            DataItem = dataItem;
        }

        public object DataItem { get; }
    }
}
