using System.Collections.Generic;
using System.Xml.Serialization;

namespace Quavilix.Sorbet.Model
{
    /// <summary>
    /// The SmartDocs element of a Tasking: one SmartDoc child per document. Like the other
    /// children of a Tasking (e.g. TaskingWorkloadOptions) it names no namespace of its own, so
    /// its children are read in the Tasking namespace.
    /// </summary>
    [XmlType(AnonymousType = true)]
    public class SmartDocs
    {
        [XmlElement("SmartDoc")]
        public List<SmartDoc> SmartDoc { get; set; }
    }
}
