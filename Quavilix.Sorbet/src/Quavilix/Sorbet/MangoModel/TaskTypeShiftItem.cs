using System;
using System.Xml.Serialization;

namespace Quavilix.Sorbet.MangoModel
{
    /// <summary>
    /// A task type (smart form) to be filled in, named by its XmlId.
    /// </summary>
    public class TaskTypeShiftItem : PatrolShiftItem
    {
        [XmlAttribute]
        public Guid TaskTypeXmlId { get; set; }
    }
}
