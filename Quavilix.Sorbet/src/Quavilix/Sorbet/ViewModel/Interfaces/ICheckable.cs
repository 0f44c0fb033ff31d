/*
 * Exposes a settable IsChecked flag for checkable items.
 */
namespace Quavilix.Sorbet.ViewModel.Interfaces
{
    public interface ICheckable
    {
        bool IsChecked { get; set; }
    }
}
