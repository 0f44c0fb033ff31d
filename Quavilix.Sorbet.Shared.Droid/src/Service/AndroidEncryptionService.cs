using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Quavilix.Sorbet.Service.Interfaces;

namespace Quavilix.Sorbet.Shared.Droid.Service
{
    /// <summary>
    /// Encrypts tag and barcode payloads (PayloadProvider) with AES-256-CBC under one fixed key.
    /// The first commit carries no tag key: this key was made for this build, so that every phone
    /// reads the tags that another wrote, before anyone has logged on. Encrypted text is Base64 of
    /// IV (16 bytes), then ciphertext.
    /// GenerateKey makes a new random key (DatabaseModelService's database password).
    /// </summary>
    public class AndroidEncryptionService : IEncryptionService
    {
        private const string AppKey = "g6keTgt9gpVlJDKkqLVOgxEurLCHjpzX47UCWfQu7Tk=";
        private const int IvLength = 16;

        public string GenerateKey()
        {
            var key = new byte[32];
            using (var random = RandomNumberGenerator.Create())
            {
                random.GetBytes(key);
            }

            return Convert.ToBase64String(key);
        }

        public string Encrypt(string input)
        {
            using (var aes = CreateAes())
            using (var encryptor = aes.CreateEncryptor())
            {
                var plainText = Encoding.UTF8.GetBytes(input);
                var cipherText = encryptor.TransformFinalBlock(plainText, 0, plainText.Length);
                return Convert.ToBase64String(aes.IV.Concat(cipherText).ToArray());
            }
        }

        public string Decrypt(string input)
        {
            var bytes = Convert.FromBase64String(input);
            using (var aes = CreateAes())
            {
                aes.IV = bytes.Take(IvLength).ToArray();
                using (var decryptor = aes.CreateDecryptor())
                {
                    return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(bytes, IvLength, bytes.Length - IvLength));
                }
            }
        }

        private static Aes CreateAes()
        {
            var aes = Aes.Create();
            aes.Mode = CipherMode.CBC;
            aes.Padding = PaddingMode.PKCS7;
            aes.Key = Convert.FromBase64String(AppKey);
            aes.GenerateIV();
            return aes;
        }
    }
}
