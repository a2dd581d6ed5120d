/*
 * Returns a key and IV pair for a config folder.
 */
using BrabeZa.AppService.Implementation.Encryption;
using BrabeZa.Common.Shared.IO;

namespace BrabeZa.AppService.Implementation.SharedLibrary
{
    public interface IDataFileKeyStore
    {
        DataFileKey GetDataFileKey(DiskFolder configFolderLocation);

        /// <summary>
        /// Mutable struct with public array fields; a default instance holds null Key and IV.
        /// </summary>
        public struct DataFileKey
        {
            public byte[] Key;
            public byte[] IV;
        }
    }
}
