/*
 * Contract for reversible byte protection, with a protect and an unprotect step.
 */
namespace BrabeZa.VpnService.Implementation.Lightway
{
    public interface IConfigEncryptionService
    {
        byte[] Protect(byte[] bytesToProtect);
        byte[] Unprotect(byte[] bytesToUnprotect);
    }
}
