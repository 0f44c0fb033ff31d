/*
 * Wraps payload text for transport. GetEncryptedPayload produces "tid=enc|" followed by the cipher
 * text from the encryption service, and GetDecryptedPayload reverses it. Text without that marker
 * comes back unchanged, and errors are tagged and swallowed rather than thrown.
 */
using Quavilix.Sorbet.Service.Interfaces;
using System;
using System.Text;

namespace Quavilix.Sorbet.Service
{
    public class PayloadProvider : IPayloadProvider
    {
        #region Public Constructors
        public PayloadProvider(IEncryptionService encryptionService)
        {
            _encryptionService = encryptionService;
        }
        #endregion

        #region Private Fields
        private readonly IEncryptionService _encryptionService;

        private const string PayloadEncryptedPrefix = "tid=enc";
        private const char PayloadDelimiter = '|';
        #endregion


        #region Public Methods
        public string GetDecryptedPayload(string payload)
        {
            var results = payload;
            try
            {
                // The marker may occur anywhere in the text, not only at the start. Only the
                // segment after the first '|' is decrypted, and any later segments are dropped. On
                // failure the input is returned as it was.
                if (RequiresDecryption(payload))
                {
                    string[] chunks = payload.Split(PayloadDelimiter);

                    if (chunks.Length > 1)
                    {
                        results = _encryptionService.Decrypt(chunks[1]);
                    }
                }
            }
            catch (Exception e)
            {
                e.Tag();
            }
            return results;
        }

        public string GetEncryptedPayload(string payload)
        {
            var builder = new StringBuilder();
            try
            {
                builder.Append(PayloadEncryptedPrefix);
                builder.Append(PayloadDelimiter);

                var encryptedPayload = _encryptionService.Encrypt(payload);
                builder.Append(encryptedPayload);
            }
            catch (Exception e)
            {
                // If Encrypt throws, the prefix and delimiter are already in the builder, so the
                // result is just "tid=enc|".
                e.Tag();
            }
            return builder.ToString();
        }
        #endregion

        #region Private Methods - General
        private static bool RequiresDecryption(string nfcPayload)
        {
            return nfcPayload.Contains(PayloadEncryptedPrefix);
        }
        #endregion
    }
}
