using System.Security.Cryptography;

namespace BrabeZa.AppService.Implementation.Services
{
    /// <summary>
    /// DPAPI with the machine's key, so the services running on this machine can read what the App Service writes.
    /// </summary>
    public class ConfigEncryptionService : IConfigEncryptionService
    {
        public byte[] Protect(byte[] bytesToProtect) => ProtectedData.Protect(bytesToProtect, null, DataProtectionScope.LocalMachine);

        public byte[] Unprotect(byte[] bytesToUnprotect) => ProtectedData.Unprotect(bytesToUnprotect, null, DataProtectionScope.LocalMachine);
    }
}
