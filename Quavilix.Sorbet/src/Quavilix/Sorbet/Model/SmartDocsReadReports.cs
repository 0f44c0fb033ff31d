using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Quavilix.Sorbet.Model
{
    /// <summary>
    /// Root sent with the SmartDocsReadReport call: what was read and confirmed for one roster.
    /// </summary>
    [XmlType(Namespace = "http://www.vendor.example/Tasking", AnonymousType = true)]
    [XmlRoot(Namespace = "http://www.vendor.example/Tasking", IsNullable = false)]
    public class SmartDocsReadReports
    {
        [XmlAttribute]
        public Guid RosterXmlId { get; set; }

        [XmlElement("SmartDocReadReport")]
        public List<SmartDocReadReport> SmartDocReadReport { get; set; }
    }
}
