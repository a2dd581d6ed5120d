/*
 * Encrypts and decrypts byte arrays with Windows DPAPI in current-user scope and no extra entropy,
 * so only the same Windows user account can unprotect them.
 */
using System.Security.Cryptography;

namespace BrabeZa.VpnService.Implementation.Lightway
{
    public class ConfigEncryptionService:IConfigEncryptionService
    {
        public byte[] Protect(byte[] bytesToProtect)
        {
            return ProtectedData.Protect(bytesToProtect, null, DataProtectionScope.CurrentUser);
        }

        public byte[] Unprotect(byte[] bytesToUnprotect)
        {
            return ProtectedData.Unprotect(bytesToUnprotect, null, DataProtectionScope.CurrentUser);
        }
    }
}
