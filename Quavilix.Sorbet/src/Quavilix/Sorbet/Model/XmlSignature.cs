/*
 * Signature as a SIG element, with the type number in ST and the segments as repeated SEG
 * children.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Quavilix.Sorbet.Model
{
    [XmlType("SIG", Namespace="http://www.vendor.example/Tasking")]
    public class XmlSignature
    {
        [XmlAttribute("ST")]
        public int SignatureType { get; set; }

        [XmlElement("SEG")]
        public List<XmlSegment> Segments { get; set; }
    }
    
    /// <summary>
    /// Same shape and SIG name, but with no XML namespace.
    /// </summary>
    [XmlType("SIG")]
    public class XmlSignatureForReview
    {
        [XmlAttribute("ST")]
        public int SignatureType { get; set; }

        [XmlElement("SEG")]
        public List<XmlSegment> Segments { get; set; }
    }
}
