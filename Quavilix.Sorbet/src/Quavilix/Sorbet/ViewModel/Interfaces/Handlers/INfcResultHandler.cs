/*
 * Takes a Model.NfcResult through one void method and returns nothing to the caller.
 */
namespace Quavilix.Sorbet.ViewModel.Interfaces.Handlers
{
    public interface INfcResultHandler
    {
        void HandleNfcResult(Model.NfcResult nfcResult);
    }
}
