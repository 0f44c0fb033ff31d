/*
 * Roster record shared by XML exchange and the local SQLite store. Status and type live as integer
 * columns with enum views, list members stay out of the table, and client-only fields are hidden
 * from XML. Each RosterCheckPointCode row holds one checkpoint code against a RosterId.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Quavilix.Sorbet.Model;
using SQLite.Net.Attributes;

namespace Quavilix.Sorbet.MangoModel
{
    [XmlType(AnonymousType = true), XmlRoot(Namespace = "", IsNullable = false)]
    public class Roster
    {
        public Guid         XmlId { get; set; }

        public int          StatusId { get; set; }

        /// <summary>
        /// Read-only cast of StatusId. [Ignore] keeps it out of the table, and having no setter
        /// keeps XmlSerializer from writing it.
        /// </summary>
        [Ignore]
        public RosterStatus Status 
        {
            get { return (RosterStatus)StatusId; }
        }

        public Request      Request { get; set; }

        public DateTime     From { get; set; }

        public DateTime     To { get; set; }

        [Ignore]
        public List<Location> Locations { get; set; }

        public int          TypeId { get; set; }

        [Ignore]
        public RosterType   Type { get { return (RosterType)TypeId; } }

        [XmlAttribute("Type")]
        public RosterType   TypeForSmartTaskAdvanced {
            get
            {
                return Type;
            }
            // Maps the XML Type attribute onto TypeId by round-tripping through the enum's text,
            // case-insensitively. If parsing fails, TypeId keeps its old value, and exceptions go
            // to Extensions.Tag instead of propagating.
            set
            {
                try
                {
                    RosterType rosterType;

                    if (Enum.TryParse(value.ToString(), true, out rosterType))
                    {
                        TypeId = (int)rosterType;
                    }
                }
                catch (Exception ex)
                {
                    Quavilix.Sorbet.Extensions.Tag(ex, "TypeForSmartTaskAdvanced", null);
                }
            } 
        }

        [XmlIgnore]
        public bool AssociatedSmartDocs { get; set; }

        [Ignore]
        public List<string> CheckPointCodes { get; set; }

        public string NoteTitle { get; set; }
        public string NoteDetail { get; set; }
        public string ServiceName { get; set; }

        public string GradeAbbreviation { get; set; }

        // Client Ids
        [PrimaryKey, AutoIncrement, XmlIgnore]
        public int      Id { get; set; }

        /// <summary>
        /// Id, DownloadStatus and SmartDocsReviewed exist only on the device: SQLite stores them,
        /// but they are never written to or read from XML.
        /// </summary>
        [XmlIgnore]
        public RosterDownloadStatus DownloadStatus { get; set; }

        [XmlIgnore]
        public bool SmartDocsReviewed { get; set; }
    }

    public class RosterCheckPointCode
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public int RosterId { get; set; }
        public string CheckPointCode { get; set; }
    }
}
