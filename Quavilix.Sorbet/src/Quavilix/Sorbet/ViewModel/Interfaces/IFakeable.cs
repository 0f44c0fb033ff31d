/*
 * Exposes a settable IsFake flag on an item.
 */
namespace Quavilix.Sorbet.ViewModel.Interfaces
{
    public interface IFakeable
    {
        bool IsFake { get; set; }
    }
}
