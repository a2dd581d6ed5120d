using System;
using System.IO;

namespace BrabeZa.Utils.Services.Processes
{
    /// <summary>
    /// The members of System.Diagnostics.Process that callers use, so that a process can be
    /// replaced.
    /// </summary>
    public interface IProcess : IDisposable
    {
        event Action<string> OutputDataReceived;
        event Action<string> ErrorDataReceived;
        StreamReader StandardOutput { get; }
        StreamReader StandardError { get; }
        int ExitCode { get; }
        bool HasExited { get; }
        void Start();
        void BeginOutputReadLine();
        void BeginErrorReadLine();
        void WaitForExit();
        bool WaitForExit(int milliseconds);
        void Kill();
    }
}
