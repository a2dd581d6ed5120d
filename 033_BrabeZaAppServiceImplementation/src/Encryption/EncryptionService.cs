/*
 * Stores byte arrays on disk, protected for the current Windows user, and reads them back.
 * EncryptToFile protects the data and then writes it. DecryptFromFile reads the whole file and
 * then unprotects it. Both use the CurrentUser scope and null entropy, and they must keep matching
 * or reading back fails.
 */
using System;
using System.IO;
using BrabeZa.Common.Shared.IO;

namespace BrabeZa.AppService.Implementation.Encryption
{
    internal class EncryptionService : IEncryptionService
    {
        private readonly IDiskIOService _diskIoService;
        private readonly ICryptographyWrapper _cryptographyWrapper;

        public EncryptionService(IDiskIOService diskIoService, ICryptographyWrapper cryptographyWrapper)
        {
            _diskIoService = diskIoService;
            _cryptographyWrapper = cryptographyWrapper;
        }

        public void EncryptToFile(byte[] data, DiskLocation outFile)
        {
            // Protection runs before any disk call, so a failure here leaves the target file
            // untouched.
            var encryptedData = _cryptographyWrapper.Protect(data, null, System.Security.Cryptography.DataProtectionScope.CurrentUser);

            _diskIoService.CreateDirectory(outFile);
            _diskIoService.WriteAllBytes(outFile, encryptedData);
        }

        public byte[] DecryptFromFile(DiskLocation inFile)
        {
            // A missing file yields an empty array, not null or an exception.
            if (!_diskIoService.IsFileExists(inFile))
                return Array.Empty<byte>();

            using var fs = _diskIoService.ReadFile(inFile);
            var length = fs.Length;

            if (!fs.CanRead)
                throw new IOException("Could not read the stream.");

            var bytes = new byte[length];

            // One Read must fill the buffer: if a 256-byte file returns only 100 bytes, this
            // throws instead of decrypting a partial blob.
            if (fs.Read(bytes, 0, (int)length) != length)
                throw new IOException("Could not read the whole key file.");

            return _cryptographyWrapper.Unprotect(bytes, null, System.Security.Cryptography.DataProtectionScope.CurrentUser);
        }
    }
}
