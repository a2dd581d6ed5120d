/*
 * Forwards data protection and random byte requests unchanged to the .NET ProtectedData and
 * RandomNumberGenerator APIs, so EncryptionService reaches them only through ICryptographyWrapper.
 */
using System.Security.Cryptography;

namespace BrabeZa.AppService.Implementation.Encryption
{
    public class CryptographyWrapper : ICryptographyWrapper
    {
        public byte[] Protect(byte[] userData, byte[] optionalEntropy, DataProtectionScope scope)
        {
            return ProtectedData.Protect(userData, optionalEntropy, scope);
        }

        public byte[] Unprotect(byte[] encryptedData, byte[] optionalEntropy, DataProtectionScope scope)
        {
            return ProtectedData.Unprotect(encryptedData, optionalEntropy, scope);
        }

        /// <summary>
        /// The bytes come from the platform's cryptographic random generator, and a negative count
        /// throws.
        /// </summary>
        public byte[] GetRandomBytes(int count)
        {
            return RandomNumberGenerator.GetBytes(count);
        }
    }
}
