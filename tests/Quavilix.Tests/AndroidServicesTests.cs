using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Nfc;
using Quavilix.Sorbet.Model;
using Quavilix.Sorbet.Providers;
using Quavilix.Sorbet.Service;
using Quavilix.Sorbet.Shared.Droid.Service;
using Xunit;

namespace Quavilix.Tests
{
    public class AndroidServicesTests
    {
        [Fact]
        public async Task LogonTagWrittenThroughTheNfcServiceReadsBackThroughThePayloadService()
        {
            var payloadService = PayloadServiceOfANewDevice();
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
        public void EncryptedCheckpointPayloadReadsBack()
        {
            var payloadService = PayloadServiceOfANewDevice();
            var payload = payloadService.GetPayload(new CheckpointTag { Code = "GATE3", Text = "North gate", Uri = "tel:0123456789" });

            var checkpoint = payloadService.GetCheckpointTag(payload);
            Assert.Equal("GATE3", checkpoint.Code);
            Assert.Equal("North gate", checkpoint.Text);
            Assert.Equal(CheckpointUriType.Telephone, checkpoint.UriType);
            Assert.Equal("0123456789", checkpoint.Recipient);
        }

        /// <summary>
        /// The services as the container joins them on a device.
        /// </summary>
        private static PayloadService PayloadServiceOfANewDevice()
        {
            return new PayloadService(new PayloadProvider(new AndroidEncryptionService()), new DateTimeProvider());
        }
    }
}
