using System.Diagnostics;
using System.Linq;
using System.Threading;
using BrabeZa.Utils.Disposables;
using BrabeZa.Common.Shared.IO;

namespace BrabeZa.Utils.Services.Processes
{
    /// <inheritdoc />
    /// <summary>
    /// Provides various process control functions.
    /// </summary>
    public class ProcessService : IProcessService
    {
        /// <inheritdoc />
        /// <summary>
        /// Creates a process, which you need to start manually.
        /// </summary>
        public IProcess CreateProcess(ProcessStartInfo startInfo)
        {
            return new ProcessWrapper(new Process { StartInfo = startInfo });
        }

        /// <inheritdoc />
        /// <summary>
        /// Starts a process with the given application name and arguments.
        /// </summary>
        /// <param name="fileName">The name of the application (i.e, Notepad.exe),
        ///     or the path to the application.</param>
        /// <param name="arguments">The arguments to be used (i.e, "C:\Temp\Test.txt").</param>
        /// <param name="redirectOutput">if enabled; the stdout and stderr streams would be redirected to StandardOutput and StandardError</param>
        /// <returns>An IProcess object which you can use to further query the state of the process.</returns>
        public IProcess StartProcess(string fileName, string arguments, bool redirectOutput = false)
        {
            var startInfo = new ProcessStartInfo(fileName)
            {
                Arguments = arguments,
                RedirectStandardOutput = redirectOutput,
                RedirectStandardError = redirectOutput
            };

            // Process.Start may return null when shell execution reuses a process that already
            // exists, and the ProcessWrapper constructor then throws ArgumentNullException.
            return new ProcessWrapper(Process.Start(startInfo));
        }

        /// <inheritdoc />
        /// <summary>
        /// Starts a process with the given application name and arguments.
        /// This process will run silently in the background and a UAC prompt
        /// may appear depending on the requested rights.
        /// </summary>
        /// <param name="fileName">The name of the application (i.e, Notepad.exe),
        ///     or the path to the application.</param>
        /// <param name="arguments">The arguments to be used (i.e, "C:\Temp\Test.txt").</param>
        /// <param name="redirectOutput">if enabled; the stdout and stderr streams would be redirected to StandardOutput and StandardError</param>
        /// <returns>An IProcess object which you can use to further query the state of the process.</returns>
        public IProcess StartProcessSilently(string fileName, string arguments, bool redirectOutput = false)
        {
            var startInfo = new ProcessStartInfo(fileName)
            {
                CreateNoWindow = true,
                UseShellExecute = false,
                Arguments = arguments,
                RedirectStandardOutput = redirectOutput,
                RedirectStandardError = redirectOutput
            };

            return new ProcessWrapper(Process.Start(startInfo));
        }

        /// <summary>
        /// The "runas" verb requires UseShellExecute, so a UAC prompt may appear.
        /// </summary>
        public IProcess StartProcessSilentlyElevated(string fileName, string arguments, bool redirectOutput = false)
        {
            var startInfo = new ProcessStartInfo(fileName)
            {
                UseShellExecute = true,
                WindowStyle = ProcessWindowStyle.Hidden,
                Verb = "runas",
                Arguments = arguments,
                RedirectStandardOutput = redirectOutput,
                RedirectStandardError = redirectOutput
            };

            return new ProcessWrapper(Process.Start(startInfo));
        }

        /// <inheritdoc />
        /// <summary>
        /// Start process with the permission of currently logged in user
        /// </summary>
        /// <param name="fileName">The name of the application (i.e, Notepad.exe),
        ///     or the path to the application.</param>
        /// <param name="arguments">The arguments to be used (i.e, "C:\Temp\Test.txt").</param>
        public void StartProcessAsCurrentUser(string fileName, string arguments = null)
        {
            ProcessExtensions.StartProcessAsCurrentUser(fileName, arguments);
        }

        /// <inheritdoc />
        /// <summary>
        /// Determines whether a process with the given name is running.
        /// </summary>
        /// <param name="processName">The name of the process.</param>
        /// <returns>
        /// <c>true</c> if the process exists; otherwise <c>false</c>.
        /// </returns>
        public bool IsRunning(string processName)
        {
            // The processes that were found are disposed as soon as the check is done.
            using (var foundProcesses = new DisposableCollection<Process>(Process.GetProcessesByName(processName)))
            {
                return foundProcesses.Any();
            }
        }

        /// <summary>
        /// Terminate all processes with the given name.
        /// </summary>
        /// <param name="processName">process name</param>
        public void KillProcess(string processName)
        {
            // Kill throws for any process that cannot be terminated, and the remaining ones are
            // then skipped.
            var processes = Process.GetProcessesByName(processName).ToList();
            if (processes.Any())
            {
                processes.ForEach(p => p.Kill());

                // Kill does not wait for the process to end, so this fixed pause gives the
                // processes time to exit before the caller goes on.
                Thread.Sleep(1000);
            }
        }

        public void ShowFolder(DiskLocation diskLocation)
        {
            ShowFolder(diskLocation.ToString());
        }

        public void ShowFolder(string diskLocation)
        {
            // Blank paths are skipped so that explorer is never started without a target.
            if (string.IsNullOrWhiteSpace(diskLocation))
            {
                return;
            }
            StartProcess("explorer.exe", diskLocation ?? "");
        }
    }
}
