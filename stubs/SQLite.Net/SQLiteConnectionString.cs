// Stands in for SQLite.Net-PCL's SQLite.Net.SQLiteConnectionString: the database file and how
// dates are stored, handed on to sqlite-net's connection string.
namespace SQLite.Net
{
    public class SQLiteConnectionString : global::SQLite.SQLiteConnectionString
    {
        public SQLiteConnectionString(string databasePath, bool storeDateTimeAsTicks)
            : base(databasePath, storeDateTimeAsTicks)
        {
        }
    }
}
