// Stand-in for DPAPI with the machine key (ProtectedData, behind the App Service's IConfigEncryptionService): there
// is no machine key store here, so the bytes stay as they are and the reader (the System Service) gets them as
// written.
using BrabeZa.AppService.Implementation.Services;

namespace BrabeZa.AppService.Platform;

public class ConfigEncryptionServiceStandIn : IConfigEncryptionService
{
    public byte[] Protect(byte[] bytesToProtect) => (byte[])bytesToProtect.Clone();

    public byte[] Unprotect(byte[] bytesToUnprotect) => (byte[])bytesToUnprotect.Clone();
}
