// Stands in for SQLite.Net-PCL's SQLite.Net.Async.AsyncTableQuery<T>: the rows of T's table,
// read by sqlite-net.
using System.Collections.Generic;
using System.Threading.Tasks;

namespace SQLite.Net.Async
{
    public class AsyncTableQuery<T> where T : class, new()
    {
        private readonly SQLiteAsyncConnection _connection;

        internal AsyncTableQuery(SQLiteAsyncConnection connection)
        {
            _connection = connection;
        }

        public Task<List<T>> ToListAsync()
        {
            return _connection.RunAsync(connection => connection.Table<T>().ToList(), typeof(T));
        }
    }
}
