using System;
using System.Xml.Serialization;

namespace Quavilix.Sorbet.Model
{
    /// <summary>
    /// One document of a read report. A date is DateTime.MinValue when that step was not taken.
    /// </summary>
    [XmlType(Namespace = "http://www.vendor.example/Tasking", AnonymousType = true)]
    public class SmartDocReadReport
    {
        [XmlAttribute]
        public Guid XmlId { get; set; }

        [XmlAttribute]
        public DateTime DatePresented { get; set; }

        [XmlAttribute]
        public DateTime DateConfirmed { get; set; }

        [XmlAttribute]
        public string Notes { get; set; }
    }
}
