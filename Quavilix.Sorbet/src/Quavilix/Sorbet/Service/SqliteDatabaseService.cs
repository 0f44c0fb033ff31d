/*
 * Implements IDatabaseService over an SQLite.Net async connection, and each async operation has a
 * blocking synchronous wrapper. The connection is created lazily: the first read of Connection
 * calls CreateDatabaseConnection, which platform subclasses override to open the database and
 * assign Connection. The async methods return the connection's task, while the wrappers wait on it
 * and swallow any failure after tagging it.
 */
using Quavilix.Sorbet.Service.Interfaces;
using SQLite.Net;
using SQLite.Net.Async;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Quavilix.Sorbet.Service
{
    public class SqliteDatabaseService : IDatabaseService
    {
        #region Public Properties
        public virtual string DatabaseName { get; set; }
        public virtual string DatabasePath { get; } = string.Empty;
        public string DatabasePassword { get; set; }

        /// <summary>
        /// While _connection stays null, every read calls CreateDatabaseConnection again. In that
        /// case the async methods return a null Task through ?.
        /// </summary>
        public SQLiteAsyncConnection Connection
        {
            get
            {
                if (_connection == null)
                    CreateDatabaseConnection();

                return _connection;
            }
            set
            {
                _connection = value;
            }
        }
        #endregion

        #region Private Fields
        private SQLiteAsyncConnection _connection;
        #endregion

        #region Public Methods
        /// <summary>
        /// Empty here, so Connection stays null unless a subclass or a caller's setter assigns it.
        /// </summary>
        public virtual void CreateDatabaseConnection()
        {
            // Override in android and ios
        }

        public virtual Task<CreateTablesResult> CreateTableAsync<T>() where T : class, new()
        {
            // The catch sees only exceptions raised while starting the call, such as from opening
            // the connection. Errors inside the returned task surface only when it is awaited.
            try
            {
                return Connection?.CreateTableAsync<T>();
            }
            catch (Exception e)
            {
                e.Tag();
                throw;
            }
        }

        public void CreateTable<T>() where T : class, new()
        {
            try
            {
                // Wait rethrows task faults wrapped in AggregateException, and they are tagged and
                // discarded. A null Task from a missing connection also ends here, as a
                // NullReferenceException.
                CreateTableAsync<T>().Wait();
            }
            catch (Exception e)
            {
                e.Tag();
            }
        }

        public void DropTable<T>() where T : class, new()
        {
            try
            {
                DropTableAsync<T>().Wait();
            }
            catch (Exception e)
            {
                e.Tag();
            }
        }

        public void InsertIntoTable<T>(T rowToInsert)
        {
            try
            {
                InsertIntoTableAsync(rowToInsert).Wait();
            }
            catch (Exception e)
            {
                e.Tag();
            }
        }

        public void DeleteFromTable<T>(T rowToDelete)
        {
            try
            {
                DeleteFromTableAsync(rowToDelete).Wait();
            }
            catch (Exception e)
            {
                e.Tag();
            }
        }

        public void DeleteAllFromTable<T>() where T : new()
        {
            try
            {
                DeleteAllFromTableAsync<T>().Wait();
            }
            catch (Exception e)
            {
                e.Tag();
            }
        }

        public void Update<T>(T update)
        {
            try
            {
                UpdateAsync(update).Wait();
            }
            catch (Exception e)
            {
                e.Tag();
            }
        }

        public List<T> GetTable<T>() where T : class, new()
        {
            try
            {
                // Any failure, including a missing connection, yields an empty list, the same as
                // an empty table.
                return GetTableAsync<T>().Result;
            }
            catch (Exception e)
            {
                e.Tag();
                return new List<T>();
            }
        }

        public virtual Task<int> DropTableAsync<T>() where T : class, new()
        {
            try
            {
                return Connection?.DropTableAsync<T>();
            }
            catch (Exception e)
            {
                e.Tag();
                throw;
            }
        }

        public virtual Task<int> InsertIntoTableAsync<T>(T rowToInsert)
        {
            try
            {
                return Connection?.InsertAsync(rowToInsert);
            }
            catch (Exception e)
            {
                e.Tag();
                throw;
            }
        }

        public virtual Task<int> DeleteFromTableAsync<T>(T rowToDelete)
        {
            try
            {
                return Connection?.DeleteAsync(rowToDelete);
            }
            catch (Exception e)
            {
                e.Tag();
                throw;
            }
        }

        public virtual Task<int> DeleteAllFromTableAsync<T>() where T : new()
        {
            try
            {
                var name = typeof(T).Name;
                // The table name is the CLR type's short name, so this clears only a table named
                // exactly after the class. The empty argument array binds no parameters.
                return Connection?.ExecuteAsync("DELETE FROM " + name, Array.Empty<object>());
            }
            catch (Exception e)
            {
                e.Tag();
                throw;
            }
        }

        public virtual Task<int> UpdateAsync<T>(T update)
        {
            try
            {
                return Connection?.UpdateAsync(update);
            }
            catch (Exception e)
            {
                e.Tag();
                throw;
            }
        }

        public virtual Task<List<T>> GetTableAsync<T>() where T : class, new()
        {
            try
            {
                return Connection?.Table<T>().ToListAsync();
            }
            catch (Exception e)
            {
                e.Tag();
                throw;
            }
        }

        /// <summary>
        /// The rows are untyped, so they may be of any mapped types, and each is handled by
        /// InsertAllAsync.
        /// </summary>
        public void InsertAllIntoTable(IEnumerable rowsToInsert)
        {
            try
            {
                InsertAllIntoTableAsync(rowsToInsert).Wait();
            }
            catch (Exception e)
            {
                e.Tag();
            }
        }

        public virtual Task<int> InsertAllIntoTableAsync(IEnumerable rowsToInsert)
        {
            try
            {
                return Connection?.InsertAllAsync(rowsToInsert);
            }
            catch (Exception e)
            {
                e.Tag();
                throw;
            }
        }

        #endregion
    }
}
