/*
 * One locally stored text entry with its creation time; SQLite assigns Id on insert.
 */
using System;
using SQLite.Net.Attributes;

namespace Quavilix.Sorbet.Model
{
    public class RecentListEntry
    {
        [PrimaryKey]
        [AutoIncrement]
        public int Id { get; set; }

        public DateTime CreatedDateTime { get; set; }

        public string Text { get; set; }
    }
}
