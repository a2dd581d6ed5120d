using System.Diagnostics;
using BrabeZa.Common.Shared.IO;

namespace BrabeZa.Utils.Services.Processes
{
    /// <summary>
    /// Provides various process control functions.
    /// </summary>
    public interface IProcessService
    {
        IProcess CreateProcess(ProcessStartInfo startInfo);
        IProcess StartProcess(string fileName, string arguments, bool redirectOutput = false);
        IProcess StartProcessSilently(string fileName, string arguments, bool captureContents = false);
        IProcess StartProcessSilentlyElevated(string fileName, string arguments, bool redirectOutput = false);
        void StartProcessAsCurrentUser(string fileName, string arguments = null);
        bool IsRunning(string processName);
        void KillProcess(string processName);
        void ShowFolder(DiskLocation diskLocation);
        void ShowFolder(string diskLocation);
    }
}
