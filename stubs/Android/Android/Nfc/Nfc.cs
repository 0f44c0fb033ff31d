// Stands in for Mono.Android's Android.Nfc: the NFC adapter, tags and NDEF messages. A tag carries
// the NDEF messages handed in by the host (Tag.Messages, which a write changes). The device's
// adapter is NfcAdapter.DeviceAdapter (host-settable; null for a device without NFC).
// Host entry: NfcAdapter.Discover(tag) dispatches the tag as Android does to the activity that
// enabled foreground dispatch: NDEF_DISCOVERED when its first record's URI matches an NDEF filter,
// else TAG_DISCOVERED; the intent carries the tag under ExtraTag and its messages under
// ExtraNdefMessages.
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;

namespace Android.Nfc
{
    public sealed class NfcAdapter : Java.Lang.Object
    {
        public const string ActionNdefDiscovered = "android.nfc.action.NDEF_DISCOVERED";
        public const string ActionTagDiscovered = "android.nfc.action.TAG_DISCOVERED";
        public const string ExtraTag = "android.nfc.extra.TAG";
        public const string ExtraNdefMessages = "android.nfc.extra.NDEF_MESSAGES";

        private Activity _dispatchActivity;
        private PendingIntent _dispatchIntent;
        private IntentFilter[] _dispatchFilters;

        public static NfcAdapter DeviceAdapter { get; set; } = new NfcAdapter();

        public static NfcAdapter GetDefaultAdapter(Context context)
        {
            return DeviceAdapter;
        }

        public void EnableForegroundDispatch(Activity activity, PendingIntent intent, IntentFilter[] filters, string[][] techLists)
        {
            _dispatchActivity = activity;
            _dispatchIntent = intent;
            _dispatchFilters = filters;
        }

        public void DisableForegroundDispatch(Activity activity)
        {
            if (_dispatchActivity == activity)
            {
                _dispatchActivity = null;
                _dispatchIntent = null;
                _dispatchFilters = null;
            }
        }

        /// <summary>A tag comes into the field; false if no activity takes it. (With no filters the
        /// dispatch activity takes every tag as TAG_DISCOVERED.)</summary>
        public bool Discover(Tag tag)
        {
            var pendingIntent = _dispatchIntent;
            var filters = _dispatchFilters;
            if (pendingIntent == null)
            {
                return false;
            }

            var data = tag.Messages.FirstOrDefault()?.GetRecords().FirstOrDefault()?.ToUri();
            string action = null;
            if (filters != null && filters.Any(f => f.Matches(ActionNdefDiscovered, data)))
            {
                action = ActionNdefDiscovered;
            }
            else if (filters == null || filters.Any(f => f.Matches(ActionTagDiscovered, null)))
            {
                action = ActionTagDiscovered;
            }

            if (action == null)
            {
                return false;
            }

            var template = pendingIntent.Intent;
            var intent = template.ComponentType != null ? new Intent(Application.Context, template.ComponentType) : new Intent();
            intent.SetAction(action).SetFlags(template.Flags);
            if (action == ActionNdefDiscovered)
            {
                intent.SetDataAndType(data, null);
            }

            if (template.Extras != null)
            {
                intent.PutExtras(template.Extras);
            }

            intent.PutExtra(ExtraTag, tag);
            intent.Put(ExtraNdefMessages, tag.Messages.ToArray());
            Application.Context.StartActivity(intent);
            return true;
        }
    }

    public sealed class Tag : Java.Lang.Object, Android.OS.IParcelable
    {
        public Tag(byte[] id, params NdefMessage[] messages)
        {
            Id = id;
            Messages = new List<NdefMessage>(messages);
        }

        public byte[] Id { get; }

        public IList<NdefMessage> Messages { get; }

        public bool IsReadOnly { get; set; }
    }

    public sealed class NdefMessage : Java.Lang.Object, Android.OS.IParcelable
    {
        private readonly NdefRecord[] _records;

        public NdefMessage(params NdefRecord[] records)
        {
            _records = records;
        }

        public NdefRecord[] GetRecords()
        {
            return _records;
        }
    }

    public sealed class NdefRecord : Java.Lang.Object
    {
        public const short TnfExternalType = 4;

        private readonly byte[] _type;
        private readonly byte[] _id;
        private readonly byte[] _payload;

        public NdefRecord(short tnf, byte[] type, byte[] id, byte[] payload)
        {
            Tnf = tnf;
            _type = type;
            _id = id;
            _payload = payload;
        }

        public short Tnf { get; }

        public byte[] GetPayload()
        {
            return _payload;
        }

        /// <summary>An external-type record's URI, vnd.android.nfc://ext/{type} in lower case, as
        /// Android matches it against intent filters; null for other records.</summary>
        internal Android.Net.Uri ToUri()
        {
            return Tnf == TnfExternalType
                ? Android.Net.Uri.Parse("vnd.android.nfc://ext/" + System.Text.Encoding.UTF8.GetString(_type).ToLowerInvariant())
                : null;
        }
    }
}
