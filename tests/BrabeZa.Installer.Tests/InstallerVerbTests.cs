/*
 * Exercises the installer's command-line verbs against InstallerMachine: install with and without
 * migration, failure flags, single and full uninstalls, start, logging switches and help. Each
 * test checks exit codes first. It then checks the host state the stub tools recorded, and often
 * the Status output, where a line ends in ": True" for each part reported as present.
 */
using System.IO;
using System.Linq;
using Xunit;

namespace BrabeZa.Installer.Tests
{
    public class InstallerVerbTests
    {
        private const string WinTun = "brabezatun";
        private const string Tap = "tapbrabeza";
        private const string SplitTunnel = "brabezasplittunnel";

        [Fact]
        public void InstallAndMigrate_InstallsDriversAndEngine_MigratesAndStartsIt()
        {
            using var machine = new InstallerMachine();
            Directory.CreateDirectory(machine.WorkDir);
            // Seeds a legacy user file in the work folder. After migration its contents must
            // appear under data/e21fb121.bin.
            File.WriteAllText(Path.Combine(machine.WorkDir, "userdata2.dat"), "legacy user");

            Assert.Equal(0, machine.Run("InstallAndMigrate"));

            Assert.True(machine.HasDriver(WinTun) && machine.HasAdapter(WinTun));
            Assert.True(machine.HasDriver(Tap) && machine.HasAdapter(Tap));
            Assert.True(machine.HasDriver(SplitTunnel));
            Assert.Equal("Running", machine.Engine.Status);
            Assert.EndsWith("brabezad.exe", machine.Engine.Parameters["Application"]);
            // The work folder must appear as an argument followed by further parameters, and the
            // command line must end with start.
            Assert.Contains($"--workdir {machine.WorkDir} ", machine.Engine.Parameters["AppParameters"]);
            Assert.EndsWith(" start", machine.Engine.Parameters["AppParameters"]);
            Assert.Equal("legacy user", File.ReadAllText(Path.Combine(machine.WorkDir, "data", "e21fb121.bin")));

            Assert.Equal(0, machine.Run("status"));
            // After a full install, Status reports five lines as true.
            Assert.Equal(5, machine.Output.Split('\n').Count(line => line.TrimEnd().EndsWith(": True")));
        }

        [Fact]
        public void Install_InstallsDriversAndEngine_AndStartsIt()
        {
            using var machine = new InstallerMachine();

            Assert.Equal(0, machine.Run("install"));

            // The tests use status and Status, install and InstallAndMigrate, and every one of
            // these spellings returns 0.
            Assert.Equal(0, machine.Run("Status"));
            Assert.Equal(5, machine.Output.Split('\n').Count(line => line.TrimEnd().EndsWith(": True")));
        }

        [Fact]
        public void Install_ThatFails_LeavesTheEngineStopped()
        {
            using var machine = new InstallerMachine();
            // Sets the TAP failure flag. Its exit code is not checked here.
            machine.Run("FailToInstallTAP");

            Assert.Equal(1, machine.Run("install"));

            // A failed install must not leave the engine service running.
            Assert.Equal("Stopped", machine.Engine.Status);
        }

        [Fact]
        public void Uninstall_RemovesEngineAndEveryDriver()
        {
            using var machine = new InstallerMachine();
            machine.Run("InstallAndMigrate");

            Assert.Equal(0, machine.Run("Uninstall"));

            var state = machine.State;
            Assert.Empty(state.Drivers);
            Assert.Empty(state.Adapters);
            Assert.Empty(state.Services);
            machine.Run("Status");
            Assert.DoesNotContain(": True", machine.Output);
        }

        [Theory]
        [InlineData("UninstallTAP", Tap)]
        [InlineData("UninstallWinTun", WinTun)]
        [InlineData("UninstallST", SplitTunnel)]
        [InlineData("UninstallEngine", "BrabeZaService")]
        [InlineData("RemoveForUpgrade", "BrabeZaService")]
        public void SingleUninstallVerb_RemovesOnlyItsComponent(string verb, string component)
        {
            using var machine = new InstallerMachine();
            machine.Run("InstallAndMigrate");

            Assert.Equal(0, machine.Run(verb));

            var state = machine.State;
            // A full install gives three drivers and one service, four names in all, so removing
            // one component leaves three.
            var present = state.Drivers.Select(d => d.Name).Concat(state.Services.Select(s => s.Name)).ToList();
            Assert.DoesNotContain(component, present);
            Assert.Equal(3, present.Count);
            // Only the WinTun and TAP drivers have adapters. Removing either of them leaves one
            // adapter, and any other verb leaves both.
            Assert.Equal(component == WinTun || component == Tap ? 1 : 2, state.Adapters.Count);
        }

