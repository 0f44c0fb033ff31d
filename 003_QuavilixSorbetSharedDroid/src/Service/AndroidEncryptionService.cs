using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Quavilix.Sorbet.Service;
using Quavilix.Sorbet.Service.Interfaces;

namespace Quavilix.Sorbet.Shared.Droid.Service
{
    /// <summary>
    /// Encrypts tag and barcode payloads (PayloadProvider) with AES-256-CBC and authenticates them
    /// with HMAC-SHA256, under the app's key: the one DatabaseModelService generates through
    /// GenerateKey at first start and keeps in secure storage under its type name. The key never
    /// leaves the device, so a payload decrypts only on the device that encrypted it.
    /// Encrypted text is Base64 of IV (16 bytes), ciphertext, then the first 16 bytes of the MAC.
    /// </summary>
    public class AndroidEncryptionService : IEncryptionService
    {
        private const string KeyName = nameof(DatabaseModelService);
        private const int IvLength = 16;
        private const int MacLength = 16;

        private readonly ISecureStorageService _secureStorageService;

        public AndroidEncryptionService(ISecureStorageService secureStorageService)
        {
            _secureStorageService = secureStorageService;
        }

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
            using (var aes = CreateAes(out var macKey))
            {
                aes.GenerateIV();
                byte[] cipherText;
                using (var encryptor = aes.CreateEncryptor())
                {
                    var plainText = Encoding.UTF8.GetBytes(input);
                    cipherText = encryptor.TransformFinalBlock(plainText, 0, plainText.Length);
                }

                var data = aes.IV.Concat(cipherText).ToArray();
                return Convert.ToBase64String(data.Concat(Mac(macKey, data)).ToArray());
            }
        }

        /// <summary>
        /// Throws a CryptographicException when the text was not encrypted under this device's key
        /// or has been altered.
        /// </summary>
        public string Decrypt(string input)
        {
            var bytes = Convert.FromBase64String(input);
            if (bytes.Length < IvLength + MacLength + 16)
            {
                throw new CryptographicException("The encrypted text is too short.");
            }

            using (var aes = CreateAes(out var macKey))
            {
                var data = bytes.Take(bytes.Length - MacLength).ToArray();
                var mac = Mac(macKey, data);
                var difference = 0;
                for (var i = 0; i < MacLength; i++)
                {
                    difference |= mac[i] ^ bytes[data.Length + i];
                }

                if (difference != 0)
                {
                    throw new CryptographicException("The encrypted text does not match the key.");
                }

                aes.IV = data.Take(IvLength).ToArray();
                using (var decryptor = aes.CreateDecryptor())
                {
                    var plainText = decryptor.TransformFinalBlock(data, IvLength, data.Length - IvLength);
                    return Encoding.UTF8.GetString(plainText);
                }
            }
        }

        /// <summary>
        /// Separate encryption and MAC keys are derived from the stored key, so neither is the
        /// database password itself.
        /// </summary>
        private Aes CreateAes(out byte[] macKey)
        {
            var key = _secureStorageService.Retrieve(KeyName);
            if (string.IsNullOrEmpty(key))
            {
                throw new InvalidOperationException("The app's key has not been generated yet.");
            }

            var aes = Aes.Create();
            aes.Mode = CipherMode.CBC;
            aes.Padding = PaddingMode.PKCS7;
            using (var derive = new HMACSHA256(Encoding.UTF8.GetBytes(key)))
            {
                aes.Key = derive.ComputeHash(Encoding.UTF8.GetBytes("payload encryption"));
                macKey = derive.ComputeHash(Encoding.UTF8.GetBytes("payload authentication"));
            }

            return aes;
        }

        private static byte[] Mac(byte[] macKey, byte[] data)
        {
            using (var hmac = new HMACSHA256(macKey))
            {
                return hmac.ComputeHash(data).Take(MacLength).ToArray();
            }
        }
    }
}
