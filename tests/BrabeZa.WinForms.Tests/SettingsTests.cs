/*
 * Checks that Settings writes its values to the file named by SettingsFileProvider.FileName, and
 * that a second Settings object reads them back from that file.
 */
using BrabeZa.Properties;
using Xunit;

namespace BrabeZa.WinForms.Tests
{
    public class SettingsTests
    {
        /// <summary>
        /// The options are saved and a new settings object (as at the next start) reads them back;
        /// settings never set keep their defaults.
        /// </summary>
        [Fact]
        public void OptionsAreSavedAndReloaded()
        {
            // GetTempFileName creates an empty file and returns its unique path. Deleting the file
            // keeps only the name, so the first Settings starts with no file at all.
            SettingsFileProvider.FileName = System.IO.Path.GetTempFileName();
            System.IO.File.Delete(SettingsFileProvider.FileName);
            try
            {
                var settings = new Settings();
                settings.AutoConnect = true;
                settings.UseVpnDns = true;
                settings.Protocol = "sstp";
                settings.RecentConnections.Add("Germany");
                settings.Save();

                var reloaded = new Settings();
                Assert.True(reloaded.AutoConnect);
                Assert.True(reloaded.UseVpnDns);
                // Never set above, so this checks that the default survives the save.
                Assert.False(reloaded.UseOnlyVpnConnection);
                Assert.Equal("sstp", reloaded.Protocol);
                Assert.Equal(new[] { "Germany" }, System.Linq.Enumerable.Cast<string>(reloaded.RecentConnections));
                Assert.Equal(string.Empty, reloaded.euc);
            }
            finally
            {
                System.IO.File.Delete(SettingsFileProvider.FileName);
            }
        }
    }
}
