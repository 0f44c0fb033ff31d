using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Nfc;
using Quavilix.Sorbet.Model;
using Quavilix.Sorbet.Providers;
using Quavilix.Sorbet.Service;
using Quavilix.Sorbet.Service.Interfaces;
using Quavilix.Sorbet.Shared.Droid.Service;
using Xunit;

namespace Quavilix.Tests
{
    public class AndroidServicesTests
    {
        [Fact]
        public async Task LogonTagWrittenThroughTheNfcServiceReadsBackThroughThePayloadService()
        {
            var payloadService = PayloadServiceOfANewDevice(out _);
            var payload = payloadService.GetPayload(new Logon { AccountKey = "ACME", Username = "guard1", Password = "s3cret" });
            Assert.StartsWith("tid=enc|", payload);
            Assert.DoesNotContain("guard1", payload);

            // Staged as SharedMainActivity.ProcessPayload stages it, then written to the next tag.
            var message = new NdefMessage(new NdefRecord(NdefRecord.TnfExternalType,
                Encoding.UTF8.GetBytes("com.quavilix.smarttask:log"), new byte[0], Encoding.UTF8.GetBytes(payload)));
            var tag = new Tag(new byte[] { 4, 1, 2, 3 });
            var nfcService = new AndroidNfcService();
            Assert.Equal(NfcResultStatus.Success, (await nfcService.WriteTag(tag, message, true)).Status);
            Assert.Equal(NfcResultStatus.ReadOnlyTagDiscovered, (await nfcService.EraseTag(tag)).Status);

            // The tag comes into the field under the app's NDEF filter, and is read as
            // SharedMainActivity.ProcessNfcRead reads it.
            var filter = new IntentFilter(NfcAdapter.ActionNdefDiscovered);
            filter.AddDataScheme("vnd.android.nfc");
            filter.AddDataAuthority("ext", null);
            filter.AddDataPath("/com.quavilix.smarttask:log", 0);
            var adapter = new NfcAdapter();
            var target = new Intent(Application.Context, typeof(AndroidServicesTests)).AddFlags(ActivityFlags.SingleTop);
            adapter.EnableForegroundDispatch(null, PendingIntent.GetActivity(Application.Context, 0, target, PendingIntentFlags.CancelCurrent), new[] { filter }, null);
            Assert.True(adapter.Discover(tag));
            var intent = ActivityManager.FromContext(Application.Context).StartedActivities.Last(i => nfcService.GetTag(i) == tag);
            Assert.Equal(NfcAdapter.ActionNdefDiscovered, intent.Action);

            var text = Encoding.UTF8.GetString(nfcService.GetNdefMessages(intent).Single().GetRecords()[0].GetPayload());
            var logon = payloadService.GetLogon(text);
            Assert.Equal("ACME", logon.AccountKey);
            Assert.Equal("guard1", logon.Username);
            Assert.Equal("s3cret", logon.Password);
        }

        [Fact]
        public void EncryptedCheckpointPayloadDecryptsOnlyUnderTheDevicesKey()
        {
            var payloadService = PayloadServiceOfANewDevice(out var encryptionService);
            var payload = payloadService.GetPayload(new CheckpointTag { Code = "GATE3", Text = "North gate", Uri = "tel:0123456789" });

            var checkpoint = payloadService.GetCheckpointTag(payload);
            Assert.Equal("GATE3", checkpoint.Code);
            Assert.Equal("North gate", checkpoint.Text);
            Assert.Equal(CheckpointUriType.Telephone, checkpoint.UriType);
            Assert.Equal("0123456789", checkpoint.Recipient);

            PayloadServiceOfANewDevice(out var otherDevice);
            var encrypted = payload.Split('|')[1];
            Assert.ThrowsAny<CryptographicException>(() => otherDevice.Decrypt(encrypted));
            var altered = encrypted.Substring(0, 4) + (encrypted[4] == 'A' ? 'B' : 'A') + encrypted.Substring(5);
            Assert.ThrowsAny<CryptographicException>(() => encryptionService.Decrypt(altered));
        }

        /// <summary>
        /// The services as the container joins them on a device whose key DatabaseModelService
        /// has just generated and stored, as it does at the first start.
        /// </summary>
        private static PayloadService PayloadServiceOfANewDevice(out AndroidEncryptionService encryptionService)
        {
            var keyStore = new KeyStore();
            encryptionService = new AndroidEncryptionService(keyStore);
            keyStore.Save(nameof(DatabaseModelService), encryptionService.GenerateKey());
            return new PayloadService(new PayloadProvider(encryptionService), new DateTimeProvider());
        }

        /// <summary>
        /// The device's secure storage.
        /// </summary>
        private sealed class KeyStore : ISecureStorageService
        {
            private readonly Dictionary<string, string> _values = new Dictionary<string, string>();

            public bool Created { get; set; }

            public void Save(string key, string value) => _values[key] = value;

            public string Retrieve(string key) => _values.TryGetValue(key, out var value) ? value : string.Empty;
        }
    }
}
