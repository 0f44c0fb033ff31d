/*
 * SQLite row for a pay period from Start to End. Its record list is marked [Ignore], so it is not
 * stored with this row.
 */
using System;
using System.Collections.Generic;
using SQLite.Net.Attributes;

namespace Quavilix.Sorbet.Model
{
    public class EmployeePaySummaryData
    {
        [PrimaryKey]
        [AutoIncrement]
        public int Id { get; set; }

        public DateTime Start { get; set; }

        public DateTime End { get; set; }

        [Ignore]
        public List<EmployeePaySummaryRecord> EmployeePaySummaryRecords { get; set; }
    }
}
