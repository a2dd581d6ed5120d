/*
 * Starts the WinForms application. It logs whether the user is an administrator and applies
 * command-line switches to shared static settings in ConfigManager, AppUtils and HttpUtil, then
 * hands control to SingleInstanceUtil.Run. When the OS version string contains 6.2.9200, it sets
 * Enabled on the SCHANNEL "RC4 128/128" cipher subkey before Run. A finally block deletes that
 * subkey after Run, and a static flag ties the two steps together. Registry errors are logged, not
 * thrown.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using CommandLine.Utility;
using Microsoft.Win32;

namespace BrabeZa
{
    public static class Program
    {
        private const string CiphersKeyName = @"SYSTEM\CurrentControlSet\Control\SecurityProviders\SCHANNEL\Ciphers";
        private const string Rc4128128KeyName = @"RC4 128/128";
        private const string EnabledRegValueName = @"Enabled";
        /// <summary>
        /// Main hands control to this object's Run; the RC4 cleanup waits until Run returns or
        /// throws.
        /// </summary>
        private static readonly SingleInstanceUtil Util = new SingleInstanceUtil();
        /// <summary>
        /// Set only after the Enabled value is written; DisableRc4ForWin81 deletes the subkey only
        /// while this is true.
        /// </summary>
        private static bool _enabledRc4ForWin81;

        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(true);

            AppUtils.LogManager.TraceMessage(String.Format("User identity check: user has {0}administrative priveleges", AppUtils.IsAdmin ? "" : "no "));

            // Switches are applied before Run, so the settings are already in place when the first
            // form is shown.
            ParseCommandLine(args);

            // We need to catch any unhandled exceptions as a .Net app running WinForms will exit when an unhandled exception occurs
            Application.ThreadException += Application_ThreadException;

            // Applied before Run, so connections made during the session see the cipher setting.
            EnableRc4ForWin81();

            try
            {
                // The finally block removes the registry change whether Run returns or throws.
                Util.Run();
            }
            finally
            {
                DisableRc4ForWin81();
            }
        }

        /// <summary>
        /// Handles exceptions on the WinForms UI thread only. The exception is logged and the
        /// message loop keeps running, so the user gets no notice.
        /// </summary>
        private static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
        {
            AppUtils.LogManager.TraceMessage("Unexpected exception: {0}\r\n in location {1}",
                                             e.Exception.Message, e.Exception.StackTrace);
        }

        private static void ParseCommandLine(string[] args)
        {
            var commandLine = new ArgumentsParser(args);

            InitGetConfigDelay(commandLine);

            SwitchToTestConfigServer(commandLine);
            SwitchToTestMode(commandLine);
        }

        /// <summary>
        /// Example: "cfg_delay" set to 30 gives 30000. A non-numeric or out-of-range value makes
        /// int.Parse throw; the error is logged and the existing period is kept.
        /// </summary>
        private static void InitGetConfigDelay(ArgumentsParser commandLine)
        {
            if (commandLine["cfg_delay"] == null)
            {
                return;
            }

            string strDelay = commandLine["cfg_delay"];
            try
            {
                // в настройках задержки указываются в секундах
                int secondsDelay = int.Parse(strDelay);
                // а ConfigManager.ClusterListUpdatePeriodNormal хранится в миллисекундах
                ConfigManager.ClusterListUpdatePeriodNormal = secondsDelay * 1000;
            }
            catch (Exception e)
            {
                AppUtils.LogManager.TraceMessage("Invalid config reload delay {0}, using default values. Error: {1}",
                    strDelay, e.Message);
            }
        }

        /// <summary>
        /// The API URL and the HttpUtil test flag are switched together.
        /// </summary>
        private static void SwitchToTestConfigServer(ArgumentsParser commandLine)
        {
            if (commandLine["test-server"] != null)
            {
                string testServerUrl = commandLine["test-server"];
                AppUtils.LogManager.TraceMessage("Switching to test config server: " + testServerUrl);
                AppUtils.SetApiUrl(testServerUrl);
                HttpUtil.SetTestUrlMode(true);
            }
        }

        /// <summary>
        /// Only the first switch found is applied, in this order: test-reconnect,
        /// test-routes_fails, test-tap, test-tap2, test-tap3, test-empty-list. With none of them
        /// present, the mode is left unchanged.
        /// </summary>
        private static void SwitchToTestMode(ArgumentsParser commandLine)
        {
            if (commandLine["test-reconnect"] != null)
            {
                // Tells the app to reconnect immediately when connection is lost
                AppUtils.SetUnitsTestMode(EUnitsTestMode.AutoReconnect);
                return;
            }

            if (commandLine["test-routes_fails"] != null)
            {
                // OvpnOutputParser consumes this mode on the next passing TEST ROUTES line and
                // then resets it to None.
                AppUtils.SetUnitsTestMode(EUnitsTestMode.TestRoutesFails);
                return;
            }

            if (commandLine["test-tap"] != null)
            {
                // Simulate tap in use
                AppUtils.SetUnitsTestMode(EUnitsTestMode.TapDriverInUse);
                return;
            }

            if (commandLine["test-tap2"] != null)
            {
                // Simulate tap drivers not installed
                AppUtils.SetUnitsTestMode(EUnitsTestMode.NoTapDriver);
                return;
            }

            if (commandLine["test-tap3"] != null)
            {
                // Simulate tap drivers version is wrong
                AppUtils.SetUnitsTestMode(EUnitsTestMode.InvalidTapDriver);
                return;
            }

            if (commandLine["test-empty-list"] != null)
            {
                // Simulate a case when we don't receive any servers from server
                AppUtils.SetUnitsTestMode(EUnitsTestMode.EmptyClusterList);
            }
        }


        /// <summary>
        /// The version check is a substring test on the full version string, e.g. "6.2.9200.0".
        /// Opening HKLM for writing can fail without administrative rights; that failure and any
        /// other error are logged and leave the flag false.
        /// </summary>
        public static void EnableRc4ForWin81()
        {
            string ver = Environment.OSVersion.Version.ToString();
            if (!ver.Contains("6.2.9200"))
            {
                return;
            }

            try
            {
                var ciphersKey = Registry.LocalMachine.OpenSubKey(CiphersKeyName, true);
                if (ciphersKey == null)
                {
                    throw new ApplicationException(String.Format("{0} key is not found", CiphersKeyName));
                }

                using (RegistryKey rc4128128Key = ciphersKey.CreateSubKey(Rc4128128KeyName))
                {
                    if (rc4128128Key == null)
                    {
                        throw new ApplicationException(String.Format("{0} subkey is not created", Rc4128128KeyName));
                    }

                    // The int -1 written as DWord is stored as 0xFFFFFFFF.
                    rc4128128Key.SetValue(EnabledRegValueName, -1, RegistryValueKind.DWord);
                    _enabledRc4ForWin81 = true;
                }
            }
            catch (Exception e)
            {
                AppUtils.LogManager.TraceMessage("RC4 default disabling for Windows 8.1 isn't restored. {0}", e.Message);
            }
        }

        /// <summary>
        /// Does nothing unless EnableRc4ForWin81 succeeded in this process. DeleteSubKeyTree
        /// removes the whole "RC4 128/128" subkey, not just the Enabled value. The flag clears only
        /// after the delete succeeds, so a failed delete can be retried.
        /// </summary>
        public static void DisableRc4ForWin81()
        {
            if (!_enabledRc4ForWin81)
            {
                return;
            }

            try
            {
                using (var ciphersKey = Registry.LocalMachine.OpenSubKey(CiphersKeyName, true))
                {
                    if (ciphersKey == null)
                    {
                        throw new ApplicationException(String.Format("{0} key is not found", CiphersKeyName));
                    }

                    ciphersKey.DeleteSubKeyTree(Rc4128128KeyName);
                    _enabledRc4ForWin81 = false;
                }
            }
            catch (Exception e)
            {
                AppUtils.LogManager.TraceMessage("RC4 default disabling for Windows 8.1 isn't restored. {0}", e.Message);
            }
        }

    }
}
