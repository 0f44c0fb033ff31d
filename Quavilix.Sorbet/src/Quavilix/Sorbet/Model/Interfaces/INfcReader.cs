/*
 * Declares a single asynchronous scan that completes with a string.
 */
using System.Threading.Tasks;

namespace Quavilix.Sorbet.Model.Interfaces
{
    public interface INfcReader
    {
        Task<string> ScanAsync();
    }
}
