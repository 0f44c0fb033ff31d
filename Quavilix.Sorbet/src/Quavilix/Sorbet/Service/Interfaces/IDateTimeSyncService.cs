/*
 * Declares read-only checks for automatic date-time and automatic time-zone settings.
 */
namespace Quavilix.Sorbet.Service.Interfaces
{
    public interface IDateTimeSyncService
    {
        bool IsAutoDateTimeEnabled { get; }
        bool IsAutoTimeZoneEnabled { get; }
    }
}
