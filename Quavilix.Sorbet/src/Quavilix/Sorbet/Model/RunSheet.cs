using System;
using System.Collections.Generic;
using SQLite.Net.Attributes;

namespace Quavilix.Sorbet.Model
{
    /// <summary>
    /// The run sheet of the logged on employee, read as JSON from /api/runsheet and kept locally.
    /// The jobs are not stored with this row but in their own table.
    /// </summary>
    public class RunSheet
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        public Guid XmlId { get; set; }

        public RunSheetStatus Status { get; set; }

        public string EmployeeName { get; set; }

        public string EmployeeJobTitle { get; set; }

        public Guid ShiftEndShiftItemXmlId { get; set; }

        [Ignore]
        public List<RunSheetJob> Jobs { get; set; }
    }
}
