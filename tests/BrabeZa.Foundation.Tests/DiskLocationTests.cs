/*
 * Checks how disk areas resolve to folders: several area names share the data folder, the data
 * root can come from an environment variable, a backslash in a folder name nests subfolders,
 * Program resolves under the application's base directory, and FullPath keeps an absolute folder
 * as given. Tests that use TestDataDir point the data root at a fresh temporary folder and reset
 * it afterwards.
 */
using System;
using System.IO;
using BrabeZa.Common.Shared.IO;
using Xunit;

namespace BrabeZa.Foundation.Tests
{
    public class DiskLocationTests
    {
        [Fact]
        public void AccessTokenWrittenUnderOneAreaIsReadUnderEveryOtherPartsArea()
        {
            using var dir = new TestDataDir();
            var io = new DiskIOService();

            // The App Service writes its token under Data; its clients and the other services read
            // the same folder under their own area names.
            io.WriteAllText(new DiskFile(DiskArea.Data, "AccessTokens", "AppService_AccessToken"), "secret");

            // Data, where the token was written, is left out; each listed area must resolve to the
            // same file for the read to return the written text.
            foreach (var area in new[] { DiskArea.Public, DiskArea.PrivateData, DiskArea.Communication,
                         DiskArea.Configuration, DiskArea.Common, DiskArea.LocalAppData })
            {
                Assert.Equal("secret", io.ReadAllText(new DiskFile(area, "AccessTokens", "AppService_AccessToken")));
            }
        }

        [Fact]
        public void DataFolderFollowsTheEnvironmentVariableAndBackslashFoldersBecomeSubfolders()
        {
            var root = Path.Combine(Path.GetTempPath(), "brabeza-env-" + Guid.NewGuid().ToString("N"));
            // Clearing DataRoot lets the environment variable decide the root for this test.
            DiskAreaPaths.DataRoot = null;
            Environment.SetEnvironmentVariable(DiskAreaPaths.DataDirVariable, root);
            try
            {
                // The folder name holds a backslash, which the test expects to become two nested
                // folders directly under the variable's folder.
                var file = new DiskFolder(DiskArea.ProgramData, @"Sentry\AppService").CombineFile("Stats.json");

                Assert.Equal(Path.Combine(root, "Sentry", "AppService", "Stats.json"), file.ToString());
            }
            finally
            {
                // Reset in finally so a failing assertion does not leave the variable set for
                // later tests.
                Environment.SetEnvironmentVariable(DiskAreaPaths.DataDirVariable, null);
            }
        }

        [Fact]
        public void ProgramAreaIsTheProgramsFolderAndFullPathStaysAsGiven()
        {
            using var dir = new TestDataDir();
            // This folder is never created; only path strings are compared.
            var absolute = Path.Combine(Path.GetTempPath(), "abs");

            var settings = new DiskLocation(DiskArea.Program, "services", "BrabeZa.AppService.settings.json");
            var full = new DiskLocation(DiskArea.FullPath, absolute, "f.json");

            Assert.Equal(Path.Combine(AppContext.BaseDirectory, "services", "BrabeZa.AppService.settings.json"), settings.ToString());
            Assert.Equal(Path.Combine(absolute, "f.json"), full.ToString());
        }
    }
}
