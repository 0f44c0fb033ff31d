using System;
using System.Collections.Generic;
using SQLite.Net.Attributes;

namespace Quavilix.Sorbet.Model
{
    /// <summary>
    /// One job of a run sheet. Status and PatrolSiteSafeCompleted change on the device;
    /// DownloadStatus is set locally when a refresh brings the job in new. Location and the
    /// activities are stored in their own tables.
    /// </summary>
    public class RunSheetJob
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        public Guid XmlId { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public string DispatchId { get; set; }

        public string ReportedBy { get; set; }

        public string AlarmType { get; set; }

        public string AlarmDescription { get; set; }

        public string Comments { get; set; }

        public int Sequence { get; set; }

        public DateTime StartDateTime { get; set; }

        public DateTime EndDateTime { get; set; }

        public RunSheetJobStatus Status { get; set; }

        public RunSheetJobDownloadStatus DownloadStatus { get; set; }

        [Ignore]
        public Location Location { get; set; }

        public bool PatrolSiteSafeCompleted { get; set; }

        public int PatrolSiteSafePromptMinutes { get; set; }

        [Ignore]
        public List<RunSheetJobActivity> Activities { get; set; }
    }
}
