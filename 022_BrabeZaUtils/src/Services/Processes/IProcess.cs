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
        StreamReader StandardOutput { get; }
        StreamReader StandardError { get; }
        int ExitCode { get; }
        bool HasExited { get; }
        void WaitForExit();
        bool WaitForExit(int milliseconds);
        void Kill();
    }
}
