using System;
using Android.Content;
using SQLite.Net;
using SQLite.Net.Async;
using SQLite.Net.Platform.XamarinAndroid;

namespace Quavilix.Sorbet.Shared.Droid.Service
{
    public class SorbetSqliteDatabaseService : AndroidSqliteDatabaseService
    {
        public SorbetSqliteDatabaseService()
        {
            DatabaseName = "Sorbet2018.db3";
        }

        public string LicenseKey
        {
            get
            {
                return "YOUR_SQLCIPHER_LICENSE_KEY";
            }
        }

        public override void CreateDatabaseConnection()
        {
            try
            {
                // With no password nothing is created here, and Connection keeps whatever value it
                // already had.
                if (!string.IsNullOrEmpty(DatabasePassword))
                {
                    var sqLiteConnectionWithLock = new SQLiteConnectionWithLock(new SQLite.Net.Platform.SQLCipher.XamarinAndroid.SQLitePlatformAndroid(DatabasePassword), new SQLiteConnectionString(DatabasePath, false));
                    // The factory hands back the same locked connection each time, so every async
                    // call shares it.
                    Func<SQLiteConnectionWithLock> factory = new Func<SQLiteConnectionWithLock>(() => sqLiteConnectionWithLock);
                    var sqLiteAsyncConnection = new SQLiteAsyncConnection(factory);

                    Connection = sqLiteAsyncConnection;

                    var waitForLicenseToLoad = Connection.ExecuteScalarAsync<int>(string.Format("PRAGMA cipher_license = '{0}';", LicenseKey));
                    waitForLicenseToLoad.Wait();
                }
            }
            catch (Exception exception)
            {
                exception.Tag();
            }
        }
    }
}
