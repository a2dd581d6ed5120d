/*
 * Wraps a Process behind IProcess, forwarding its members and re-raising its line-by-line output
 * and error events as plain string events. Those events fire only after the process has started
 * with redirected streams and BeginOutputReadLine or BeginErrorReadLine has been called.
 */
using System;
using System.Diagnostics;
using System.IO;

namespace BrabeZa.Utils.Services.Processes
{
    public class ProcessWrapper : IProcess, IDisposable
    {
        private readonly Process _process;

        public ProcessWrapper(Process process)
        {
            _process = process ?? throw new ArgumentNullException(nameof(process));

            // e.Data is null once the stream closes, so subscribers receive a final null.
            _process.OutputDataReceived += (s, e) => OutputDataReceived?.Invoke(e.Data);
            _process.ErrorDataReceived += (s, e) => ErrorDataReceived?.Invoke(e.Data);
        }

        public event Action<string> OutputDataReceived;
        public event Action<string> ErrorDataReceived;
        public StreamReader StandardOutput => _process.StandardOutput;
        public StreamReader StandardError => _process.StandardError;
        public int ExitCode => _process.ExitCode;
        public bool HasExited => _process.HasExited;
        public void Start() => _process.Start();
        public void BeginOutputReadLine() => _process.BeginOutputReadLine();
        public void BeginErrorReadLine() => _process.BeginErrorReadLine();
        public void WaitForExit() => _process.WaitForExit();

        /// <summary>
        /// Returns false on timeout and leaves the process running.
        /// </summary>
        public bool WaitForExit(int milliseconds)
        {
            var exited = _process.WaitForExit(milliseconds);
            if (exited)
            {
                // In case the OutputDataReceived/ErrorDataReceived async events are still processing...
                _process.WaitForExit();
            }
            return exited;
        }

        public void Kill() => _process.Kill();
        public void Dispose() => _process.Dispose();
    }
}
