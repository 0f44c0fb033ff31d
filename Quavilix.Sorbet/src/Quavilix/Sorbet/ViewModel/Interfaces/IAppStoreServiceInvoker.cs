/*
 * Invokes the app store service through one void call.
 */
namespace Quavilix.Sorbet.ViewModel.Interfaces
{
    public interface IAppStoreServiceInvoker
    {
        void InvokeAppStoreService();
    }
}
