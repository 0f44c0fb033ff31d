using System;
using SQLite.Net.Attributes;

namespace Quavilix.Sorbet.Model
{
    /// <summary>
    /// One shift per logon (LogonId is Logon.Id). EndDateTime is DateTime.MaxValue while the shift
    /// is still going on.
    /// </summary>
    public class ShiftDataItem
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        public int LogonId { get; set; }

        public DateTime StartDateTime { get; set; }

        public DateTime EndDateTime { get; set; }

        public int NumberOfTasks { get; set; }
    }
}
