/*
 * Supplies the key and IV for data files from an encrypted data-key.bin in the given folder. When
 * that file is missing, cannot be decrypted, or yields the wrong length, the file is deleted and
 * new key material is stored in its place. New material prefers a key and IV from the system
 * service client and otherwise uses 32 random bytes. It is encrypted to the file before being
 * split into a 16-byte Key and a 16-byte IV.
 */
using BrabeZa.AppService.Implementation.Encryption;
using BrabeZa.Common.Shared.IO;
using BrabeZa.SystemService.Grpc;
using Microsoft.Extensions.Logging;

namespace BrabeZa.AppService.Implementation.SharedLibrary
{
    public class DataFileKeyStore : IDataFileKeyStore
    {
        /// <summary>
        /// Total length of the stored material: 16 bytes of key followed by 16 bytes of IV.
        /// </summary>
        private const int KeyIVBytes = 32;

        private readonly IDiskIOService _diskIOService;
        private readonly ICryptographyWrapper _cryptoWrapper;
        private readonly ISystemServiceClientFactory _clientFactory;
        private readonly ILogger<DataFileKeyStore> _logger;
        private readonly IEncryptionService _encryptionService;

        public DataFileKeyStore(
            IDiskIOService diskIOService, 
            ICryptographyWrapper cryptoWrapper, 
            ISystemServiceClientFactory clientFactory,
            ILogger<DataFileKeyStore> logger,
            IEncryptionService encryptionService)
        {
            _diskIOService = diskIOService;
            _cryptoWrapper = cryptoWrapper;
            _clientFactory = clientFactory;
            _logger = logger;
            _encryptionService = encryptionService;
        }

        public IDataFileKeyStore.DataFileKey GetDataFileKey(DiskFolder diskFolder)
        {
            var file = diskFolder.CombineFile("data-key.bin");

            if (_diskIOService.IsFileExists(file))
            {
                try
                {
                    // Could throw exception 
                    var encryptedKey = _encryptionService.DecryptFromFile(file);
                    // A decryption failure and an InvalidDataException from a wrong-length result
                    // both land in the catch, so an unreadable file is deleted and replaced
                    // instead of failing the call.
                    return ToDataFileKey(encryptedKey);
                }
                catch (Exception e)
                {
                    _logger.LogError(e, "Unable to decrypt existing file. Deleting and creating a new DataFileKey");
                    _diskIOService.DeleteFile(file);
                }
            }

            return GetAndStoreNewEncryptedKey(file);
        }

        private IDataFileKeyStore.DataFileKey GetAndStoreNewEncryptedKey(DiskFile outputFile)
        {
            var client = _clientFactory.GetClient();
            // Random bytes are drawn first so that keyData already holds a 32-byte fallback if the
            // service call throws or returns an empty key.
            var keyData = _cryptoWrapper.GetRandomBytes(KeyIVBytes);

            try
            {
                var result = client.GetEncryptionKey(new GetEncryptionKeyRequest());

                // Only a non-null, non-empty Key replaces the fallback, with the IV appended after
                // it; for example, a 16-byte key plus a 16-byte IV gives the 32 bytes that
                // ToDataFileKey expects.
                if (result?.Key != null && !result.Key.IsEmpty)
                {
                    var key = result.Key.ToByteArray();
                    var iv = result.Iv.ToByteArray();
                    keyData = key.Concat(iv).ToArray();
                }
            }
            catch (Exception e)
            {
                _logger.LogError(e, "Exception in communicating to SystemService");
            }

            // The chosen material is written encrypted before it is returned, so the next
            // GetDataFileKey call reads the same key from disk.
            _encryptionService.EncryptToFile(keyData, outputFile);

            return ToDataFileKey(keyData);
        }

        private IDataFileKeyStore.DataFileKey ToDataFileKey(byte[] keyData)
        {
            // Any length other than 32 is rejected; the range 0..16 gives bytes 0–15 as Key, and
            // 16..32 gives bytes 16–31 as IV.
            if (keyData.Length != KeyIVBytes)
                throw new InvalidDataException("Invalid key size");

            return new IDataFileKeyStore.DataFileKey
            {
                Key = keyData[0..16],
                IV = keyData[16..KeyIVBytes]
            };
        }
    }
}
