/*
 * Declares writing text to a named file asynchronously, completing with a bool.
 */
using System.Threading.Tasks;

namespace Quavilix.Sorbet.Service.Interfaces
{
    public interface IExternalFileService
    {
        Task<bool> WriteToFile(string filename, string text);
    }
}
