/*
 * Result of an NFC read, holding either a status alone or a payload. A payload always sets
 * Success, and both values are fixed after construction.
 */
namespace Quavilix.Sorbet.Model
{
    public class NfcResult
    {
        public NfcResult(NfcResultStatus status)
        {
            Status = status;
        }

        public NfcResult(string payload)
        {
            Status = NfcResultStatus.Success;
            Payload = payload;
        }

        public NfcResultStatus Status { get; private set; }

        public string Payload { get; private set; }
    }
}
