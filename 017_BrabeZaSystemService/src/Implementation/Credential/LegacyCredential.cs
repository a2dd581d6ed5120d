/*
 * Loads a 32-byte secret kept as Base64 in a ProgramData file and splits it into a 16-byte key and
 * a 16-byte IV. A new random secret is generated and written when the file is missing or decodes
 * to another length. One lock serializes reads and writes, so concurrent callers get the same
 * bytes.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using BrabeZa.Common.Shared.IO;

namespace BrabeZa.SystemService.Implementation.Credential
{
    /// <summary>
    /// Keeps the machine's data key in the service's own data folder, creating it on first use.
    /// </summary>
    public class LegacyCredential : ILegacyCredential
    {
        private const int KeyBytes = 16;

        private readonly IDiskIOService _diskIOService;
        private readonly DiskFile _file = new DiskFile(DiskArea.ProgramData, "Credential", "LegacyCredential");
        private readonly object _sync = new object();

        public LegacyCredential(IDiskIOService diskIOService)
        {
            _diskIOService = diskIOService;
        }

        public (byte[] Key, byte[] Iv) GetKey()
        {
            lock (_sync)
            {
                byte[] data = null;
                if (_diskIOService.IsFileExists(_file))
                {
                    data = Convert.FromBase64String(_diskIOService.ReadAllText(_file));
                }

                // Any other decoded length, for example 24 bytes, replaces the file with fresh
                // random bytes, and the earlier content is no longer returned. Text that is not
                // valid Base64 throws from Convert.FromBase64String instead.
                if (data == null || data.Length != KeyBytes * 2)
                {
                    data = RandomNumberGenerator.GetBytes(KeyBytes * 2);
                    _diskIOService.WriteAllText(_file, Convert.ToBase64String(data));
                }

                // The first 16 bytes are the key and the last 16 the IV.
                return (data.Take(KeyBytes).ToArray(), data.Skip(KeyBytes).ToArray());
            }
        }
    }
}
