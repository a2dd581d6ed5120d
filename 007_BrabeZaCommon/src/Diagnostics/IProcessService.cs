/*
 * Contract for starting, locating, stopping and reading processes, including a graceful Ctrl-C
 * stop with an optional wait for the process to exit.
 */
namespace BrabeZa.Common.Diagnostics;

using System.Diagnostics;
using BrabeZa.Common.Service;

public interface IProcessService
{
    IProcess Start(ProcessStartInfo startInfo);
    void Kill(IProcess process);
    string ReadStandardOutput(IProcess process);
    bool WaitForExit(IProcess process, int timeout = -1);
    bool SendCtrlC(IProcess process, int? waitForExitTimeout = null);
    IProcess? GetProcess(string processName, string? specifiedPath = null);
}
