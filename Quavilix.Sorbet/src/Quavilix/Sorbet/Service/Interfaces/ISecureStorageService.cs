/*
 * Saves and retrieves string values by string key, with a settable Created flag.
 */
namespace Quavilix.Sorbet.Service.Interfaces
{
    public interface ISecureStorageService
    {
        void Save(string key, string value);

        string Retrieve(string key);

        bool Created { get; set; }
    }
}
