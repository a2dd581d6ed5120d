/*
 * Turns a "prevent DNS leaks" feature on and off by having DnsUtils point non-TAP adapters at the
 * GoogleDnsAddresses list and later restore their backed-up servers. The on/off state is kept in
 * Settings.Default.DnsLeaksPrevented. Both actions log and swallow their own exceptions, so
 * callers learn the outcome only from IsDnsLeaksPrevented.
 */
using AppUtils;
using BrabeZa.Properties;

namespace BrabeZa.Managers
{
    public class DnsLeakManager
    {
        private static readonly string[] GoogleDnsAddresses = {"8.8.8.8", "8.8.4.4"};
        private static readonly string[] OpenDnsAddresses = {"208.67.222.222", "208.67.220.220"};
        private readonly DnsUtils _dnsUtils;

        public DnsLeakManager(DnsUtils dnsUtils)
        {
            _dnsUtils = dnsUtils;
        }

        public bool IsDnsLeaksPrevented
        {
            get { return Settings.Default.DnsLeaksPrevented; }
            set
            {
                // An unchanged value returns early so no needless settings save happens.
                if (Settings.Default.DnsLeaksPrevented == value) return;
                Settings.Default.DnsLeaksPrevented = value;
                Settings.Default.Save();
            }
        }

        public void PreventDnsLeaks()
        {
            try
            {
                AppUtils.LogManager.LogCommonAndTraceMessage(@"Start to turn on the ""Prevent DNS leaks"" feature");

                // set Google DNS addresses
                if (!_dnsUtils.SetDnsAddresses(GoogleDnsAddresses, false))
                {
                    AppUtils.LogManager.LogCommonAndTraceMessage(@"""Prevent DNS leaks"" feature is not turned on");
                    return;
                }

                // The flag is set and saved only after SetDnsAddresses returns true; this Save
                // also persists the DnsServers backup that call wrote.
                Settings.Default.DnsLeaksPrevented = true;
                Settings.Default.Save();
                AppUtils.LogManager.LogCommonAndTraceMessage(@"""Prevent DNS leaks"" feature is turned on");
            }
            catch (System.Exception ex) { AppUtils.LogManager.LogCommonAndTraceMessage("PreventDnsLeaks() error: {0}", ex.Message); }
        }

        public void ReleaseDnsLeaks()
        {
            try
            {
                AppUtils.LogManager.LogCommonAndTraceMessage(@"Start to turn off the ""Prevent DNS leaks"" feature");

                // restore DNS server addresses from backup
                _dnsUtils.RestoreDnsAddresses(false);

                // Emptying the backup makes a later RestoreDnsAddresses return at once, and
                // clearing the flag lets a smart-DNS SetDnsAddresses take its own backup again.
                Settings.Default.DnsServers = string.Empty;
                Settings.Default.DnsLeaksPrevented = false;
                Settings.Default.Save();
                AppUtils.LogManager.LogCommonAndTraceMessage(@"""Prevent DNS leaks"" feature is turned off");
            }
            catch (System.Exception ex) { AppUtils.LogManager.LogCommonAndTraceMessage("ReleaseDnsLeaks() error: {0}", ex.Message); }
        }
    }
}
