/*
 * Exposes a settable flag that says whether the item can be removed.
 */
namespace Quavilix.Sorbet.ViewModel.Interfaces
{
    public interface IRemovable
    {
        bool CanRemove { get; set; }
    }
}
