/*
 * Repairs an invalid TAP driver in two steps: it first removes the tap0901 device with
 * tapinstall.exe, and only if that succeeds does it run the inherited NoTapDriverSolver install.
 * The base SolveProblem calls the virtual WriteResultToLog, and the override here logs the install
 * outcome as the "Invalid TAP-Win32 adapter" problem. RemoveTapDriver is public and static, so it
 * can be called without an instance, with logging switched off.
 */
namespace BrabeZa
{
    using System;
    using System.Diagnostics;

    internal class InvalidTapDriverSolver : NoTapDriverSolver
    {
        #region Overrides of NoTapDriverSolver

        public override bool SolveProblem()
        {
            // If removal fails, false is returned at once, so neither the install nor
            // WriteResultToLog runs.
            var removeResult = RemoveTapDriver(true);

            if (removeResult)
            {
                removeResult = base.SolveProblem();
            }

            return removeResult;
        }

        /// <summary>
        /// Left empty, so this solver writes no "No TAP-Win32 adapter" description.
        /// </summary>
        public override void WriteProblemDecriptionToLog()
        {
            // Not use parenting functional
        }

        public override void WriteResultToLog(bool result)
        {
            AppUtils.LogManager.TraceMessage("\"Invalid TAP-Win32 adapter\" problem is {0}", result ? "solved successfully" : "not solved due error");
        }

        public override string ProblemName()
        {
            return "InvalidTapDriverSolver";
        }

        #endregion

        public static bool RemoveTapDriver(bool writeLogMessages)
        {
            string fullTapInstallPath = MainForm.AppBinDir + @"\tapinstall.exe";

            if(writeLogMessages)
            {
                AppUtils.LogManager.LogCommonAndTraceMessage("Tap driver on this system is invalid");
            }

            if (writeLogMessages)
            {
                AppUtils.LogManager.TraceMessage("Start \"Invalid TAP-Win32 adapter\" problem solving");
            }

            Process tapInstallProcess = new Process()
            {
                StartInfo = new ProcessStartInfo(fullTapInstallPath, "remove tap0901")
                {
                    UseShellExecute = false,
                    RedirectStandardOutput = true,
                    CreateNoWindow = true
                }
            };

            var removeResult = false;

            if (writeLogMessages)
            {
                AppUtils.LogManager.TraceMessage("Removing tap device...");
            }

            if (tapInstallProcess.Start())
            {
                string tapInstallResult = tapInstallProcess.StandardOutput.ReadToEnd();

                tapInstallProcess.WaitForExit();

                // Success is judged only by this case-sensitive text in the tool's output; the
                // exit code is not checked.
                removeResult = tapInstallResult.Contains("device(s) were removed.");
            }

            if (writeLogMessages)
            {
                AppUtils.LogManager.TraceMessage(removeResult ? "Tap device removed successfully" : "Tap device not removed due error");
            }

            return removeResult;
        }
      
    }
}
