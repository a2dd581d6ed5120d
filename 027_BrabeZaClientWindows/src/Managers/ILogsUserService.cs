/*
 * Declares getting log text, optionally with details, and saving logs either through a dialog or
 * to a folder.
 */
using BrabeZa.Common.Shared.IO;
using System.Windows;

namespace BrabeZa.Client.Windows.Managers
{
    public interface ILogsUserService
    {
        string GetLogs(bool containsDetails = false);
        bool SaveLogsWithDialog(Window owner = null);
        bool SaveLogsToLocation(string folderPath, DiskLocation location = null);
    }
}
