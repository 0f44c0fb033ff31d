using System;
using System.Collections.Generic;

namespace Quavilix.Sorbet.Model
{
    /// <summary>
    /// Body of POST /api/rosterstatuschange. Request holds the name of a Request value
    /// ("Accept", "Reject", "ShiftStart" or "ShiftEnd"), applied to every roster listed.
    /// </summary>
    public class RosterStatusChangeRequest
    {
        public string Request { get; set; }

        public List<Guid> RosterXmlIds { get; set; }

        public Gps Gps { get; set; }
    }
}
