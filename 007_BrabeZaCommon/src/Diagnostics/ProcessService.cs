/*
 * Starts, finds, waits on and kills processes through System.Diagnostics.Process, handing each
 * back in a ProcessWrapper so callers see only IProcess. SendCtrlC asks a process to stop
 * gracefully: off Windows it sends SIGINT through libc, and on Windows it moves this process onto
 * the target's console and raises Ctrl-C there. Native failures are logged with the last error
 * code and reported as false.
 */
namespace BrabeZa.Common.Diagnostics;

using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using BrabeZa.Common.Service;
using BrabeZa.Common.Shared.Diagnostics;
using Microsoft.Extensions.Logging;

public class ProcessService : IProcessService
{
    private const string KernelDll = "kernel32.dll";

    private const uint _ctrlCEvent = 0u;

    private readonly ILogger<ProcessService> _logger;

    public ProcessService(ILogger<ProcessService> logger)
    {
        _logger = logger;
    }

    public IProcess Start(ProcessStartInfo startInfo)
    {
        var process = new Process() { StartInfo = startInfo };
        process.Start();

        return new ProcessWrapper(process);
    }

    public void Kill(IProcess process)
    {
        process.Kill();
    }

    public string ReadStandardOutput(IProcess process)
    {
        // Requires stdout to be redirected in the start info; reads until the process closes the
        // stream, then trims whitespace such as the trailing newline.
        return process.StandardOutput.ReadToEnd().Trim();
    }

    public bool WaitForExit(IProcess process, int timeout = -1)
    {
        return process.WaitForExit(timeout);
    }

    public IProcess? GetProcess(string processName, string? specifiedPath = null)
    {
        // Names here exclude the extension; given a path, only a process whose main module file
        // name equals it exactly is returned, otherwise the first match.
        Process[] processList = Process.GetProcessesByName(processName);
        var process = specifiedPath == null ?
            processList.FirstOrDefault() :
            processList.FirstOrDefault(x => x.MainModule?.FileName == specifiedPath);
        if (process == null)
        {
            return null;
        }

        return new ProcessWrapper(process);
    }

    public IProcess GetProcessById(int processId)
    {
        return new ProcessWrapper(Process.GetProcessById(processId));
    }

    public bool SendCtrlC(IProcess process, int? waitForExitTimeout = null)
    {
        // Off Windows there are no consoles to attach to: Ctrl-C is the SIGINT signal.
        if (!System.OperatingSystem.IsWindows())
        {
            // A nonzero result means failure, with errno available as the last error.
            if (kill(process.Id, SigInt) != 0)
            {
                _logger.LogError($"Failed to send SIGINT: {Marshal.GetLastWin32Error()}");
                return false;
            }

            // Without a timeout, delivering the signal counts as success.
            return waitForExitTimeout == null || this.WaitForExit(process, waitForExitTimeout.Value);
        }

        // A process can attach to only one console, so this service leaves its own first.
        if (!FreeConsole())
        {
            _logger.LogError($"Failed to free service's console: {Marshal.GetLastWin32Error()}");
            return false;
        }

        if (!AttachConsole((uint)process.Id))
        {
            _logger.LogError($"Failed to attach to console: {Marshal.GetLastWin32Error()}");
            return false;
        }

        // Passing null with true makes this process ignore Ctrl-C, so the event on the shared
        // console stops the target and not the service.
        try
        {
            // Ignore ctrl-c handler temporarily
            if (!SetConsoleCtrlHandler(null, true))
            {
                _logger.LogWarning($"Failed to set console ctrl handler: {Marshal.GetLastWin32Error()}");
            }

            // Group 0 sends the event to every process on the attached console.
            if (!GenerateConsoleCtrlEvent(_ctrlCEvent, 0))
            {
                _logger.LogError($"Failed to send Ctrl-C to console: {Marshal.GetLastWin32Error()}");
                return false;
            }

            if (waitForExitTimeout != null)
            {
                return this.WaitForExit(process, waitForExitTimeout.Value);
            }
        }
        finally
        {
            // Runs on every exit once attached, including the early returns: detach from the
            // target's console, then restore Ctrl-C handling.
            if (!FreeConsole())
            {
                _logger.LogWarning($"Failed to free process' console: {Marshal.GetLastWin32Error()}");
            }

            if (!SetConsoleCtrlHandler(null, false))
            {
                _logger.LogWarning($"Failed to reset console ctrl handler: {Marshal.GetLastWin32Error()}");
            }
        }

        return true;
    }

    [DllImport(KernelDll, SetLastError = true)]
    private static extern bool GenerateConsoleCtrlEvent(uint dwCtrlEvent, uint dwProcessGroupId);

    [DllImport(KernelDll, SetLastError = true)]
    private static extern bool AttachConsole(uint dwProcessId);

    [DllImport(KernelDll, ExactSpelling = true, SetLastError = true)]
    private static extern bool FreeConsole();

    [DllImport(KernelDll, SetLastError = true)]
    private static extern bool SetConsoleCtrlHandler(HandlerRoutine? handler, bool add);

    private delegate bool HandlerRoutine(uint dwCtrlEvent);

    private const int SigInt = 2;

    [DllImport("libc", SetLastError = true)]
    private static extern int kill(int pid, int sig);
}
