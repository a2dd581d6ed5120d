/*
 * Adapts a System.Diagnostics.Process to IProcess, forwarding each member straight to the wrapped
 * instance and re-raising its Exited event as the wrapper's own. The wrapper owns the process:
 * Dispose unhooks the event, disposes any redirected output streams, and then disposes the
 * process.
 */
namespace BrabeZa.Common.Service;

using System;
using System.Diagnostics;
using System.IO;
using BrabeZa.Common.Shared.Diagnostics;

public class ProcessWrapper : IProcess, IDisposable
{
    private readonly Process _process;

    public ProcessWrapper(Process process)
    {
        _process = process ?? throw new ArgumentNullException(nameof(process));
        // Exited only fires once EnableRaisingEvents has been set to true on the process.
        _process.Exited += Process_Exited;
    }

    public event Action<object, EventArgs>? Exited;

    public StreamReader StandardOutput => _process.StandardOutput;
    public StreamReader StandardError => _process.StandardError;
    public int ExitCode => _process.ExitCode;
    public bool HasExited => _process.HasExited;
    public bool EnableRaisingEvents {
        get => _process.EnableRaisingEvents;
        set => _process.EnableRaisingEvents = value;
    }
    public int Id => _process.Id;
    public ProcessStartInfo StartInfo => _process.StartInfo;

    public void WaitForExit() => _process.WaitForExit();

    public bool WaitForExit(int milliseconds) => _process.WaitForExit(milliseconds);

    public void Kill() => _process.Kill();

    public void Dispose()
    {
        _process.Exited -= Process_Exited;

        // Reading StandardOutput or StandardError throws when that stream was not redirected, so
        // each is checked before being disposed.
        if (_process.StartInfo.RedirectStandardOutput) {
            StandardOutput?.Dispose();
        }

        if (_process.StartInfo.RedirectStandardError) {
            StandardError?.Dispose();
        }

        _process.Dispose();
    }

    private void Process_Exited(object sender, EventArgs e) => Exited?.Invoke(sender, e);
}
