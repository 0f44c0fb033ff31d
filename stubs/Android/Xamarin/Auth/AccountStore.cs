// Stands in for Xamarin.Auth's Account and AccountStore: accounts (a user name and string
// properties) kept per service in one file of the app's private files folder (the Personal
// folder), encrypted with AES under a key derived from the store's password, as Android's
// password-protected key store keeps them. A wrong password fails to open the store.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace Xamarin.Auth
{
    public class Account
    {
        public Account()
        {
        }

        public Account(string username)
        {
            Username = username;
        }

        public string Username { get; set; }

        public Dictionary<string, string> Properties { get; } = new Dictionary<string, string>();
    }

    public class AccountStore
    {
        private static readonly object Gate = new object();
        private static readonly byte[] Salt = Encoding.UTF8.GetBytes("Xamarin.Auth.AccountStore");
        private readonly string _password;
        private readonly Dictionary<string, List<Account>> _accounts;

        private AccountStore(string password, Dictionary<string, List<Account>> accounts)
        {
            _password = password;
            _accounts = accounts;
        }

        private static string FilePath => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), ".accountstore");

        /// <summary>
        /// The context goes unused, because the file's folder comes from the Personal special
        /// folder; the library opens its key store file through the context.
        /// </summary>
        public static AccountStore Create(Android.Content.Context context, string password)
        {
            lock (Gate)
            {
                var accounts = new Dictionary<string, List<Account>>();
                if (File.Exists(FilePath))
                {
                    using (var reader = new BinaryReader(new MemoryStream(Crypt(File.ReadAllBytes(FilePath), password, false))))
                    {
                        for (var services = reader.ReadInt32(); services > 0; services--)
                        {
                            var list = accounts[reader.ReadString()] = new List<Account>();
                            for (var count = reader.ReadInt32(); count > 0; count--)
                            {
                                var account = new Account(reader.ReadString());
                                for (var properties = reader.ReadInt32(); properties > 0; properties--)
                                {
                                    account.Properties[reader.ReadString()] = reader.ReadString();
                                }

                                list.Add(account);
                            }
                        }
                    }
                }

                return new AccountStore(password, accounts);
            }
        }

        public IEnumerable<Account> FindAccountsForService(string serviceId)
        {
            lock (Gate)
            {
                // The list is copied, but the Account objects are the store's own, so editing one
                // found here changes what the next Save writes; the library builds new accounts
                // from the key store on each find.
                return _accounts.TryGetValue(serviceId, out var list) ? list.ToList() : new List<Account>();
            }
        }

        /// <summary>Adds the account to the service, replacing one of the same user name.</summary>
        public void Save(Account account, string serviceId)
        {
            lock (Gate)
            {
                if (!_accounts.TryGetValue(serviceId, out var list))
                {
                    list = _accounts[serviceId] = new List<Account>();
                }

                list.RemoveAll(a => a.Username == account.Username);
                list.Add(account);

                var plain = new MemoryStream();
                using (var writer = new BinaryWriter(plain))
                {
                    writer.Write(_accounts.Count);
                    foreach (var service in _accounts)
                    {
                        writer.Write(service.Key);
                        writer.Write(service.Value.Count);
                        foreach (var stored in service.Value)
                        {
                            writer.Write(stored.Username ?? string.Empty);
                            writer.Write(stored.Properties.Count);
                            foreach (var property in stored.Properties)
                            {
                                writer.Write(property.Key);
                                writer.Write(property.Value ?? string.Empty);
                            }
                        }
                    }
                }

                Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
                File.WriteAllBytes(FilePath, Crypt(plain.ToArray(), _password, true));
            }
        }

        private static byte[] Crypt(byte[] data, string password, bool encrypt)
        {
            using (var key = new Rfc2898DeriveBytes(password ?? string.Empty, Salt, 10000))
            using (var aes = Aes.Create())
            {
                aes.Key = key.GetBytes(32);
                aes.IV = key.GetBytes(16);
                using (var transform = encrypt ? aes.CreateEncryptor() : aes.CreateDecryptor())
                {
                    return transform.TransformFinalBlock(data, 0, data.Length);
                }
            }
        }
    }
}
