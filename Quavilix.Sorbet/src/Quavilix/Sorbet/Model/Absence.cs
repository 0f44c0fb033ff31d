/*
 * Plain data classes for absence records and the requests and results around them, with no
 * behaviour of their own. Absence and AbsenceSummary carry SQLite key attributes so they can be
 * stored as tables. AbsenceWrapper pairs a list of Absence with one AbsenceSummary, and
 * AbsenceChange groups a list of Absence under one change type.
 */
using System;
using SQLite.Net.Attributes;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Quavilix.Sorbet.Model
{
    public class Absence
    {
        /// <summary>
        /// Nullable, so an absence can exist without an XmlId; the int Id below is separate,
        /// assigned by SQLite on insert and kept out of XML output by XmlIgnore.
        /// </summary>
        public Guid? XmlId { get; set; }
        public DateTime From { get; set; }
        public AbsencePartDayInfo FromPartDayOption { get; set; }
        public DateTime To { get; set; }
        public AbsencePartDayInfo ToPartDayOption { get; set; }
        public AbsenceType AbsenceType { get; set; }
        public string Description { get; set; }
        public AbsenceStatus AbsenceStatus { get; set; }
        public string AbsenceStatusDetail { get; set; }
        public string LastModifiedBy { get; set; }
        public DateTime LastModifiedAt { get; set; }

        //Sqllite
        [PrimaryKey, AutoIncrement, XmlIgnore] public int Id { get; set; }

        //Field(s) not in Absence XML element
        public AbsenceChangeType AbsenceChangeType { get; set; }
    }

    public class AbsenceChange
    {
        public List<Absence> Absences {get;set;}
        public AbsenceChangeType AbsenceChangeType { get; set; }
    }
    
    public class AbsenceChangeResult
    {
        public Guid? AbsenceXmlId { get; set; }
        public bool Success { get; set; }
        public List<string> Errors { get; set; }
    }

    public class AbsenceOption
    {
        public AbsenceType AbsenceType { get; set; }
        /// <summary>
        /// Both bounds are nullable, so a request may leave either end of the date range unset.
        /// </summary>
        public DateTime? From { get; set; }
        public DateTime? To { get; set; }
    }

    
    public class AbsenceSummary
    {
        public string HolidayBalanceMessage { get; set; }
        public string HolidayBalanceMessageHtml { get; set; }
        
        //Sqllite
        [PrimaryKey, AutoIncrement, XmlIgnore] public int Id { get; set; }
    }

    public class AbsenceWrapper
    {
        public List<Absence> Absences { get; set; }
        public AbsenceSummary AbsenceSummary { get; set; }

    }
}
