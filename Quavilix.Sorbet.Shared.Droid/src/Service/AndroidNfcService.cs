using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.Content;
using Android.Nfc;
using Quavilix.Sorbet.Model;

namespace Quavilix.Sorbet.Shared.Droid.Service
{
    /// <summary>
    /// Reads the NDEF messages and the tag that NFC dispatch puts in an intent, and writes or
    /// erases a tag's NDEF message. Write and erase leave a read-only tag untouched.
    /// </summary>
    public class AndroidNfcService : Interfaces.INfcService
    {
        private const short TnfEmpty = 0;

        /// <summary>
        /// Empty for an intent that carries no NDEF messages, such as a notification tap.
        /// </summary>
        public List<NdefMessage> GetNdefMessages(Intent intent)
        {
            var messages = intent?.Extras?.Get(NfcAdapter.ExtraNdefMessages) as IEnumerable<NdefMessage>;
            return messages?.ToList() ?? new List<NdefMessage>();
        }

        public Tag GetTag(Intent intent)
        {
            return intent?.GetParcelableExtra(NfcAdapter.ExtraTag) as Tag;
        }

        /// <summary>
        /// Erasing writes one empty record, as Android leaves a formatted tag with no data.
        /// </summary>
        public Task<NfcResult> EraseTag(Tag tag)
        {
            var emptyMessage = new NdefMessage(new NdefRecord(TnfEmpty, new byte[0], new byte[0], new byte[0]));
            return Task.FromResult(Write(tag, emptyMessage, false));
        }

        public Task<NfcResult> WriteTag(Tag tag, NdefMessage ndefMessage, bool makeReadOnly)
        {
            return Task.FromResult(Write(tag, ndefMessage, makeReadOnly));
        }

        private static NfcResult Write(Tag tag, NdefMessage ndefMessage, bool makeReadOnly)
        {
            if (tag == null || ndefMessage == null)
            {
                return new NfcResult(NfcResultStatus.Failure);
            }

            if (tag.IsReadOnly)
            {
                return new NfcResult(NfcResultStatus.ReadOnlyTagDiscovered);
            }

            tag.Messages.Clear();
            tag.Messages.Add(ndefMessage);
            tag.IsReadOnly = makeReadOnly;
            return new NfcResult(NfcResultStatus.Success);
        }
    }
}
