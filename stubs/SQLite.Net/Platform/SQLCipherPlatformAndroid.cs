// Stands in for the SQLCipher platform SQLite.Net.Platform.SQLCipher.XamarinAndroid's
// SQLitePlatformAndroid. The system's libsqlite3 has no encryption, so the password is ignored:
// the database is opened and kept unencrypted. (PRAGMA cipher_license is a no-op there too.)
using SQLite.Net.Interop;

namespace SQLite.Net.Platform.SQLCipher.XamarinAndroid
{
    public class SQLitePlatformAndroid : ISQLitePlatform
    {
        public SQLitePlatformAndroid(string password)
        {
        }
    }
}
