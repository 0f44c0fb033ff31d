/*
 * Applies the toolbar through one parameterless void call.
 */
namespace Quavilix.Sorbet.Service.Interfaces
{
    public interface IToolbarService
    {
        void SetToolbar();
    }
}
