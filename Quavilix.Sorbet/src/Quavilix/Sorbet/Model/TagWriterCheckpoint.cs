using SQLite.Net.Attributes;

namespace Quavilix.Sorbet.Model
{
    /// <summary>
    /// The last customer and checkpoint codes written to a tag, kept per username so the tag
    /// writer can offer them again.
    /// </summary>
    public class TagWriterCheckpoint
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        public string Username { get; set; }

        public string CustomerCode { get; set; }

        public string CheckPointCode { get; set; }
    }
}
