using SQLite.Net.Attributes;

namespace Quavilix.Sorbet.Model
{
    /// <summary>
    /// Face photo for logon, held as Base64. Password holds an account key, not a password.
    /// </summary>
    public class LogonImage
    {
        [PrimaryKey]
        [AutoIncrement]
        public int Id { get; set; }

        /// <summary>
        /// Representing device's id, not requred.
        /// </summary>
        public string AccountKey { get; set; }

        /// <summary>
        /// Slightly misleading name to keep consistent with a Logon property naming.
        /// </summary>
        public string Username { get; set; }

        /// <summary>
        /// Slightly misleading name to keep consistent with a Logon property naming.
        ///
        /// Not a real Logon's password, contains the account key of current user.
        /// </summary>
        public string Password { get; set; }

        public string PhotoAsBase64String { get; set; }
    }
}
