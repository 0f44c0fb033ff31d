/*
 * One workload option, read from XML attributes and also stored as a SQLite row under an
 * auto-increment Id. TaskingWorkloadOptionsId is a plain int column with no XML attribute.
 */
using System;
using System.Xml.Serialization;
using Quavilix.Sorbet.Model;
using SQLite.Net.Attributes;

namespace Quavilix.Sorbet.MangoModel
{
    [XmlType(AnonymousType = true)]
    public class TaskingWorkloadOption
    {
        [XmlAttribute]
        public Guid XmlId { get; set; }

        [XmlAttribute]
        public WorkloadOptionNatureType Nature { get; set; }

        [XmlAttribute]
        public string ServiceName { get; set; }

        [XmlAttribute]
        public string LocationName { get; set; }

        [XmlAttribute]
        public DateTime StartTime { get; set; }

        [XmlAttribute]
        public DateTime EndTime { get; set; }

        /// <summary>
        /// Enum attributes such as Status and Nature are read by member name, and XmlSerializer
        /// rejects a name the enum lacks.
        /// </summary>
        [XmlAttribute]
        public RosterStatus Status { get; set; }

        [XmlAttribute]
        public string TaskingUserName { get; set; }

        [XmlAttribute]
        public bool RequiredToBeConfirmed { get; set; }

        [XmlAttribute]
        public bool TaskingUserSelf { get; set; }

        [XmlAttribute]
        public string GradeAbbreviation { get; set; }

        [XmlAttribute]
        public string GradeDescription { get; set; }

        [XmlAttribute]
        public string GradeColor { get; set; }

        [XmlAttribute]
        public bool AssociatedSmartDocs { get; set; }

        [XmlAttribute]
        public int RosterTypeId { get; set; }
        
        /// <summary>
        /// An unchecked cast: a RosterTypeId with no defined member still yields an unnamed
        /// RosterType value rather than an error.
        /// </summary>
        [Ignore]
        public RosterType RosterType { get { return (RosterType)RosterTypeId; } }	

	    [PrimaryKey, AutoIncrement]
	    public int Id { get; set; }

	    public int TaskingWorkloadOptionsId { get; set; }
    }
}
