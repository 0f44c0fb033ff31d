/*
 * Filter exchanged as XML, with every field an attribute in the Tasking XML namespace. Unlike
 * TaskingWorkloadFilter, it also carries a roster Guid and can be a document root.
 */
using System;
using System.Xml.Serialization;

namespace Quavilix.Sorbet.MangoModel
{
    [XmlType(AnonymousType = true, Namespace="http://www.vendor.example/Tasking")]
    [XmlRoot(Namespace="http://www.vendor.example/Tasking", IsNullable=false)]
    public class Filter
    {
        [XmlAttribute]
        public bool ScanValid { get; set; }

        [XmlAttribute]
        public string CustomerCode { get; set; }

        [XmlAttribute]
        public string CheckpointCode { get; set; }

        [XmlAttribute]
        public DateTime ScannedDateTime { get; set; }

        [XmlAttribute]
        public Guid RosterXmlId { get; set; }
    }
}