        [Fact]
        public void Start_StartsAStoppedEngine()
        {
            using var machine = new InstallerMachine();
            machine.Run("InstallAndMigrate");
            // Stops the engine in the stored host state directly, without a verb, so that Start
            // has something to start.
            BrabeZa.InstallerHosts.HostState.Update(state => state.Service("BrabeZaService").Status = "Stopped");

            Assert.Equal(0, machine.Run("Start"));

            Assert.Equal("Running", machine.Engine.Status);
        }

        [Fact]
        public void EnableAndDisableLogging_SwitchTheEngineToVerboseAndRestartIt()
        {
            using var machine = new InstallerMachine();
            machine.Run("InstallAndMigrate");

            Assert.Equal(0, machine.Run("EnableLogging"));
            Assert.StartsWith("--verbose --workdir", machine.Engine.Parameters["AppParameters"]);
            Assert.Equal("Running", machine.Engine.Status);
            // Switching logging restarts the engine, and the stop is recorded in the host history.
            Assert.Contains("net stop BrabeZaService", machine.State.History);
            Assert.Contains("\"IsLoggingEnabled\":true", File.ReadAllText(Path.Combine(machine.DataDir, "migration.json")));
            machine.Run("Status");
            Assert.Contains("Engine Logging   : True", machine.Output);

            Assert.Equal(0, machine.Run("DisableLogging"));
            Assert.DoesNotContain("--verbose", machine.Engine.Parameters["AppParameters"]);
            machine.Run("Status");
            Assert.Contains("Engine Logging   : False", machine.Output);
        }

        [Fact]
        public void FailureFlags_BlockTheirInstallsUntilCleared()
        {
            using var machine = new InstallerMachine();
            foreach (var verb in new[] { "FailToInstallEngine", "FailToInstallWinTun", "FailToInstallTAP", "FailToInstallSplitTunnel" })
            {
                Assert.Equal(0, machine.Run(verb));
            }
            machine.Run("ShowFailureFlags");
            // All four flags show as true.
            Assert.Equal(4, machine.Output.Split('\n').Count(line => line.TrimEnd().EndsWith(": True")));

            // With every flag set, the install fails before any driver or service is put in place.
            Assert.Equal(1, machine.Run("InstallAndMigrate"));
            Assert.Empty(machine.State.Drivers);
            Assert.Empty(machine.State.Services);

            Assert.Equal(0, machine.Run("ClearFailureFlags"));
            machine.Run("ShowFailureFlags");
            Assert.DoesNotContain(": True", machine.Output);
            Assert.Equal(0, machine.Run("InstallAndMigrate"));
            // Once the flags are cleared, a full install puts all three drivers in place.
            Assert.Equal(3, machine.State.Drivers.Count);
        }

        [Fact]
        public void Help_ListsTheVerbs_AndAnUnknownVerbIsAnError()
        {
            using var machine = new InstallerMachine();
            var console = new StringWriter();
            var original = System.Console.Out;
            // Help and the unknown-verb message go to Console.Out, not to the machine's writer.
            // The console is swapped for this block and restored in finally so that later tests
            // write to the real console.
            System.Console.SetOut(console);
            try
            {
                // Both help and an unknown verb return -1.
                Assert.Equal(-1, machine.Run("--help"));
                Assert.Equal(-1, machine.Run("startService"));
            }
            finally
            {
                System.Console.SetOut(original);
            }

            Assert.Contains("InstallAndMigrate", console.ToString());
            Assert.Contains("ClearFailureFlags", console.ToString());
            Assert.Contains("  Install ", console.ToString());
            Assert.Contains("Verb 'startService' is not recognized.", console.ToString());
        }
    }
}
