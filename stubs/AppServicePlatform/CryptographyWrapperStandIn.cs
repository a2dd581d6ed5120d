// Stand-in for DPAPI (ProtectedData, behind the App Service's ICryptographyWrapper): there is no per-user or
// per-machine key store here, so the data stays as it is (the files it is written to are the service's own);
// random bytes come from the system's generator as on Windows.
using System.Security.Cryptography;
using BrabeZa.AppService.Implementation.Encryption;

namespace BrabeZa.AppService.Platform;

public class CryptographyWrapperStandIn : ICryptographyWrapper
{
    public byte[] Protect(byte[] userData, byte[] optionalEntropy, DataProtectionScope scope) => (byte[])userData.Clone();

    public byte[] Unprotect(byte[] encryptedData, byte[] optionalEntropy, DataProtectionScope scope) => (byte[])encryptedData.Clone();

    public byte[] GetRandomBytes(int count) => RandomNumberGenerator.GetBytes(count);
}
