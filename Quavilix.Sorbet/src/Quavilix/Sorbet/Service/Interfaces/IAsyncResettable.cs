/*
 * Declares one asynchronous reset, awaited through the returned Task.
 */
using System.Threading.Tasks;

namespace Quavilix.Sorbet.Service.Interfaces
{
    public interface IAsyncResettable
    {
        Task ResetAsync();
    }
}
