/*
 * Returns a shift item view model from a helper of any type; the compiler infers T from the
 * argument.
 */
using ViewModel = Quavilix.Sorbet.ViewModel;

namespace Quavilix.Sorbet.Service.Interfaces
{
    public interface INextShiftItemService
    {
        ViewModel.ShiftItemBaseViewModel GetNextShiftItem<T>(T helper);
    }
}
