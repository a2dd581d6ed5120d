/*
 * Installs the TAP driver by running tapinstall.exe with the driver\OemWin2k.inf file and the
 * tap0901 ID, and judges success from the text the tool prints. Its members are virtual, so
 * subclasses such as InvalidTapDriverSolver can run extra steps before the install and change the
 * problem name and log messages.
 */
namespace BrabeZa
{
    using System.Diagnostics;

    /// <summary>
    /// This problem solver installs new TAP-Win32 device driver
    /// </summary>
    public class NoTapDriverSolver : IProblemSolver
    {
        #region IProblemSolver implementation

        public virtual bool SolveProblem()
        {
            string fullTapInstallPath = MainForm.AppBinDir + @"\tapinstall.exe";
            
            Process tapInstallProcess = new Process()
            {
                StartInfo = new ProcessStartInfo(fullTapInstallPath, @"install driver\OemWin2k.inf tap0901")
                {
                    UseShellExecute = false,
                    RedirectStandardOutput = true,
                    CreateNoWindow = true
                }
            };

            bool installResult = false;

            AppUtils.LogManager.TraceMessage("Installing new driver again...");
            if (tapInstallProcess.Start())
            {
                string tapInstallResult = tapInstallProcess.StandardOutput.ReadToEnd();

                tapInstallProcess.WaitForExit();

                // The install counts as successful only if this exact sentence appears in standard
                // output, checked after all the output has been read and the process has exited.
                installResult = tapInstallResult.Contains("Drivers installed successfully.");
            }
            AppUtils.LogManager.TraceMessage(installResult ? "Tap device installed successfully" : "Tap devices not installed due error");

            // WriteResultToLog is virtual, so a subclass's override decides which problem this
            // result is reported under. WriteProblemDecriptionToLog is not called from here.
            WriteResultToLog(installResult);

            return installResult;
        }

        public virtual void WriteProblemDecriptionToLog()
        {
            AppUtils.LogManager.LogCommonAndTraceMessage("No tap driver available on this system");
            AppUtils.LogManager.TraceMessage("Start \"No TAP-Win32 adapter\" problem solving");
        }

        public virtual void WriteResultToLog(bool result)
        {
            AppUtils.LogManager.TraceMessage("\"No TAP-Win32 adapter\" problem is {0}", result ? "solved successfully" : "not solved due error");
        }

        public virtual string ProblemName()
        {
            return "NoTapDriverSolver";
        }

        #endregion
    }
}
