/*
 * Backs the dialog shown after logs are collected. On activation it reads a text file in the cache
 * area that holds the path of the last collected log, and exposes that path only if the file it
 * names exists. ShowFolder then opens the folder for that path and confirms the dialog.
 */
using Common.Logging;
using BrabeZa.Client.Engine.Services;
using BrabeZa.Client.Windows.Main;
using System;
using BrabeZa.Common.Shared.IO;
using BrabeZa.Utils.Services.Processes;
using BrabeZa.Utils;

namespace BrabeZa.Client.Windows.X3.VPN.BugReport
{
    public class SendBugReportMailViewModel : GenericDialogViewModelBase, ISendBugReportMailViewModel
    {
        private static readonly ILog Log = LogManager.GetLogger<SendBugReportMailViewModel>();

        private readonly IProcessService _processService;
        private readonly Common.Shared.IO.IDiskIOService _diskIOService;

        /// <summary>
        /// Name of the cache file whose text is the last collected log's path.
        /// </summary>
        private const string _lastCollectedLogFilePath = "LastCollectedLogFilePath.txt";

        public SendBugReportMailViewModel(
            IPreferencesService prefs,
            IProcessService processService, 
            Common.Shared.IO.IDiskIOService diskIOService) : base(prefs)
        {
            _processService = processService ?? throw new NullReferenceException(nameof(processService));
            _diskIOService = diskIOService ?? throw new NullReferenceException(nameof(diskIOService));
        }

        private string _filePath;

        public string FilePath
        {
            get { return _filePath; }
            set { Set(ref _filePath, value); }
        }

        public void ShowFolder()
        {
            _processService.ShowFolder(FilePath);
            Confirm();
        }

        protected override async System.Threading.Tasks.Task OnActivateAsync(System.Threading.CancellationToken cancellationToken)
        {
            // Cleared first so that a path from an earlier activation never survives when the
            // pointer file is missing or names a file that no longer exists.
            FilePath = "";

            DiskLocation lastCollectedFileLocation = new DiskLocation(
                DiskArea.Cache,
                _lastCollectedLogFilePath);

            if (_diskIOService.IsFileExists(lastCollectedFileLocation))
            {
                string fileContent = _diskIOService.ReadAllText(lastCollectedFileLocation);
                // Surrounding quotes, line breaks and spaces are stripped. For example, a quoted
                // logs.zip followed by a line break becomes logs.zip, which is then checked on
                // disk before it is used.
                var path = fileContent.Trim('"', '\r', '\n', ' ');
                if (!string.IsNullOrWhiteSpace(fileContent) && _diskIOService.IsFileExists(path))
                {
                    FilePath = path;
                }
                Log.Info($"Last collected log file found at {path} (from {lastCollectedFileLocation})");
            }
            else
            {
                Log.Error($"Could not find the last collected log file path");
            }
            await base.OnActivateAsync(cancellationToken);
        }
    }
}
