using System;
using System.Xml.Serialization;

namespace Quavilix.Sorbet.MangoModel
{
    /// <summary>
    /// A visit to a checkpoint, named by its XmlId, as a step of a patrol.
    /// </summary>
    public class CheckpointShiftItem : PatrolShiftItem
    {
        [XmlAttribute]
        public Guid CheckPointXmlId { get; set; }
    }
}
