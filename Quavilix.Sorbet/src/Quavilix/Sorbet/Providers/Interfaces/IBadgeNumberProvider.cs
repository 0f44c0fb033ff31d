/*
 * Declares a readable and writable integer badge number.
 */
namespace Quavilix.Sorbet.Providers.Interfaces
{
    public interface IBadgeNumberProvider
    {
        int BadgeNumber { get; set; }
    }
}
