/*
 * Declares a SQLite.Net database wrapper with a password, a path and a connection step. It also
 * offers paired asynchronous and synchronous table operations to create, drop, insert, delete,
 * update and read.
 */
using SQLite.Net;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Quavilix.Sorbet.Service.Interfaces
{
    public interface IDatabaseService
    {
        string DatabasePassword { get; set; }

        string DatabasePath { get; }

        /// <summary>
        /// Connection setup is a separate call from the table operations.
        /// </summary>
        void CreateDatabaseConnection();

        // Asynchronous
        Task<CreateTablesResult> CreateTableAsync<T>() where T : class, new();

        Task<int> DropTableAsync<T>() where T : class, new();

        Task<int> InsertIntoTableAsync<T>(T rowToInsert);

        Task<int> DeleteFromTableAsync<T>(T rowToDelete);

        /// <summary>
        /// DeleteAllFromTable requires only a parameterless constructor, while create, drop and
        /// read also require T to be a class.
        /// </summary>
        Task<int> DeleteAllFromTableAsync<T>() where T : new();

        Task<int> UpdateAsync<T>(T update);

        Task<List<T>> GetTableAsync<T>() where T : class, new();

        // Synchronous
        void CreateTable<T>() where T : class, new();

        void DropTable<T>() where T : class, new();

        void InsertIntoTable<T>(T rowToInsert);

        void DeleteFromTable<T>(T rowToDelete);

        void DeleteAllFromTable<T>() where T : new();

        void Update<T>(T update);

        List<T> GetTable<T>() where T : class, new();

        /// <summary>
        /// Bulk insert takes a non-generic IEnumerable, so rows of any type can be passed together.
        /// </summary>
        void InsertAllIntoTable(IEnumerable rowsToInsert);

        Task<int> InsertAllIntoTableAsync(IEnumerable rowsToInsert);
    }
}
