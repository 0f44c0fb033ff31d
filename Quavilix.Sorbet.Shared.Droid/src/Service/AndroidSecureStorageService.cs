/*
 * Stores string key-value pairs in one Xamarin.Auth account named after the device's unique
 * identifier, under the service id "Sorbet". Retrieve and Save both open the store with the static
 * Context and then run a one-time migration that copies the store's accounts as JSON into
 * Xamarin.Essentials SecureStorage. Both block on that migration with Wait and log failures
 * through Tag rather than throwing. Created becomes true only after a pass with no exception.
 */
using Android.Content;
using Newtonsoft.Json;
using Quavilix.Sorbet.Service.Interfaces;
using Quavilix.Sorbet.Model.Interfaces;
using System.Threading.Tasks;
using Xamarin.Auth;
using System.Collections.Generic;
using Xamarin.Essentials;
using System.Linq;

namespace Quavilix.Sorbet.Shared.Droid.Service
{
	public class AndroidSecureStorageService : ISecureStorageService
	{
		private readonly IClientDevice _clientDevice;
		private const string ServiceId = "Sorbet";

		public static Context Context { get; set; }

		public AndroidSecureStorageService(IClientDevice clientDevice)
		{
			_clientDevice = clientDevice;
		}

		public string Retrieve(string key)
		{
			var value = string.Empty;

			try
			{
				var accountStore = AccountStore.Create(Context, _clientDevice.UniqueIdentifier);
				if (accountStore != null)
				{
					MigrateAllAccountsAsync(ServiceId, accountStore.FindAccountsForService(ServiceId)).Wait();
				}

				var account = GetAccountFromStore(accountStore, _clientDevice.UniqueIdentifier);

                if (account != null)
                {
                    // If reading the property fails, the catch logs it, the initial empty string
                    // is returned, and Created is left unchanged.
                    value = account.Properties[key];

				}

				Created = true;
			}
			catch (System.Exception exception)
			{ 
				exception.Tag(nameof(Retrieve));
			}

			return value;
		}

		public void Save(string key, string value)
		{
			try
			{
				var accountStore = AccountStore.Create(Context, _clientDevice.UniqueIdentifier);
				if (accountStore != null)
				{
					MigrateAllAccountsAsync(ServiceId, accountStore.FindAccountsForService(ServiceId)).Wait();
				}
				var account = GetAccountFromStore(accountStore, _clientDevice.UniqueIdentifier);

				// Only a missing account is created. The key and value are then written to the
				// new or existing account.
				if (account == null)
				{
					account = new Account(_clientDevice.UniqueIdentifier);
				}
				account.Properties[key] = value;

				if(accountStore != null)
				{
					accountStore.Save(account, ServiceId);
					// Migration runs again after saving. If the store was empty before this call,
					// the first migration skipped, so saving the first account is what triggers
					// the copy. Otherwise the flag is already "1" and it returns at once.
					MigrateAllAccountsAsync(ServiceId, accountStore.FindAccountsForService(ServiceId)).Wait();
				}

				Created = true;
			}
			catch (System.Exception exception)
			{ 
				exception.Tag(nameof(Save));
			}
		}

		private Account GetAccountFromStore(AccountStore accountStore, string key)
        {
			if (accountStore == null || key == null)
            {
				return null;
            }

			// Accounts are matched by Username, which Save sets to the device identifier, and with
			// several matches the first one wins.
			var account = accountStore.FindAccountsForService(ServiceId).FirstOrDefault(a => a.Username == key);
			return account;
		}

		public bool Created { get; set; }

		public static async Task<List<Account>> FindAccountsForServiceAsync(string serviceId)
        {
			var serializedAccounts = await SecureStorage.GetAsync(serviceId);
			List<Account> accounts;
			try
			{
				// Any deserialization failure gives an empty list, so the caller can always add to
				// it.
				accounts = JsonConvert.DeserializeObject<List<Account>>(serializedAccounts);
			}
			catch
			{
				accounts = new List<Account>();
			}
			return accounts;
		}

		// https://github.com/xamarin/Xamarin.Auth/issues/226
		public static async Task MigrateAllAccountsAsync(string serviceId, IEnumerable<Account> accountStoreAccounts)
		{
			// With no accounts in the store the flag is not written, so a later call with accounts
			// can still migrate.
			if (accountStoreAccounts.Count() > 0)
			{
				var migrated = await SecureStorage.GetAsync("XamarinAuthAccountStoreMigrated" + serviceId);

				if (migrated == "1")
				{
					return;
				}

				// The flag is set before copying, so a failure during the copy is not retried on
				// later calls.
				await SecureStorage.SetAsync(("XamarinAuthAccountStoreMigrated" + serviceId), "1");

				var accounts = await FindAccountsForServiceAsync(serviceId);
				foreach (var account in accountStoreAccounts)
				{
					// Entries already in SecureStorage win: an account whose Username is present
					// there is not added again.
					if (!accounts.Any(a => a.Username == account.Username))
					{
						accounts.Add(account);
					}
				}
				string serializedAccounts = JsonConvert.SerializeObject(accounts);

				await SecureStorage.SetAsync(serviceId, serializedAccounts);
			}
		}

		
	}
}
