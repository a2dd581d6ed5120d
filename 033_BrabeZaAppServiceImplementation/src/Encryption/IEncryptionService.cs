/*
 * File-level encrypt and decrypt contract keyed by DiskLocation, implemented by EncryptionService.
 */
using BrabeZa.Common.Shared.IO;

namespace BrabeZa.AppService.Implementation.Encryption
{
    public interface IEncryptionService
    {
        void EncryptToFile(byte[] data, DiskLocation outFile);

        byte[] DecryptFromFile(DiskLocation inFile);
    }
}
