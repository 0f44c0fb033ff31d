using System;
using System.Xml.Serialization;

namespace Quavilix.Sorbet.MangoModel
{
    /// <summary>
    /// A step of a patrol. Consecutive items with the same PatrolIdentifier form one round of the
    /// patrol named by PatrolXmlId.
    /// </summary>
    public class PatrolShiftItem : ShiftItem
    {
        [XmlAttribute]
        public Guid PatrolXmlId { get; set; }

        [XmlAttribute]
        public int PatrolIdentifier { get; set; }
    }
}
