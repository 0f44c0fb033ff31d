/*
 * Declares NFC operations that read NDEF messages or the tag from an Android intent, then
 * asynchronously erase or write that tag.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.Content;
using Android.Nfc;
using Quavilix.Sorbet.Model;

namespace Quavilix.Sorbet.Shared.Droid.Service.Interfaces {
    public interface INfcService {
        List<NdefMessage> GetNdefMessages(Intent intent);
        Tag GetTag(Intent intent);
        Task<NfcResult> EraseTag(Tag tag);
        Task<NfcResult> WriteTag(Tag tag, NdefMessage ndefMessage, bool makeReadOnly);
    }
}
