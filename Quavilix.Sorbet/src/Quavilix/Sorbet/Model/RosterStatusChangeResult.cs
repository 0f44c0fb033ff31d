using System;
using System.Collections.Generic;

namespace Quavilix.Sorbet.Model
{
    /// <summary>
    /// One result per roster of a status change request. Errors is read only when Success is
    /// false.
    /// </summary>
    public class RosterStatusChangeResult
    {
        public Guid RosterXmlId { get; set; }

        public bool Success { get; set; }

        public List<string> Errors { get; set; }
    }
}
