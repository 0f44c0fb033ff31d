/*
 * Converts the Logon and CheckpointTag models to and from delimited payload text, with
 * IPayloadProvider handling the encryption layer. Writing builds "tid=log|acc=…|usr=…|pwd=…" or
 * "tid=chk|cod=…|txt=…|uri=…" and encrypts it. Reading decrypts, checks the type marker at the
 * start, splits on '|' and assigns each chunk by the field prefix it contains. Checkpoint reads
 * also classify the Uri, split it into recipient, subject and body, and stamp the read time from
 * IDateTimeProvider. Failures are tagged and swallowed, so callers get null or an empty string
 * rather than an exception.
 */
using Quavilix.Sorbet.Model;
using Quavilix.Sorbet.Providers.Interfaces;
using Quavilix.Sorbet.Service.Interfaces;
using System;
using System.Text;

namespace Quavilix.Sorbet.Service
{
    public class PayloadService : IPayloadService
    {
        #region Public Constructors
        public PayloadService(IPayloadProvider payloadProvider, IDateTimeProvider dateTimeProvider)
        {
            _payloadProvider = payloadProvider;
            _dateTimeProvider = dateTimeProvider;
        }
        #endregion

        #region Private Fields
        private readonly IPayloadProvider _payloadProvider;
        private readonly IDateTimeProvider _dateTimeProvider;

        private const string PayloadLogonPrefix = "tid=log";
        private const string PayloadAccountPrefix = "acc=";
        private const string PayloadUsernamePrefix = "usr=";
        private const string PayloadPasswordPrefix = "pwd=";
        private const char PayloadDelimiter = '|';

        private const string PayloadCheckpointPrefix = "tid=chk";
        private const string PayloadCodePrefix = "cod=";
        private const string PayloadTextPrefix = "txt=";
        private const string PayloadUriPrefix = "uri=";
        private const string UriTelPrefix = "tel:";
        private const string UriSmsPrefix = "sms:";
        private const string UriMailToPrefix = "mailto:";
        private const string UriSmsBodyPrefix = "?body=";
        private const string UriMailToSubjectPrefix = "?subject=";
        private const string UriMailToBodyPrefix = "&body=";
        #endregion

