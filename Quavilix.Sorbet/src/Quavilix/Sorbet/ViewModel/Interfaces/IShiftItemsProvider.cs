/*
 * Exposes the list of shift item view models through a get-only property.
 */
using System.Collections.Generic;

namespace Quavilix.Sorbet.ViewModel.Interfaces
{
    public interface IShiftItemsProvider
    {
        List<ShiftItemBaseViewModel> ShiftItems { get; }
    }
}
