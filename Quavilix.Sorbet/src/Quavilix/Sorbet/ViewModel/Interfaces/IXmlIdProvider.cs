/*
 * Exposes a read-only Guid identifier.
 */
using System;

namespace Quavilix.Sorbet.ViewModel.Interfaces
{
    public interface IXmlIdProvider
    {
        Guid XmlId { get; }
    }
}
