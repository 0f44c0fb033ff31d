/*
 * Declares read-only DateTime and DateTimeOffset values, so callers obtain time through an
 * interface.
 */
using System;

namespace Quavilix.Sorbet.Providers.Interfaces
{
    public interface IDateTimeProvider
    {
        DateTime DateTime { get; }

        DateTimeOffset DateTimeOffset { get; }
    }
}
