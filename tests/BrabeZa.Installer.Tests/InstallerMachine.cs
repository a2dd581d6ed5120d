/*
 * Gives each installer test a new temporary data folder and points the process environment at it
 * and at the stub host tools under the repository's stubs/InstallerHosts folder. It then runs
 * installer verbs in-process and reads the resulting host state back. Because the environment is
 * process-wide, test parallelization is turned off for the whole assembly.
 */
using System;
using System.IO;
using System.Linq;
using BrabeZa.Client.Installer.ActionsFactoryLib;
using BrabeZa.InstallerHosts;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BrabeZa.Installer.Tests
{
    /// <summary>
    /// A fresh machine for one test: its own data folder (state, flags, work dir) and the stand-in
    /// tools of stubs/InstallerHosts, as the README's start command sets them.
    /// </summary>
    public sealed class InstallerMachine : IDisposable
    {
        private static readonly string RepoRoot = FindRepoRoot();
        /// <summary>
        /// Captured once, so each new machine puts the stub folder in front of the untouched PATH
        /// rather than growing it test after test.
        /// </summary>
        private static readonly string OriginalPath = Environment.GetEnvironmentVariable("PATH");

        public string DataDir { get; } = Path.Combine(Path.GetTempPath(), "brabeza-installer-tests", Guid.NewGuid().ToString("N"));

        /// <summary>
        /// The installer's work folder inside DataDir. Tests create it themselves to seed legacy
        /// files.
        /// </summary>
        public string WorkDir => Path.Combine(DataDir, "v4");

        public InstallerMachine()
        {
            Directory.CreateDirectory(DataDir);
            Environment.SetEnvironmentVariable("BRABEZA_DATA_DIR", DataDir);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(DataDir, "home"));
            Environment.SetEnvironmentVariable(CliInstallerEnvironment.InstallDirVariable, Path.Combine(RepoRoot, "stubs", "InstallerHosts", "install"));
            Environment.SetEnvironmentVariable("PATH", Path.Combine(RepoRoot, "stubs", "InstallerHosts", "path") + Path.PathSeparator + OriginalPath);
        }

        /// <summary>
        /// Runs one verb as the program does; returns the exit code, the output in Output.
        /// </summary>
        public int Run(params string[] args)
        {
            var output = new StringWriter();
            // Each call gets a fresh writer, so Output holds only the last verb's text.
            var result = BrabeZa.Client.Installer.CLI.Program.Run(args, InstallerActionsFactory.Create(output));
            Output = output.ToString();
            return result;
        }

        public string Output { get; private set; }

        /// <summary>
        /// Reloads the host state on every access, so each read sees the effect of the latest verb.
        /// </summary>
        public HostState State => HostState.Load();

        public bool HasDriver(string name) => State.Driver(name) != null;

        public bool HasAdapter(string name) => State.Adapter(name) != null;

        public HostService Engine => State.Service("BrabeZaService");

        public void Dispose()
        {
            try
            {
                // An IOException leaves the folder behind rather than failing the test.
                Directory.Delete(DataDir, true);
            }
            catch (IOException)
            {
            }
        }

        private static string FindRepoRoot()
        {
            var dir = AppContext.BaseDirectory;
            // Walks up from the test binary folder until it finds stubs/InstallerHosts.
            while (!Directory.Exists(Path.Combine(dir, "stubs", "InstallerHosts")))
            {
                dir = Path.GetDirectoryName(dir.TrimEnd(Path.DirectorySeparatorChar));
            }
            return dir;
        }
    }
}
