/*
 * Contract for saving a Lightway config and returning where it was written.
 */
using BrabeZa.Common.Shared.IO;
using BrabeZa.VpnService.Implementation.Lightway.Data;

namespace BrabeZa.VpnService.Implementation.Lightway
{
    public interface ILightwayConfigManager
    {
        DiskLocation Save(LightwayConfig config);
    }
}
