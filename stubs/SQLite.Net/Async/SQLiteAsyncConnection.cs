// Stands in for SQLite.Net-PCL's SQLite.Net.Async.SQLiteAsyncConnection: each call runs on the
// thread pool against the connection the factory gives, under that connection's lock, and the
// work is done by sqlite-net.
using System;
using System.Collections;
using System.Linq;
using System.Threading.Tasks;

namespace SQLite.Net.Async
{
    public class SQLiteAsyncConnection
    {
        private readonly Func<SQLiteConnectionWithLock> _connectionFactory;

        public SQLiteAsyncConnection(Func<SQLiteConnectionWithLock> connectionFactory)
        {
            _connectionFactory = connectionFactory ?? throw new ArgumentNullException(nameof(connectionFactory));
        }

        /// <summary>
        /// Creates the table of T, or adds the columns it lacks when it exists.
        /// </summary>
        public Task<CreateTablesResult> CreateTableAsync<T>() where T : class, new()
        {
            return RunAsync(connection =>
            {
                var result = new CreateTablesResult();
                result.Results[typeof(T)] = connection.CreateTable<T>(KeyMapping.FlagsFor(typeof(T)));
                return result;
            });
        }

        public Task<int> DropTableAsync<T>() where T : class, new()
        {
            return RunAsync(connection => connection.DropTable<T>(), typeof(T));
        }

        public Task<int> InsertAsync(object item)
        {
            return RunAsync(connection => connection.Insert(item), item.GetType());
        }

        /// <summary>
        /// Each item goes into its own type's table, all in one transaction.
        /// </summary>
        public Task<int> InsertAllAsync(IEnumerable items)
        {
            var types = items.Cast<object>().Select(item => item.GetType()).Distinct().ToArray();
            return RunAsync(connection => connection.InsertAll(items), types);
        }

        public Task<int> UpdateAsync(object item)
        {
            return RunAsync(connection => connection.Update(item), item.GetType());
        }

        public Task<int> DeleteAsync(object item)
        {
            return RunAsync(connection => connection.Delete(item), item.GetType());
        }

        public Task<int> ExecuteAsync(string query, params object[] args)
        {
            return RunAsync(connection => connection.Execute(query, args));
        }

        public Task<T> ExecuteScalarAsync<T>(string query, params object[] args)
        {
            return RunAsync(connection => connection.ExecuteScalar<T>(query, args));
        }

        public AsyncTableQuery<T> Table<T>() where T : class, new()
        {
            return new AsyncTableQuery<T>(this);
        }

        /// <summary>
        /// The types named are mapped with their keys before the work runs.
        /// </summary>
        internal Task<TResult> RunAsync<TResult>(Func<SQLiteConnectionWithLock, TResult> work, params Type[] mappedTypes)
        {
            return Task.Run(() =>
            {
                var connection = _connectionFactory();
                using (connection.Lock())
                {
                    foreach (var type in mappedTypes)
                    {
                        KeyMapping.Map(connection, type);
                    }

                    return work(connection);
                }
            });
        }
    }
}
