using System;
using System.Xml.Serialization;
using SQLite.Net.Attributes;

namespace Quavilix.Sorbet.Model
{
    /// <summary>
    /// A document the user must read (and, if Mandatory, confirm). The attributes come from the
    /// server; Presented, Confirmed, their times and Notes are recorded on the device and sent
    /// back in a SmartDocsReadReports. ParentType NotSet marks the documents of a roster; those of
    /// a run sheet job activity are kept apart.
    /// </summary>
    [XmlType(AnonymousType = true)]
    public class SmartDoc
    {
        [PrimaryKey, AutoIncrement, XmlIgnore]
        public int Id { get; set; }

        /// <summary>
        /// Link with the row of its parent, as ParentType says.
        /// </summary>
        [XmlIgnore]
        public int ParentId { get; set; }

        [XmlAttribute]
        public Guid XmlId { get; set; }

        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute]
        public string Description { get; set; }

        [XmlAttribute]
        public string DocLink { get; set; }

        [XmlAttribute]
        public string FileType { get; set; }

        [XmlAttribute]
        public bool Mandatory { get; set; }

        [XmlAttribute]
        public bool PreviouslyPresented { get; set; }

        [XmlAttribute]
        public bool PreviouslyConfirmed { get; set; }

        [XmlIgnore]
        public bool Presented { get; set; }

        [XmlIgnore]
        public DateTime PresentedDateTime { get; set; }

        [XmlIgnore]
        public bool Confirmed { get; set; }

        [XmlIgnore]
        public DateTime ConfirmedDateTime { get; set; }

        [XmlIgnore]
        public string Notes { get; set; }

        [XmlIgnore]
        public SmartDocParentType ParentType { get; set; }
    }
}
