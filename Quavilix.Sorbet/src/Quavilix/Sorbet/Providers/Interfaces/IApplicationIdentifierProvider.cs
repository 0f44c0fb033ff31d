/*
 * Exposes the application identifier as a plain int rather than the ApplicationIdentifier
 * enumeration.
 */
namespace Quavilix.Sorbet.Providers.Interfaces
{
    public interface IApplicationIdentifierProvider
    {
        int ApplicationIdentifier { get; }
    }
}
