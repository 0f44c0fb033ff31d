/*
 * Exposes the PlaceOrder action to bindings as an ICommand, with an availability flag, a
 * parameterless run method, and label text and image strings.
 */
using System.Windows.Input;

namespace Quavilix.Sorbet.ViewModel.Interfaces.Commanders
{
    public interface IPlaceOrderCommander
    {
        ICommand PerformPlaceOrder { get; }
        bool CanExecutePlaceOrder { get; }
        void ExecutePlaceOrder();
        string PlaceOrderCommandText { get; }
        string PlaceOrderCommandImage { get; }
    }
}
