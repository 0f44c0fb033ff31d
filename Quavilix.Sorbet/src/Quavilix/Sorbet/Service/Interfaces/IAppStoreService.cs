/*
 * Declares opening the store listing and checking whether an update is required.
 */
namespace Quavilix.Sorbet.Service.Interfaces
{
    public interface IAppStoreService
    {
        void LaunchStoreListing();

        bool UpdateRequired();
    }
}
