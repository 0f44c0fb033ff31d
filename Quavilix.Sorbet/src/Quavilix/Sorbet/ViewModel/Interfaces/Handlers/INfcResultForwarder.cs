/*
 * Passes a Model.NfcResult onward through one void method that returns nothing.
 */
namespace Quavilix.Sorbet.ViewModel.Interfaces.Handlers
{
    public interface INfcResultForwarder
    {
        void ForwardNfcResult(Model.NfcResult nfcResult);
    }
}
