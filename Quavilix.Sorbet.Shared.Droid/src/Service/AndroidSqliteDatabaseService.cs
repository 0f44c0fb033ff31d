/*
 * Supplies the Android database location and opens the async SQLite connection used by the base
 * SqliteDatabaseService.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using SQLite.Net;
using SQLite.Net.Async;
using SQLite.Net.Platform.XamarinAndroid;
using Quavilix.Sorbet.Service;
using Environment = System.Environment;
using TaskCreationOptions = System.Threading.Tasks.TaskCreationOptions;

namespace Quavilix.Sorbet.Shared.Droid.Service
{
	public class AndroidSqliteDatabaseService : SqliteDatabaseService
	{
		public override string DatabasePath
		{
			get
			{
				// DatabaseName comes from the base class, and the file sits in the folder returned
				// for SpecialFolder.Personal.
				var path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), DatabaseName);
				return path;
			}
		}

		public override void CreateDatabaseConnection()
		{
			try
			{
				var platform = new SQLitePlatformAndroid();
				var connectionString = new SQLiteConnectionString(DatabasePath, false);
				
				var connectionWithLock = new SQLiteConnectionWithLock(platform, connectionString, null, null);

				// The factory always returns the same locked connection, so every async operation
				// shares one SQLite connection. If construction throws, Connection is not assigned
				// here and the error is only logged.
				Func<SQLiteConnectionWithLock> connectionFunc = () => connectionWithLock;

				Connection = new SQLiteAsyncConnection(connectionFunc);
			}
			catch (Exception exception)
			{
				exception.Tag(nameof(CreateDatabaseConnection));
			}
		}

	}
}
