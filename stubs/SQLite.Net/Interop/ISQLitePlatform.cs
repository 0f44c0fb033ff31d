// Stands in for SQLite.Net-PCL's SQLite.Net.Interop.ISQLitePlatform: the platform handed to a
// connection. sqlite-net finds the native SQLite itself, so it carries nothing.
namespace SQLite.Net.Interop
{
    public interface ISQLitePlatform
    {
    }
}
