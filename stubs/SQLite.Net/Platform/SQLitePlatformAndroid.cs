// Stands in for SQLite.Net.Platform.XamarinAndroid's SQLitePlatformAndroid: the plain SQLite
// platform, here the system's libsqlite3 through sqlite-net.
using SQLite.Net.Interop;

namespace SQLite.Net.Platform.XamarinAndroid
{
    public class SQLitePlatformAndroid : ISQLitePlatform
    {
    }
}
