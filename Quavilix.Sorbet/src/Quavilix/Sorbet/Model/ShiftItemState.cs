using System;
using SQLite.Net.Attributes;

namespace Quavilix.Sorbet.Model
{
    /// <summary>
    /// Completion state of a shift item, linked by the shift item's XmlId rather than its row id.
    /// </summary>
    public class ShiftItemState
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        public Guid ShiftItemXmlId { get; set; }

        public bool IsCompleted { get; set; }
    }
}
