/*
 * Declares one call that returns a MemoryInfo.
 */
using Quavilix.Sorbet.Model;

namespace Quavilix.Sorbet.Service.Interfaces
{
    public interface IMemoryService
    {
        MemoryInfo GetInfo();
    }
}
