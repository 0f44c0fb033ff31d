/*
 * Holds the Guid of the checked shift item, readable and settable.
 */
using System;

namespace Quavilix.Sorbet.ViewModel.Interfaces
{
    public interface ICheckedShiftItemXmlIdProvider
    {
        Guid CheckedShiftItemXmlId { get; set; }
    }
}
