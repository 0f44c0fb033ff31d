/*
 * One signature segment, with its text carried in the LNE attribute.
 */
using System.Xml.Serialization;

namespace Quavilix.Sorbet.Model
{
    public class XmlSegment
    {
        [XmlAttribute("LNE")]
        public string Line { get; set; }
    }
}
