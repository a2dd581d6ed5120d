/*
 * Writes an object value into one node attribute of a DiskLocation file.
 */
using BrabeZa.Common.Shared.IO;

namespace BrabeZa.Utils.Services
{
    public interface IConfigurationService
    {
        void UpdateConfiguration(DiskLocation configFile, string node, string valueAttributeName, object value);
    }
}
