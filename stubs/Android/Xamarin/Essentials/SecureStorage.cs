// Stands in for Xamarin.Essentials' SecureStorage, the device's key store (the real package only
// throws off a device): string values by key, kept in one file of the app's private files folder
// (the Personal folder), one "key value" line each, both base64.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class SecureStorage
    {
        private static readonly object Gate = new object();

        private static string FilePath => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), ".securestorage");

        public static Task<string> GetAsync(string key)
        {
            lock (Gate)
            {
                Read().TryGetValue(key, out var value);
                return Task.FromResult(value);
            }
        }

        public static Task SetAsync(string key, string value)
        {
            lock (Gate)
            {
                var values = Read();
                values[key] = value;
                File.WriteAllLines(FilePath, values.Select(pair => Encode(pair.Key) + " " + Encode(pair.Value)));
                return Task.CompletedTask;
            }
        }

        private static Dictionary<string, string> Read()
        {
            return File.Exists(FilePath)
                ? File.ReadAllLines(FilePath).Select(line => line.Split(' ')).ToDictionary(parts => Decode(parts[0]), parts => Decode(parts[1]))
                : new Dictionary<string, string>();
        }

        private static string Encode(string text) => Convert.ToBase64String(Encoding.UTF8.GetBytes(text ?? string.Empty));

        private static string Decode(string text) => Encoding.UTF8.GetString(Convert.FromBase64String(text));
    }
}
