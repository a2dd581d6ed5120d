using System.Threading.Tasks;
using BrabeZa.Common.Shared.IO;

namespace BrabeZa.Common.Shared.ThreatManager {
    public interface IThreatManagerService {
        /// <summary>
        /// The block list file the VPN's DNS filtering reads.
        /// </summary>
        DiskFile BlackListPath { get; }

        bool IsEnabled(ThreatManagerSettings settings);
    }

    public interface IBlockListService {
        Task GenerateBlockFileAsync(ThreatManagerSettings settings);
    }

    public class ThreatManagerService : IThreatManagerService {
        public DiskFile BlackListPath { get; } = new DiskFile(DiskArea.ProgramData, "ThreatManager", "blocklist.txt");

        /// <summary>
        /// On when any of the block lists is on.
        /// </summary>
        public bool IsEnabled(ThreatManagerSettings settings) {
            return settings != null && (settings.BlockTrackers || settings.BlockAds
                || settings.BlockMaliciousSites || settings.BlockAdultsSites);
        }
    }
}
