/*
 * Runs the built uninstaller under mono as a child process, with environment variables sending its
 * product table and event log into a fresh temporary folder. It then reads back the exit code, the
 * log text and the table left behind. The four cases cover a matching upgrade code, an absent
 * table, an argument that is not a GUID and no argument at all.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

namespace BrabeZa.Setup.Tests
{
    // Runs the uninstaller as the README starts it (mono, stand-in product table, Mono's local event log).
    public class UninstallerTests
    {
        private const string UpgradeCode = "{11111111-2222-3333-4444-555555555555}";
        private const string ProductCode = "{AAAAAAAA-BBBB-CCCC-DDDD-EEEEEEEEEEEE}";

        /// <summary>
        /// A null table leaves the table file unwritten; a table file missing afterwards comes back
        /// as an empty string.
        /// </summary>
        private static (int Code, string Log, string Table) Run(string table, params string[] args)
        {
            var dir = Directory.CreateTempSubdirectory("uninstaller").FullName;
            var tablePath = Path.Combine(dir, "products.txt");
            if (table != null) File.WriteAllText(tablePath, table);
            var root = AppContext.BaseDirectory;
            while (!File.Exists(Path.Combine(root, "BrabeZa.sln"))) root = Path.GetDirectoryName(root);
            var exe = Directory.GetFiles(Path.Combine(root, "009_BrabeZaClientUninstaller", "bin"), "BrabeZa.Client.Uninstaller.exe", SearchOption.AllDirectories).First();
            // Each argument is wrapped in double quotes and joined with spaces, so the exe path
            // and the upgrade code reach mono as two quoted words. The sequence always holds the
            // exe, so Aggregate never sees an empty input.
            var start = new ProcessStartInfo("mono", new[] { exe }.Concat(args).Select(a => "\"" + a + "\"").Aggregate((a, b) => a + " " + b));
            start.Environment["MSI_PRODUCT_TABLE"] = tablePath;
            start.Environment["MONO_EVENTLOG_TYPE"] = "local:" + Path.Combine(dir, "log");
            start.Environment["temp"] = dir;
            using var process = Process.Start(start);
            // If the process has not exited after 60 s, reading ExitCode below throws instead of
            // returning.
            process.WaitForExit(60000);
            // Log files are named by number, so they are ordered numerically (10 after 9, not
            // after 1) and NUL characters are dropped. The log folder has to exist, so each case
            // relies on the uninstaller writing at least one entry.
            var log = string.Join("\n", Directory.GetFiles(Path.Combine(dir, "log"), "*.log", SearchOption.AllDirectories)
                .OrderBy(f => int.Parse(Path.GetFileNameWithoutExtension(f))).Select(f => File.ReadAllText(f).Replace("\0", "")));
            return (process.ExitCode, log, File.Exists(tablePath) ? File.ReadAllText(tablePath) : "");
        }

        [Fact]
        public void RemovesTheProductOfTheUpgradeCode()
        {
            // Only the first row's upgrade code matches the argument, so the second row has to
            // survive the removal.
            var result = Run(UpgradeCode + " " + ProductCode + "\n{99999999-2222-3333-4444-555555555555} {BBBBBBBB-BBBB-CCCC-DDDD-EEEEEEEEEEEE}\n", UpgradeCode);

            Assert.Equal(0, result.Code);
            Assert.Contains(ProductCode + " product uninstalled", result.Log);
            Assert.DoesNotContain(ProductCode, result.Table);
            Assert.Contains("{BBBBBBBB-BBBB-CCCC-DDDD-EEEEEEEEEEEE}", result.Table);
        }

        [Fact]
        public void ReportsAnUpgradeCodeThatIsNotInstalled()
        {
            var result = Run(null, UpgradeCode);

            Assert.Equal(0, result.Code);
            Assert.Contains("product was not found, exiting.", result.Log);
        }

        [Fact]
        public void AFailingLookupIsLoggedAsAnErrorAndNothingIsRemoved()
        {
            var result = Run(UpgradeCode + " " + ProductCode + "\n", "not-a-guid");

            // A failed lookup is logged but still exits with 0, and the table stays as written.
            Assert.Equal(0, result.Code);
            Assert.Contains("During checking not-a-guid product an error occured", result.Log);
            Assert.Contains(ProductCode, result.Table);
        }

        [Fact]
        public void NoUpgradeCodeExitsWithOne()
        {
            var result = Run(null);

            Assert.Equal(1, result.Code);
            Assert.Contains("Uninstaller requires UpgradeCode", result.Log);
        }
    }
}
