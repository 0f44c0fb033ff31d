using SQLite.Net.Attributes;

namespace Quavilix.Sorbet.Model
{
    /// <summary>
    /// Single stored row of the redirection table.
    /// </summary>
    public class Redirection
    {
        [PrimaryKey]
        [AutoIncrement]
        public int Id { get; set; }
    }
}
