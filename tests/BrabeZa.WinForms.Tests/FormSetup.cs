using System;
using System.IO;
using System.Reflection;
using BrabeZa.Properties;

namespace BrabeZa.WinForms.Tests
{
    /// <summary>
    /// What the tests of the form's connect worker set up around MainForm: a settings file of the test's own, and
    /// a server list of one cluster, the form's current one.
    /// </summary>
    internal static class FormSetup
    {
        public static readonly BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

        /// <summary>Runs the test with the form reading and saving its settings in a file of its own, not the user's.</summary>
        public static void WithOwnSettings(Action test)
        {
            var settingsFile = SettingsFileProvider.FileName;
            SettingsFileProvider.FileName = Path.GetTempFileName();
            File.Delete(SettingsFileProvider.FileName);
            try
            {
                test();
            }
            finally
            {
                File.Delete(SettingsFileProvider.FileName);
                SettingsFileProvider.FileName = settingsFile;
            }
        }

        /// <summary>The server list holds the cluster, which is the form's current one; no usage is reported.</summary>
        public static void UseCluster(MainForm form, ServerCluster cluster, bool autoProtocol)
        {
            Action<string, object> set = (name, value) => typeof(MainForm).GetField(name, Any).SetValue(form, value);
            var configManager = (ConfigManager)typeof(MainForm).GetField("_configManager", Any).GetValue(form);
            typeof(ConfigManager).GetField("_clusterList", Any).SetValue(configManager, new BrabeZa.API.Model.ClusterList.ClusterList
            {
                cluster = new[] { cluster },
                subscription = new BrabeZa.API.Model.ClusterList.Subscription { username = "u", password = "p" }
            });
            set("_currentCluster", cluster);
            set("_useAutoProtocol", autoProtocol);
            set("_usageManager", new UsageManager(null, null, null, null, UsageManager.EUnitsTestMode.None));
        }
    }
}
