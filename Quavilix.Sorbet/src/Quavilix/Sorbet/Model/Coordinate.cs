using SQLite.Net.Attributes;

namespace Quavilix.Sorbet.Model
{
    /// <summary>
    /// Stored separately from Location and linked through LocationId.
    /// </summary>
    public class Coordinate
    {
        [PrimaryKey]
        [AutoIncrement]
        public int Id { get; set; }

        /// <summary>
        /// Link with Points Database Table.
        /// </summary>
        public int LocationId { get; set; }

        /// <summary>
        /// Decimal counterpart to string based degrees, minutes and seconds location.
        /// </summary>
        public double Lat { get; set; }

        /// <summary>
        /// Decimal counterpart to string based degrees, minutes and seconds location.
        /// </summary>
        public double Long { get; set; }
    }
}
