/*
 * Declares writing a payload with its MIME type, optionally read-only, and resetting it.
 */
namespace Quavilix.Sorbet.Model.Interfaces
{
    public interface INfcWriter
    {
        void ProcessPayload(string payload, string mimeType, bool makeReadOnly);
        void ResetPayload();
    }
}
