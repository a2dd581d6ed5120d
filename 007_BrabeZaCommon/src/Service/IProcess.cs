/*
 * Abstracts the members of a running process that the service code uses, so processes can be
 * waited on, killed and read without depending on Process directly.
 */
namespace BrabeZa.Common.Service;

using System;
using System.Diagnostics;
using System.IO;

public interface IProcess
{
    event Action<object, EventArgs>? Exited;

    StreamReader StandardOutput { get; }
    StreamReader StandardError { get; }
    int ExitCode { get; }
    bool HasExited { get; }
    bool EnableRaisingEvents { get; set; }
    int Id { get; }
    ProcessStartInfo StartInfo { get; }

    void WaitForExit();
    bool WaitForExit(int milliseconds);
    void Kill();
}
