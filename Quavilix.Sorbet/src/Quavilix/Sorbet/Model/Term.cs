using SQLite.Net.Attributes;

namespace Quavilix.Sorbet.Model
{
    /// <summary>
    /// A display text from the server, looked up by Key (see TermKey).
    /// </summary>
    public class Term
    {
        [PrimaryKey]
        [AutoIncrement]
        public int Id { get; set; }

        public string Key { get; set; }

        public string Value { get; set; }
    }
}
