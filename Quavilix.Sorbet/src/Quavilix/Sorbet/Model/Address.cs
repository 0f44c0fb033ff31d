/*
 * One address row for SQLite, whose Id the database assigns on insert through the AutoIncrement
 * key.
 */
using SQLite.Net.Attributes;

namespace Quavilix.Sorbet.Model
{
    public class Address
    {
		[PrimaryKey, AutoIncrement]
		public int Id { get; set; }

		public int LocationId { get; set; }
		public string Line1 { get; set; }
		public string Line2 { get; set; }
		public string Town { get; set; }
		public string Postcode { get; set; }
    }
}
