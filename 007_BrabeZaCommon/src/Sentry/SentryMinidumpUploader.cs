/*
 * Uploads a service's crash dump files to Sentry's minidump endpoint and deletes each one once the
 * server accepts it. UploadMinidumpsAsync lists the service's dump folder, then uploads the files
 * one at a time, awaiting each. A failed or rejected upload only logs and leaves its file in place
 * for a later call. The remaining files still get their turn.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using BrabeZa.Common.Shared.BuildConfig;
using BrabeZa.Common.Shared.IO;
using Microsoft.Extensions.Logging;

namespace BrabeZa.Common.Sentry
{
    public class SentryMinidumpUploader : ISentryMinidumpUploader
    {
        public static readonly string _internalDsn = "";
        public static readonly string _productionDsn = "https://YOUR_ORG.ingest.sentry.io/api/YOUR_PROJECT_ID/minidump/?sentry_key=YOUR_SENTRY_KEY";

        private readonly HttpClient _httpClient;
        private readonly ISentryMinidumpEventGenerator _eventGenerator;
        private readonly IBuildConfigurationHelper _buildConfigurationHelper;
        private readonly IDiskIOService _diskIOService;
        private readonly ILogger<SentryMinidumpUploader> _logger;

        public SentryMinidumpUploader(
            HttpClient httpClient,
            ISentryMinidumpEventGenerator eventGenerator,
            IBuildConfigurationHelper buildConfigurationHelper,
            IDiskIOService diskIOService,
            ILogger<SentryMinidumpUploader> logger)
        {
            _httpClient = httpClient;
            _eventGenerator = eventGenerator;
            _buildConfigurationHelper = buildConfigurationHelper;
            _diskIOService = diskIOService;
            _logger = logger;
        }

        public async Task UploadMinidumpsAsync(ServiceType serviceType, string xvclientVersion)
        {
            var serviceName = ServicePathProvider.GetServiceName(serviceType);
            var dumpFiles = GetDumpFiles(serviceName);

            if (dumpFiles.Length == 0)
            {
                _logger.LogDebug("No dump files found for " + serviceName);
                return;
            }

            foreach (var dumpFile in dumpFiles)
            {
                try
                {
                    var success = await UploadDumpFile(dumpFile, xvclientVersion);

                    if (success)
                    {
                        _logger.LogDebug($"Deleting dump file: {dumpFile}");
                        // Deletion happens after UploadDumpFile returns, by which point its using
                        // blocks have closed the file stream. A file is removed only when the POST
                        // returned 200 OK.
                        _diskIOService.DeleteFile(dumpFile);
                    }
                }
                catch (Exception e)
                {
                    _logger.LogWarning(e, $"Error uploading dump file: {dumpFile}");
                }
            }
        }

        private DiskLocation[] GetDumpFiles(string serviceName)
        {
            try
            {
                // Dumps are looked up in the Logs area under Sentry\ plus the service name plus
                // Dumps. A listing failure yields an empty array, so the caller just logs and
                // returns.
                var diskLocation = new DiskFolder(DiskArea.Logs, "Sentry\\" + serviceName + "Dumps");
                var ret = _diskIOService.GetFileNames(diskLocation);
                return ret;
            }
            catch (Exception e)
            {
                _logger.LogWarning(e, "Error getting crash dump file list");
                return new DiskLocation[0];
            }
        }

        // Returns true if upload was successful
        private async Task<bool> UploadDumpFile(DiskLocation dumpFile, string xvclientVersion)
        {
            _logger.LogDebug($"Starting upload of dump file: {dumpFile}");

            using (var content = new GzipMultipartContent())
            using (var fs = _diskIOService.ReadFile(dumpFile))
            {
                // The request carries two parts. The dump goes under the field
                // upload_file_minidump, with the location's string form as its file name. The
                // event JSON goes under the field sentry.
                content.Add(new StreamContent(fs), "upload_file_minidump", dumpFile.ToString());

                content.Add(new StringContent(_eventGenerator.GenerateEvent(xvclientVersion)), "sentry");

                // The endpoint follows the build configuration, internal or production, as in
                // SentryManager.
                var dsn = _buildConfigurationHelper.BuildConfig.IsInternal() ? _internalDsn : _productionDsn;

                using (var response = await _httpClient.PostAsync(dsn, content))
                {
                    var responseString = await response.Content.ReadAsStringAsync();

                    _logger.LogDebug($"Minidump upload response status: {response.StatusCode}, content: {responseString}");

                    // Only exactly 200 counts as success, so any other status, including other 2xx
                    // codes, keeps the file for a retry. Network errors throw and are caught by
                    // the loop in UploadMinidumpsAsync.
                    return response.StatusCode == HttpStatusCode.OK;
                }
            }
        }
    }
}
