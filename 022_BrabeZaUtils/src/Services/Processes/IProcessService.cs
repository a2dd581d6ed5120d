/*
 * Declares the process calls callers rely on: starting a program normally, silently or silently
 * elevated, each returning an IProcess, which is IDisposable, and opening a folder given as a
 * DiskLocation or path.
 */
using BrabeZa.Common.Shared.IO;

namespace BrabeZa.Utils.Services.Processes
{
    /// <summary>
    /// Provides various process control functions.
    /// </summary>
    public interface IProcessService
    {
        IProcess StartProcess(string fileName, string arguments, bool redirectOutput = false);
        IProcess StartProcessSilently(string fileName, string arguments, bool captureContents = false);
        IProcess StartProcessSilentlyElevated(string fileName, string arguments, bool redirectOutput = false);
        void ShowFolder(DiskLocation diskLocation);
        void ShowFolder(string diskLocation);
    }
}
