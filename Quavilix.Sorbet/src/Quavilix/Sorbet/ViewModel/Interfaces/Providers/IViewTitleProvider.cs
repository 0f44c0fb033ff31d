/*
 * Exposes a read-only string property, ViewTitle, for whatever implements it.
 */
namespace Quavilix.Sorbet.ViewModel.Interfaces.Providers
{
    public interface IViewTitleProvider
    {
        string ViewTitle { get; }
    }
}
