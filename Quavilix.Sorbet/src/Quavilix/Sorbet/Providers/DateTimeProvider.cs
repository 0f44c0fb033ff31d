/*
 * Supplies the current local time through IDateTimeProvider; each property read calls DateTime.Now
 * or DateTimeOffset.Now afresh, so two reads can differ.
 */
using System;
using Quavilix.Sorbet.Providers.Interfaces;

namespace Quavilix.Sorbet.Providers
{
    public class DateTimeProvider : IDateTimeProvider
    {
        public DateTime DateTime
        {
            get { return System.DateTime.Now; }
        }

        public DateTimeOffset DateTimeOffset
        {
            get { return System.DateTimeOffset.Now; }
        }
    }
}
