using System;
using Mango.Domain.Xml;
using SQLite.Net.Attributes;

namespace Quavilix.Sorbet.Model
{
    /// <summary>
    /// One activity of a run sheet job. It is worked as a shift item with the same XmlId and
    /// CallType; CheckPoint, TaskTypeXmlId or SmartDoc say what the activity asks for. CheckPoint
    /// and SmartDoc are stored in their own tables.
    /// </summary>
    public class RunSheetJobActivity
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        /// <summary>
        /// Link with the RunSheetJob table.
        /// </summary>
        public int RunSheetJobId { get; set; }

        public Guid XmlId { get; set; }

        public string Name { get; set; }

        public string Comments { get; set; }

        public DateTime StartDateTime { get; set; }

        public DateTime EndDateTime { get; set; }

        public RunSheetJobActivityType Type { get; set; }

        public RunSheetJobActivityStatus Status { get; set; }

        public CallType CallType { get; set; }

        public Guid TaskTypeXmlId { get; set; }

        [Ignore]
        public CheckPoint CheckPoint { get; set; }

        [Ignore]
        public SmartDoc SmartDoc { get; set; }
    }
}
