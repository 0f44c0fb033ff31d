using SQLite.Net.Attributes;

namespace Quavilix.Sorbet.Model
{
    /// <summary>
    /// Stored credentials. Current marks the active logon.
    /// </summary>
    public class Logon
    {
        [PrimaryKey]
        [AutoIncrement]
        public int Id { get; set; }

        /// <summary>
        /// Rarely used.
        /// </summary>
        public string AccountKey { get; set; }

        public string Username { get; set; }

        public string Password { get; set; }

        /// <summary>
        /// Legacy property.
        /// </summary>
        public string Device { get; set; }

        /// <summary>
        /// Not persisted within Web Service (in XML model).
        /// </summary>
        public string Name { get; set; }

        public string AccountKeyPrefix { get; set; }

        public bool Current { get; set; }
    }
}
