/*
 * Checks that the Lightway executable is usable by first confirming the file exists and then
 * running it with --version. It waits a bounded time for the process to exit and reads its
 * standard output. Healthy becomes true only when that output is non-blank, so Initialize must run
 * before Healthy means anything.
 */
using System;
using System.Diagnostics;
using Google.Protobuf.WellKnownTypes;
using BrabeZa.Common;
using BrabeZa.Common.Shared.Diagnostics;
using BrabeZa.Common.Shared.IO;
using Microsoft.Extensions.Logging;

namespace BrabeZa.VpnService.Implementation.Lightway
{
    public class LightwayHealthChecker : ILightwayHealthChecker
    {
        /// <summary>
        /// Milliseconds passed to WaitForExit, so 5000 means five seconds.
        /// </summary>
        private const int MaxTimeOut = 5 * 1000; //5s

        private readonly ILogger<LightwayHealthChecker> _logger;
        private readonly IProcessService _processService;
        private readonly IDiskIOService _diskIoService;


        public LightwayHealthChecker(ILogger<LightwayHealthChecker> logger, IProcessService processService,
            IDiskIOService diskIoService)
        {
            _logger = logger;
            _processService = processService;
            _diskIoService = diskIoService;

        }

        /// <summary>
        /// Defaults to false and is only ever set to true, by Initialize; nothing here resets it.
        /// </summary>
        public bool Healthy { get; private set; }


        public void Initialize()
        {

            // Check if the path is valid and exists
            if (!_diskIoService.IsFileExists(LightwayConnector.LightwayPath))
            {
                // A missing executable throws instead of leaving Healthy false, so callers of
                // Initialize must handle the exception.
                throw new Exception($"Critical error: unable to find lightway exe at {LightwayConnector.LightwayPath}");
            }

            // Standard output is redirected so that the version text can be read back after the
            // wait.
            var lightwayProcessInfo = new ProcessStartInfo(LightwayConnector.LightwayPath, "--version")
            {
                CreateNoWindow = true,
                RedirectStandardOutput = true
            };

            IProcess lightwayProcess = _processService.Start(lightwayProcessInfo);

            // A timeout is only logged, and the output is still read afterwards, so a slow process
            // that printed a version still counts as healthy.
            if (!_processService.WaitForExit(lightwayProcess, MaxTimeOut))
            {
                _logger.LogError("Lightway version did not return within a reasonable time.  There may be a problem.");
            }

            string vers = _processService.ReadStandardOutput(lightwayProcess);

            // Output that is empty or whitespace only is treated as a failure, and Healthy stays
            // false.
            if (!string.IsNullOrWhiteSpace(vers))
            {
                _logger.LogInformation($"Lightway detected: {vers}");

                Healthy = true;
            }
            else
            {
                _logger.LogError("Lightway did not return any version information");
            }

        }


    }
}
