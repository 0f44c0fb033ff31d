/*
 * Declares paired string-to-string calls for decrypting and encrypting a payload.
 */
namespace Quavilix.Sorbet.Service.Interfaces
{
    public interface IPayloadProvider
	{
		string GetDecryptedPayload(string payload);
		string GetEncryptedPayload(string payload);
	}
}
