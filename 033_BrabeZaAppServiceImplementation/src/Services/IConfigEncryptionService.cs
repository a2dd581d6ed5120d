namespace BrabeZa.AppService.Implementation.Services
{
    /// <summary>
    /// Protects configuration files written for other processes; Unprotect reverses Protect for the same bytes.
    /// </summary>
    public interface IConfigEncryptionService
    {
        byte[] Protect(byte[] bytesToProtect);

        byte[] Unprotect(byte[] bytesToUnprotect);
    }
}
