// Stand-in for DPAPI (ProtectedData, behind IConfigEncryptionService): there is no per-user key store here, so the
// bytes stay as they are and the Lightway stand-in reads the config file as written (the file is owner-only).
using BrabeZa.VpnService.Implementation.Lightway;

namespace BrabeZa.VpnService.Platform;

public class ConfigEncryptionServiceStandIn : IConfigEncryptionService
{
    public byte[] Protect(byte[] bytesToProtect) => (byte[])bytesToProtect.Clone();

    public byte[] Unprotect(byte[] bytesToUnprotect) => (byte[])bytesToUnprotect.Clone();
}
