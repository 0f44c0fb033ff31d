using System.Collections.Generic;

namespace Quavilix.Sorbet.Model
{
    /// <summary>
    /// Errors is read only when Success is false.
    /// </summary>
    public class RosterDataResult
    {
        public bool Success { get; set; }

        public List<string> Errors { get; set; }
    }
}
