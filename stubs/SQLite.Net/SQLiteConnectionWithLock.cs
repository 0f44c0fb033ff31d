// Stands in for SQLite.Net-PCL's SQLite.Net.SQLiteConnectionWithLock: one open sqlite-net
// connection with its lock. The platform only says which native SQLite to use; here that is
// always the system's libsqlite3 (see SQLitePCLRaw.provider.e_sqlite3.dll.config).
using System;
using System.Collections.Generic;
using SQLite.Net.Interop;

namespace SQLite.Net
{
    public class SQLiteConnectionWithLock : global::SQLite.SQLiteConnectionWithLock
    {
        /// <summary>
        /// The callers pass no table or type mappings; sqlite-net builds its own from the
        /// attributes, so only null is taken for those two.
        /// </summary>
        public SQLiteConnectionWithLock(ISQLitePlatform sqlitePlatform, SQLiteConnectionString connectionString,
            IDictionary<string, global::SQLite.TableMapping> tableMappings = null,
            IDictionary<Type, string> extraTypeMappings = null)
            : base(connectionString)
        {
            if (tableMappings != null || extraTypeMappings != null)
            {
                throw new NotSupportedException("Table and type mappings are not supported.");
            }
        }
    }
}
