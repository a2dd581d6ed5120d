/*
 * Runs the bootstrapper under a Burn host program started with mono, using one JSON scenario per
 * test, and checks the combined standard output and error. Run finds the repository root by
 * walking up to the solution file, takes the first BurnHost.exe below the host's bin folder, and
 * waits up to a minute for it to end. The tests then look for host and log lines: planned package
 * states, package results, dialogs reported as not shown in silent runs, and the exit code.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

namespace BrabeZa.Bootstrapper.Tests
{
    // Runs the bootstrapper application (014) under the stand-in Burn engine as the README starts it:
    // mono stubs/BurnHost/.../BurnHost.exe stubs/BurnHost/scenarios/<scenario>.json
    public class BootstrapperTests
    {
        /// <summary>
        /// Returns standard output followed by standard error, so asserts search both; the
        /// interleaving of the two streams is lost.
        /// </summary>
        private static string Run(string scenario)
        {
            var root = AppContext.BaseDirectory;
            while (!File.Exists(Path.Combine(root, "BrabeZa.sln"))) root = Path.GetDirectoryName(root);
            // Every build configuration under bin is searched and the first match is used; if
            // there is none, First throws.
            var host = Directory.GetFiles(Path.Combine(root, "stubs", "BurnHost", "bin"), "BurnHost.exe", SearchOption.AllDirectories).First();
            var start = new ProcessStartInfo("mono", $"\"{host}\" \"{Path.Combine(root, "stubs", "BurnHost", "scenarios", scenario + ".json")}\"")
            {
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            // Tells mono to map Windows-style paths, including case and backslashes, onto the file
            // system.
            start.Environment["MONO_IOMAP"] = "all";
            // Error reports go to Sentry; the proxy keeps them on this machine.
            start.Environment["http_proxy"] = "http://127.0.0.1:9";
            start.Environment["https_proxy"] = "http://127.0.0.1:9";
            using var process = Process.Start(start);
            // Standard error is read asynchronously while standard output is read to its end, so a
            // full pipe on either stream cannot stall the host.
            var error = process.StandardError.ReadToEndAsync();
            var output = process.StandardOutput.ReadToEnd();
            // The wait is capped at 60 seconds; a host still running after that fails the test
            // with this message.
            Assert.True(process.WaitForExit(60000), "the host did not end");
            return output + error.Result;
        }

        [Fact]
        public void FreshInstallInstallsEveryPackageWritesTheSwitchesAndStartsTheApps()
        {
            var output = Run("fresh-install");

            // A fresh install must write the desktop-icon and OEM variables, plan the runtime as
            // present, complete the main package and start the installed app with install.
            Assert.Contains("HOST: Set numeric NoDesktopIcon = 1", output);
            Assert.Contains("HOST: Set string OEM = Acme Corp", output);
            Assert.Contains("HOST: PlanPackageBegin VCRedist64 -> Present", output);
            Assert.Contains("HOST: ExecutePackageComplete BrabeZaMsi 0x00000000 None -> None", output);
            Assert.Contains("LOG Standard: EVENT: ApplyComplete {\"Restart\":0,\"Status\":0", output);
            Assert.Contains("scenarios/installed/BrabeZa\\brabeza-ui\\BrabeZa.exe install", output);
            Assert.Contains("HOST: Exit 0x00000000", output);
        }

        [Fact]
        public void UpgradeRemovesTheOlderBundle()
        {
            var output = Run("upgrade");

            // An upgrade must plan the older bundle, given by its identifier, as absent and remove
            // it, and must never start the app.
            Assert.Contains("HOST: PlanRelatedBundle {0784AA4E-0000-0000-0000-000000000001} -> Absent", output);
            Assert.Contains("HOST: Removed related bundle", output);
            Assert.DoesNotContain("brabeza-ui", output);
            Assert.Contains("HOST: Exit 0x00000000", output);
        }

        [Fact]
        public void QuietUninstallRemovesThePackagesButKeepsTheSharedRuntime()
        {
            var output = Run("quiet-uninstall");

            // An uninstall plans the main package as absent, while the shared runtime gets None
            // and so stays installed.
            Assert.Contains("HOST: Plan Uninstall", output);
            Assert.Contains("HOST: PlanPackageBegin BrabeZaMsi -> Absent", output);
            Assert.Contains("HOST: PlanPackageBegin Net6DesktopRuntime64 -> None", output);
            Assert.DoesNotContain("brabeza-ui", output);
            Assert.Contains("HOST: Exit 0x00000000", output);
        }

        [Fact]
        public void QuietRunOfTheInstalledVersionQuitsWithoutPlanning()
        {
            var output = Run("quiet-same-version");

            // No planning line may appear at all, and the run must end with this scenario's own
            // exit code.
            Assert.DoesNotContain("HOST: Plan", output);
            Assert.Contains("HOST: Exit 0x80070666", output);
        }

        [Fact]
        public void CancelledPackageEndsTheInstallWithoutAnErrorDialog()
        {
            var output = Run("cancel");

            // A cancel is logged without any dialog being reported.
            Assert.Contains("Installation cancelled by the user", output);
            Assert.DoesNotContain("Silent: dialog", output);
            Assert.Contains("HOST: Exit 0x80070642", output);
        }

        [Fact]
        public void MissingPayloadIsRedirectedOnceAndThenFailsInsteadOfRetryingForever()
        {
            // Reuses the cancel scenario's output: the main package's local source must be set
            // exactly once, and its last resolve must answer Error.
            var output = Run("cancel");

            Assert.Single(output.Split('\n'), line => line.StartsWith("HOST: SetLocalSource BrabeZaMsi"));
            Assert.Contains("-> Error", output.Split('\n').Last(line => line.StartsWith("HOST: ResolveSource BrabeZaMsi")));
        }

        /// <summary>
        /// Each case gives a scenario, the dialog it must report as not shown, and the exit code it
        /// must end with; the generic case's dialog text includes an empty quoted message.
        /// </summary>
        [Theory]
        [InlineData("error-already-running", "AlreadyRunning", "0x80070652")]
        [InlineData("error-service-failure", "ServiceFailure", "0x80070641")]
        [InlineData("error-os-build", "OsBuildNotSupported", "0x80070661")]
        [InlineData("error-network", "NetworkError", "0x80072EE7")]
        [InlineData("error-generic", "Error \"\" code 0x80070643", "0x80070643")]
        public void EachFailureGetsItsDialogAndQuitsWithItsCode(string scenario, string dialog, string code)
        {
            var output = Run(scenario);

            Assert.Contains($"Silent: dialog {dialog} not shown", output);
            Assert.Contains($"HOST: Exit {code}", output);
        }

        [Fact]
        public void DisconnectFailedMessageFromTheCustomActionAbortsThePackage()
        {
            var output = Run("msi-disconnect-failed");

            Assert.Contains("Silent: dialog DisconnectFailed not shown", output);
            // The custom action's DisconnectError message must be answered with Abort, and the run
            // ends with the same code as the cancel scenario.
            Assert.Contains("{\"Type\":\"DisconnectError\"}] -> Abort", output);
            Assert.Contains("HOST: Exit 0x80070642", output);
        }

        [Fact]
        public void RebootRequiredByAPackageAsksTheEngineToRestart()
        {
            var output = Run("reboot-required");

            // RestartRequired from the main package must be answered with a Restart request.
            Assert.Contains("HOST: ExecutePackageComplete BrabeZaMsi 0x00000000 RestartRequired -> Restart", output);
            Assert.Contains("Silent: dialog RebootRequired not shown", output);
        }

        [Fact]
        public void RepairAfterTheRebootSkipsThePackagesUpToTheOneThatForcedIt()
        {
            var output = Run("resume-after-reboot");

            // After the reboot the runtime package is skipped and not executed again, while the
            // main package still completes.
            Assert.Contains("Skipping package: VCRedist64", output);
            Assert.DoesNotContain("HOST: ExecutePackageComplete VCRedist64", output);
            Assert.Contains("HOST: ExecutePackageComplete BrabeZaMsi 0x00000000", output);
        }
    }
}