        #region Public Methods
        public Logon GetLogon(string payload)
        {
            Logon results = null;

            try
            {
                // Unencrypted text passes through the provider unchanged, so both plain and
                // "tid=enc|" payloads are accepted.
                payload = _payloadProvider.GetDecryptedPayload(payload);
                // Text not starting with "tid=log|" yields null rather than an empty Logon.
                if (IsLogon(payload))
                {
                    results = new Logon();

                    string[] chunks = payload.Split(PayloadDelimiter);
                    foreach (var chunk in chunks)
                    {
                        // Chunks are tested with Contains in the order account, username,
                        // password, and the first match wins. The "tid=log" chunk matches none and
                        // is skipped. Replace strips the prefix and the null-terminator constant
                        // wherever they occur in the chunk. A later chunk of the same kind
                        // overwrites an earlier one.
                        if (IsAccountKey(chunk))
                        {
                            results.AccountKey = chunk.Replace(Constants.NullTerminate, string.Empty).Replace(PayloadAccountPrefix, string.Empty);
                        }
                        else if (IsUsername(chunk))
                        {
                            results.Username = chunk.Replace(Constants.NullTerminate, string.Empty).Replace(PayloadUsernamePrefix, string.Empty);
                        }
                        else if (IsPassword(chunk))
                        {
                            results.Password = chunk.Replace(Constants.NullTerminate, string.Empty).Replace(PayloadPasswordPrefix, string.Empty);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                e.Tag();
            }

            return results;
        }

        public CheckpointTag GetCheckpointTag(string payload)
        {
            CheckpointTag results = null;

            try
            {
                payload = _payloadProvider.GetDecryptedPayload(payload);
                if (IsCheckpoint(payload))
                {
                    results = new CheckpointTag();

                    string[] chunks = payload.Split(PayloadDelimiter);
                    foreach (var chunk in chunks)
                    {
                        // These are separate ifs, unlike the logon parser, so a chunk containing
                        // several prefixes sets several fields.
                        if (IsCode(chunk))
                        {
                            results.Code = chunk.Replace(Constants.NullTerminate, string.Empty).Replace(PayloadCodePrefix, string.Empty);
                        }

                        if (IsText(chunk))
                        {
                            results.Text = chunk.Replace(Constants.NullTerminate, string.Empty).Replace(PayloadTextPrefix, string.Empty);
                        }

                        if (IsUri(chunk))
                        {
                            results.Uri = chunk.Replace(Constants.NullTerminate, string.Empty).Replace(PayloadUriPrefix, string.Empty);
                        }
                    }

                    // SetUriType must run first, because SetDetail switches on the UriType it
                    // assigns.
                    SetUriType(results);
                    SetDetail(results);

                    // Also record time of checkpoint reached within tag
                    results.CreatedDateTime = _dateTimeProvider.DateTime;
                }
            }
            catch (Exception e)
            {
                e.Tag();
            }

            return results;
        }

        private static void SetDetail(CheckpointTag checkPointTag)
        {
            switch (checkPointTag.UriType)
            {
                case CheckpointUriType.Telephone:
                    checkPointTag.Recipient = checkPointTag.Uri.Replace(UriTelPrefix, string.Empty);
                    break;
                case CheckpointUriType.Sms:
                    var smsParts = checkPointTag.Uri.Replace(UriSmsPrefix, string.Empty).Split(new[] { UriSmsBodyPrefix }, StringSplitOptions.RemoveEmptyEntries);
                    checkPointTag.Recipient = smsParts[0];
                    checkPointTag.Body = smsParts.Length > 1 ? smsParts[1] : null;
                    break;
                case CheckpointUriType.Email:
                    var emailParts = checkPointTag.Uri.Replace(UriMailToPrefix, string.Empty).Split(new[] { UriMailToSubjectPrefix, UriMailToBodyPrefix }, StringSplitOptions.RemoveEmptyEntries);
                    checkPointTag.Recipient = emailParts[0];
                    checkPointTag.Subject = emailParts.Length > 1 ? emailParts[1] : null;
                    checkPointTag.Body = emailParts.Length > 2 ? emailParts[2] : null;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Prefix tests are case-sensitive, and an empty or null Uri leaves UriType as it was.
        /// </summary>
        private static void SetUriType(CheckpointTag checkPointTag)
        {
            if (!string.IsNullOrEmpty(checkPointTag.Uri))
            {
                if (checkPointTag.Uri.StartsWith(UriTelPrefix))
                {
                    checkPointTag.UriType = CheckpointUriType.Telephone;
                }
                else if (checkPointTag.Uri.StartsWith(UriSmsPrefix))
                {
                    checkPointTag.UriType = CheckpointUriType.Sms;
                }
                else if (checkPointTag.Uri.StartsWith(UriMailToPrefix))
                {
                    checkPointTag.UriType = CheckpointUriType.Email;
                }
                else
                {
                    checkPointTag.UriType = CheckpointUriType.Uri;
                }
            }
        }

        /// <summary>
        /// Field values must not contain '|', or GetLogon would split them into extra chunks. A
        /// null logon throws inside the try, and the method then returns an empty string.
        /// </summary>
        public string GetPayload(Logon logon)
        {
            var builder = new StringBuilder();
            try
            {
                var payload = new StringBuilder();
                payload.Append(PayloadLogonPrefix);
                payload.Append(PayloadDelimiter);
                payload.Append(PayloadAccountPrefix);
                payload.Append(logon.AccountKey);
                payload.Append(PayloadDelimiter);
                payload.Append(PayloadUsernamePrefix);
                payload.Append(logon.Username);
                payload.Append(PayloadDelimiter);
                payload.Append(PayloadPasswordPrefix);
                payload.Append(logon.Password);

                builder.Append(_payloadProvider.GetEncryptedPayload(payload.ToString()));
            }
            catch (Exception e)
            {
                e.Tag();
            }
            return builder.ToString();
        }

        /// <summary>
        /// Uses the same layout as the logon payload under the checkpoint marker. CreatedDateTime
        /// and the Uri-derived fields are not written, because the reader recomputes them.
        /// </summary>
        public string GetPayload(CheckpointTag checkpointTag)
        {
            var builder = new StringBuilder();
            try
            {
                var payload = new StringBuilder();
                payload.Append(PayloadCheckpointPrefix);
                payload.Append(PayloadDelimiter);
                payload.Append(PayloadCodePrefix);
                payload.Append(checkpointTag.Code);
                payload.Append(PayloadDelimiter);
                payload.Append(PayloadTextPrefix);
                payload.Append(checkpointTag.Text);
                payload.Append(PayloadDelimiter);
                payload.Append(PayloadUriPrefix);
                payload.Append(checkpointTag.Uri);

                builder.Append(_payloadProvider.GetEncryptedPayload(payload.ToString()));
            }
            catch (Exception e)
            {
                e.Tag();
            }
            return builder.ToString();
        }
        #endregion

        #region Private Methods - General
        /// <summary>
        /// The marker must be followed by the delimiter, so "tid=login" is not a logon payload.
        /// </summary>
        private static bool IsLogon(string payload)
        {
            return payload.StartsWith(PayloadLogonPrefix + PayloadDelimiter);
        }

        private static bool IsAccountKey(string payload)
        {
            return payload.Contains(PayloadAccountPrefix);
        }

        private static bool IsUsername(string payload)
        {
            return payload.Contains(PayloadUsernamePrefix);
        }

        private static bool IsPassword(string payload)
        {
            return payload.Contains(PayloadPasswordPrefix);
        }

        private static bool IsCheckpoint(string payload)
        {
            return payload.StartsWith($"{PayloadCheckpointPrefix}{PayloadDelimiter}");
        }

        private static bool IsCode(string payload)
        {
            return payload.Contains(PayloadCodePrefix);
        }

        private static bool IsText(string payload)
        {
            return payload.Contains(PayloadTextPrefix);
        }

        private static bool IsUri(string payload)
        {
            return payload.Contains(PayloadUriPrefix);
        }
        #endregion
    }
}
