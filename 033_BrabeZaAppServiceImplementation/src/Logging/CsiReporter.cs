/*
 * Collects the newest diagnostic log files and uploads them as one report through the client's
 * begin, add and finish sequence. Nothing is sent unless a feature flag is on and a remote integer
 * setting lies between 1 and 20; that setting also caps how many files are read. The logger is
 * closed before its files are read. The files' text is joined into one body in which each part
 * starts with a header line under the PIA_PART prefix.
 */
using BrabeZa.Common.Logging;
using BrabeZa.Common.Shared;
using BrabeZa.Common.Shared.FeatureFlags;
using BrabeZa.Common.Shared.IO;
using BrabeZa.Services.Common;
using System;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace BrabeZa.AppService.Implementation.Logging
{
	public class CsiReporter : ICsiReporter
	{
		private const string _reportPartNamePrefix = "PIA_PART";
		private readonly ICsiClient _csiClient;
		private readonly IAppVersionHelper _appVersionHelper;
		private readonly IDiskIOService _diskIoService;
		private readonly IFeatureProvider _featureProvider;
		private readonly IDiagnosticLoggerService _diagnosticLogger;

        public CsiReporter(ICsiClient csiClient,
             IDiagnosticLoggerService diagnosticLogger,
            IAppVersionHelper appVersionHelper,
            IDiskIOService diskIoService,
            IFeatureProvider featureProvider)
		{
            this._csiClient = csiClient;
            this._diagnosticLogger = diagnosticLogger;
            this._appVersionHelper = appVersionHelper;
            this._diskIoService = diskIoService;
            this._featureProvider = featureProvider;
		}

		public async Task SendDiagnostics()
		{
			// Example: a value of 5 reads up to five files, while 0 or 21 sends nothing.
			int numberOfFiles = this._featureProvider.GetIntFeatureValue("windows-kdt-2382-number-of-diagnostic-files");
			if (!this._featureProvider.HasFeature(Features.KIsDiagnosticCsiReporterEnabled) ||
				 numberOfFiles <= 0 ||
				 numberOfFiles > 20)
				return;

			// The report is opened before the try block, so if BeginReport throws, FinishReport is
			// not called.
			string reportId = await this._csiClient.BeginReport(new ReportMetadata(
				_appVersionHelper.VersionWithBuildFlavor,
				"windows"));

			bool isSuccessfulUpload = true;

			try
			{
				this._diagnosticLogger.Close();

				StringBuilder logValue = new StringBuilder();
				DiskFolder logFolder = new DiskFolder(DiskArea.kAppData, "Logs/Diagnostics");
				// Sorting names descending and taking the count keeps the highest-sorting names;
				// with three files and a count of 2, the last two alphabetically.
				foreach (DiskLocation diskLocation in _diskIoService.GetFileNames(logFolder)
					.OrderByDescending(file => file.FileName)
					.Take(numberOfFiles))
				{
					logValue.Append(CreateLogSegment(diskLocation.FileName, _diskIoService.ReadAllText(diskLocation)));
				}

				logValue.Append(CreateDiagnosticsSegment("Notes", "None"));

				isSuccessfulUpload = isSuccessfulUpload & await this._csiClient.AddReportContent(reportId, logValue.ToString());
			}
			finally
			{
				// Because this is in the finally block, the report is finished even when reading
				// files or adding content throws.
				isSuccessfulUpload = isSuccessfulUpload & await this._csiClient.FinishReport(reportId);
			}
		}

		private StringBuilder CreateDiagnosticsSegment(string diagnosticHeader,
			string value)
		{
			StringBuilder section = new StringBuilder();

			string diagnosticId = $"/{_reportPartNamePrefix}/{diagnosticHeader}";
			section.AppendLine(diagnosticId);
			section.AppendLine(value);
			return section;
		}

		private StringBuilder CreateLogSegment(string logName,
			string value)
		{
			StringBuilder section = new StringBuilder();

			// Example: a file named app.log gets the header /PIA_PART/app.log?mode=log, followed
			// by its text.
			string logFileId = $"/{_reportPartNamePrefix}/{logName}?mode=log";
			section.AppendLine(logFileId);
			section.AppendLine(value);

			return section;
		}
	}
}
