/*
 * SQLite row pairing a dictionary name with its last update time, keyed by an auto-increment Id.
 */
using System;
using SQLite.Net.Attributes;

namespace Quavilix.Sorbet.Model
{
    public class TermsSummaryInfo
    {
        public string       DictionaryName    { get; set; }
        public DateTimeOffset LastUpdatedOn   { get; set; }

        [PrimaryKey]
        [AutoIncrement]
        public int Id { get; set; }
    }
}
