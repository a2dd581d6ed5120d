/*
 * Contract behind which EncryptionService reaches protect, unprotect and random bytes, with scope
 * and entropy passed per call.
 */
using System.Security.Cryptography;

namespace BrabeZa.AppService.Implementation.Encryption
{
    public interface ICryptographyWrapper
    {
        byte[] Protect(byte[] userData, byte[] optionalEntropy, DataProtectionScope scope);
        byte[] Unprotect(byte[] encryptedData, byte[] optionalEntropy, DataProtectionScope scope);

        byte[] GetRandomBytes(int count);
    }
}
