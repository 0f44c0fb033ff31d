using System;
using SQLite.Net.Attributes;

namespace Quavilix.Sorbet.Model
{
    /// <summary>
    /// Local row of one shift item, built from the XML shift item by
    /// IModelService.CreateShiftItemBase. Only the ids of the shift item's own kind are filled in;
    /// the others stay Guid.Empty.
    /// </summary>
    public class ShiftItemBase
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        public Guid XmlId { get; set; }

        public DateTime CallTimeExpected { get; set; }

        public int CallSequence { get; set; }

        public string Notes { get; set; }

        public CallType CallType { get; set; }

        public Guid CheckpointXmlId { get; set; }

        public bool AllowPrematureShiftEnd { get; set; }

        public Guid TaskTypeXmlId { get; set; }

        public Guid PatrolXmlId { get; set; }

        public int PatrolIdentifier { get; set; }

        /// <summary>
        /// Kept in its own table, matched by ShiftItemXmlId, so it outlives a reload of the shift
        /// items.
        /// </summary>
        [Ignore]
        public ShiftItemState State { get; set; }
    }
}
