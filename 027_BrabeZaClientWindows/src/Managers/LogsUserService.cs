using System.Windows;
using BrabeZa.Client.Engine.Services;
using BrabeZa.Common.Shared.IO;

namespace BrabeZa.Client.Windows.Managers
{
    /// <summary>
    /// The connection logs the engine returns, as text or saved to a file the user can find: in
    /// a folder under Documents, or wherever the user picks in a save dialog.
    /// </summary>
    public class LogsUserService : ILogsUserService
    {
        private const string LogsFileName = "BrabeZaLogs.txt";

        private readonly ISupportService _supportService;
        private readonly IDialogService _dialogService;

        public LogsUserService(ISupportService supportService, IDialogService dialogService)
        {
            _supportService = supportService;
            _dialogService = dialogService;
        }

        public string GetLogs(bool containsDetails = false)
        {
            return _supportService.GetConnectionLogs(containsDetails);
        }

        public bool SaveLogsWithDialog(Window owner = null)
        {
            var path = _dialogService.ShowSaveFileDialog("Text files (*.txt)|*.txt", LogsFileName);
            return !string.IsNullOrEmpty(path) && _supportService.SaveConnectionLogs(new DiskLocation(DiskArea.FullPath, path));
        }

        /// <summary>
        /// Without a location the logs go to Documents\&lt;folderPath&gt;\BrabeZaLogs.txt.
        /// </summary>
        public bool SaveLogsToLocation(string folderPath, DiskLocation location = null)
        {
            return _supportService.SaveConnectionLogs(location ?? new DiskLocation(DiskArea.documents, folderPath, LogsFileName));
        }
    }
}
