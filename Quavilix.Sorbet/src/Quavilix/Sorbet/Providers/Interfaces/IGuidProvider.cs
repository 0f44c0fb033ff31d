/*
 * Declares two read-only Guid values: a current one and one for signature values.
 */
using System;

namespace Quavilix.Sorbet.Providers.Interfaces
{
    public interface IGuidProvider
    {
        Guid CurrentGuid { get; }
        Guid SignatureValueGuid { get; }
    }
}
