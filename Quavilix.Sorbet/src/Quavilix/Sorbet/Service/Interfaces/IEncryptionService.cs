/*
 * Declares string encryption and decryption, and generating a key as a string.
 */
namespace Quavilix.Sorbet.Service.Interfaces
{
    public interface IEncryptionService
    {
        string Encrypt(string input);
        string Decrypt(string input);
        string GenerateKey();
    }
}
