/*
 * Checks an XML string and returns whether it is valid.
 */
namespace Quavilix.Sorbet.Service.Interfaces
{
    public interface IXmlValidatorService
    {
        bool IsValid(string xml);
    }
}
