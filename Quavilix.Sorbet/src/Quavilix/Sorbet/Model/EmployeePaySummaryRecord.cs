/*
 * SQLite row for one paid shift. EmployeePaySummaryDataId is a plain int column with no
 * foreign-key attribute, so code that writes the rows must keep the link.
 */
using System;
using SQLite.Net.Attributes;

namespace Quavilix.Sorbet.Model
{
    public class EmployeePaySummaryRecord
    {
        [PrimaryKey]
        [AutoIncrement]
        public int Id { get; set; }

        public int EmployeePaySummaryDataId { get; set; }

        public string Location { get; set; }

        public DateTime ShiftStart { get; set; }

        public DateTime ShiftEnd { get; set; }

        public decimal PaidAmount { get; set; }
    }
}
