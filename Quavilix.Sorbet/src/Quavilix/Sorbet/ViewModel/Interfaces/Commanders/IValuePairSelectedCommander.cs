/*
 * Value-pair selection command whose execute method takes a ValuePairViewModel; a second method
 * selects a pair from a plain string value instead.
 */
using System.Windows.Input;

namespace Quavilix.Sorbet.ViewModel.Interfaces.Commanders
{
    public interface IValuePairSelectedCommander
    {
        ICommand PerformValuePairSelected { get; }

        bool CanExecuteValuePairSelected { get; }

        void ExecuteValuePairSelected(ValuePairViewModel valuePairViewModel);

        void SelectValuePairBasedOnValue(string value);
    }
}
