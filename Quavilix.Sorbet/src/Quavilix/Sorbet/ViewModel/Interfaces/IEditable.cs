/*
 * Exposes a settable flag that says whether the item can be edited.
 */
namespace Quavilix.Sorbet.ViewModel.Interfaces
{
    public interface IEditable
    {
        bool CanEdit { get; set; }
    }
}
