using System;
using System.Xml.Serialization;
using SQLite.Net.Attributes;

namespace Quavilix.Sorbet.MangoModel
{
    /// <summary>
    /// A patrol of the tasking (Tasking.Patrols); its shift items name it by PatrolXmlId. Also a
    /// local table.
    /// </summary>
    [XmlType(AnonymousType = true)]
    public class Patrol
    {
        [PrimaryKey, AutoIncrement, XmlIgnore]
        public int Id { get; set; }

        [XmlAttribute]
        public Guid XmlId { get; set; }

        /// <summary>
        /// Kept as raw text, like ShiftItem.CallType: Constants.PatrolTypePatrol ("Patrol") or
        /// Constants.PatrolTypeJob ("Job"); anything else reads as PatrolType.NotSet.
        /// </summary>
        [XmlAttribute]
        public string Type { get; set; }
    }
}
