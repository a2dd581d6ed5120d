/*
 * Puts process handling behind interfaces. IProcessService starts processes, finds them by name,
 * optional path or id, waits on them, reads their output, kills them or sends them Ctrl+C. Each
 * process is seen as an IProcess, which exposes its start info, output and error streams, exit
 * code, exit state and an Exited event.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Threading;

namespace BrabeZa.Common.Shared.Diagnostics {
    public interface IProcess {
        event Action<object, EventArgs> Exited;
        StreamReader StandardOutput { get; }
        StreamReader StandardError { get; }
        int ExitCode { get; }
        bool HasExited { get; }
        bool EnableRaisingEvents { get; set; }
        int Id { get; }
        global::System.Diagnostics.ProcessStartInfo StartInfo { get; }
        void WaitForExit();
        /// <summary>
        /// Unlike the parameterless overload, this one takes a limit in milliseconds and returns a
        /// bool.
        /// </summary>
        bool WaitForExit(int milliseconds);

        void Kill();
    }

    public interface IProcessService {
        IProcess Start(global::System.Diagnostics.ProcessStartInfo startInfo);
        void Kill(IProcess process);

        [SuppressMessage("ReSharper", "UnusedMemberInSuper.Global")]
        string ReadStandardOutput(IProcess process);

        [SuppressMessage("ReSharper", "UnusedMemberInSuper.Global")]
        bool WaitForExit(IProcess process, int timeout = Timeout.Infinite);

        bool SendCtrlC(IProcess process, int? waitForExitTimeout = null);
        IProcess GetProcess(string processName, string specifiedPath = null);
        IProcess GetProcessById(int processId);
    }
}
