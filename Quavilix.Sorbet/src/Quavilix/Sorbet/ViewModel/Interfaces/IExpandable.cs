/*
 * Exposes a settable flag for the item's expanded state.
 */
namespace Quavilix.Sorbet.ViewModel.Interfaces
{
    public interface IExpandable
    {
        bool IsExpanded { get; set; }
    }
}
