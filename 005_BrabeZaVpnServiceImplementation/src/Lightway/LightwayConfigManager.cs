/*
 * Writes a Lightway configuration to disk as indented JSON that leaves out null properties,
 * encrypted through the injected encryption service. Before each write it prunes older .config
 * files from the Lightway\Config data folder. It then stores the new file under a timestamped name
 * and returns its location.
 */
using System;
using System.Linq;
using System.Text.Json;
using BrabeZa.Common.Shared.BuildConfig;
using BrabeZa.Common.Shared.IO;
using BrabeZa.VpnService.Implementation.Lightway.Data;
using Microsoft.Extensions.Logging;

namespace BrabeZa.VpnService.Implementation.Lightway
{
    public class LightwayConfigManager : ILightwayConfigManager
    {
        private readonly ILogger<LightwayConfigManager> _logger;
        private readonly IDiskIOService _diskIOService;
        private readonly IConfigEncryptionService _configEncryptionService;
        /// <summary>
        /// Every save and every pruning pass use this one folder in the data area.
        /// </summary>
        private readonly DiskFolder _configDir =
            new DiskFolder(DiskArea.Data, "Lightway\\Config");

        public LightwayConfigManager(
            ILogger<LightwayConfigManager> logger,
            IDiskIOService diskIOService,
            IConfigEncryptionService configEncryptionService,
            IBuildConfigurationHelper buildConfigurationHelper)
        {
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _diskIOService = diskIOService ?? throw new ArgumentNullException(nameof(diskIOService));
            _configEncryptionService = configEncryptionService;
        }

        public DiskLocation Save(LightwayConfig config)
        {
            JsonSerializerOptions options = new () { WriteIndented = true, IgnoreNullValues = true };
            byte[] configBytes = JsonSerializer.SerializeToUtf8Bytes(config, options);

            _logger.LogInformation("saving lightway config");
            try
            {
                var logFileNames = _diskIOService.GetFileNames(_configDir);
                // Names are sorted descending and the first four are skipped, so the four
                // highest-sorting .config files (matched case-insensitively) survive and the rest
                // are deleted. After the new file is written the folder holds at most five .config
                // files.
                var oldLogFileNames = logFileNames
                    .Where(x => x.FileName.EndsWith(".config", StringComparison.OrdinalIgnoreCase))
                    .OrderByDescending(x => x.FileName)
                    .Skip(4);
                foreach (var oldLogFileName in oldLogFileNames)
                {
                    _diskIOService.DeleteFile(oldLogFileName);
                }
            }
            catch (Exception ex)
            {
                // A failed cleanup is only logged, and the save still goes ahead.
                _logger.LogError(ex, "Error cleaning up old Lightway config files");
            }

            var logFile = _configDir.CombineFile($"Lightway_{DateTime.Now:yyyyMMdd_hhmmss_fffff}.config");

            _diskIOService.CreateDirectory(logFile);
            // Encryption runs after serialization and cleanup, and only the protected bytes are
            // passed to the write.
            var encryptedBytes = _configEncryptionService.Protect(configBytes);
            _diskIOService.WriteAllBytes(logFile, encryptedBytes);
            _logger.LogDebug($"Config saved in {logFile}");
            return logFile;
        }
    }
}
