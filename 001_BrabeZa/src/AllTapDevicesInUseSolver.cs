/*
 * Restarts the installed TAP devices by running tapinstall.exe from the application's bin
 * directory with the arguments "restart tap0901". It counts as success only when the tool's
 * standard output contains "Restarted". The problem, the attempt and the outcome are all logged
 * through AppUtils.LogManager.
 */
namespace BrabeZa
{
    using System.Diagnostics;

    /// <summary>
    /// This problem solver doesn't install new driver. It just restarts all installed TAP-Win32 driver devices
    /// </summary>
    public class AllTapDevicesInUseSolver : IProblemSolver
    {
        #region IProblemSolver implementation

        public bool SolveProblem()
        {
            string fullTapInstallPath = MainForm.AppBinDir + @"\tapinstall.exe";

            AppUtils.LogManager.LogCommonAndTraceMessage("No free tap driver: all TAP-Win32 adapters on this system are currently in use");
            AppUtils.LogManager.TraceMessage("Start \"All TAP-Win32 adapters on this system are currently in use\" problem solving");

            // Output is redirected and no window or shell is used, so the tool's text can be read
            // back. An exception from Start, such as one for a missing executable, is not caught
            // here.
            Process tapInstallProcess = new Process()
            {
                StartInfo = new ProcessStartInfo(fullTapInstallPath, "restart tap0901")
                {
                    UseShellExecute = false,
                    RedirectStandardOutput = true,
                    CreateNoWindow = true
                }
            };

            var solveResult = false;

            // Restart tap driver
            AppUtils.LogManager.TraceMessage("Restarting tap devices...");
            if (tapInstallProcess.Start())
            {
                // Reading all the output before WaitForExit stops the child from blocking on a
                // full output pipe.
                string tapInstallResult = tapInstallProcess.StandardOutput.ReadToEnd();

                tapInstallProcess.WaitForExit();

                solveResult = tapInstallResult.Contains("Restarted");
            }


            AppUtils.LogManager.TraceMessage(solveResult ? "Tap devices restarted successfully" : "Tap devices not restarted due error");
            AppUtils.LogManager.TraceMessage("\"All TAP-Win32 adapters on this system are currently in use\" problem is {0}", solveResult ? "solved successfully" : "not solved due error");

            return solveResult;
        }

        public string ProblemName()
        {
            return "TapDeviceRestarter";
        }

        #endregion
    }
}
