/*
 * Points the DNS servers of IP-enabled, non-TAP network adapters at given addresses through WMI,
 * and later puts back what they had before. Before the first change, SetDnsAddresses takes a
 * snapshot of each adapter and stores it as a Base64 blob in Settings.Default.DnsServers. The
 * snapshot holds the adapter's caption, its automatic-DNS state, its IP addresses and its DNS
 * list. RestoreDnsAddresses reads the blob back and matches its entries to adapters by caption.
 * VpnDnsAddresses is the state the two share, and the smartDnsMode flag picks the log channel and
 * decides which feature flag lets an existing backup stand.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ManagementStandIn; // WMI, or its stand-in off Windows (stubs/ManagementStandIn)
using System.Runtime.InteropServices;
using AppUtils;
using BrabeZa.Properties;
using Microsoft.Win32;

namespace BrabeZa
{
    public class DnsUtils
    {
        /// <summary>
        /// The resolver cache is flushed after each change so lookups stop using answers from the
        /// servers just replaced; neither caller checks the return value.
        /// </summary>
        [DllImport("dnsapi.dll", EntryPoint = "DnsFlushResolverCache")]
        private static extern uint DnsFlushResolverCache();

        private const string RootClass = "Win32_NetworkAdapterConfiguration";
        private const string MethodName = "SetDNSServerSearchOrder";
        private const string DnsPropName = "DNSServerSearchOrder";
        private const string IpEnabledPropName = "IPEnabled";
        private const string IpAddressPropName = "IPAddress";
        private const string CaptionPropName = "Caption";
        private const string ServiceNamePropName = "ServiceName";
        private const string SettingIdPropName = "SettingID";
        private const string TapTag = "tap";
        /// <summary>
        /// Set by the first SetDnsAddresses call and kept until RestoreDnsAddresses or the end of
        /// the VPN session clears it.
        /// Addresses passed in later calls are ignored while it is non-null.
        /// </summary>
        public string[] VpnDnsAddresses { get; set; }

        /// <summary>
        /// Returns false only when the backup step finds no adapters to snapshot. Otherwise it
        /// flushes the resolver cache, writes VpnDnsAddresses to each matching adapter through
        /// SetDNSServerSearchOrder and logs each change.
        /// </summary>
        public bool SetDnsAddresses(string[] dnsAddresses, bool smartDnsMode)
        {
            // backup existing DNS parameters if applicable
            if (!BackupExistingDnsParams(smartDnsMode)) return false;
 
            // flush resolver cache
            DnsFlushResolverCache();

            // assign address of DNS server applied by the VPN (e.g. OpenDnsAddresses)
            if (VpnDnsAddresses == null) VpnDnsAddresses = dnsAddresses;

            // NOTE: ManagementClass is instantiable while ManagementObject is not!!!
            using (var mc = new ManagementClass(RootClass))
            using (var instances = mc.GetInstances())
            {
                // iterate through non-VPN NICs
                foreach (var mo in instances.Cast<ManagementObject>().Where(IsNonVpnIpInterface))
                {
                    if (mo == null) continue;

                    // get method params
                    using (var inParams = mo.GetMethodParameters(MethodName))
                    {
                        // An adapter that yields no parameter object for the method is skipped and
                        // keeps its current servers.
                        if (inParams == null) continue;

                        // set the DNS parameter to constructed values
                        inParams[DnsPropName] = VpnDnsAddresses;

                        // invoke the method on wmi object which will set the instance's params
                        mo.InvokeMethod(MethodName, inParams, null);

                        // add here debug information
                        if (smartDnsMode)
                            AppUtils.LogManager.LogVsoAndTraceMessage(@"set DNS server for {0} to ( {1} )", mo.Properties[CaptionPropName].Value, string.Join(", ", VpnDnsAddresses));
                        else
                            AppUtils.LogManager.LogCommonAndTraceMessage(@"set DNS server for {0} to ( {1} )", mo.Properties[CaptionPropName].Value, string.Join(", ", VpnDnsAddresses));
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Does nothing when no backup blob is stored. Adapters are matched to backup entries by
        /// caption, and the first entry wins when captions repeat; adapters with no entry are left
        /// alone. The blob itself is not cleared here, so ReleaseDnsLeaks empties
        /// Settings.Default.DnsServers afterwards.
        /// </summary>
        public void RestoreDnsAddresses(bool smartDnsMode)
        {
            if (string.IsNullOrEmpty(Settings.Default.DnsServers)) return;

            // restore DNS parameters backups
            var dnsParamses = RestoreExistingDnsParams();

            // NOTE: ManagementClass is instantiable while ManagementObject is not!!!
            using (var mc = new ManagementClass(RootClass))
            using (var instances = mc.GetInstances())
            {
                // iterate through non-VPN NICs to restore them
                foreach (var mo in instances.Cast<ManagementObject>().Where(IsNonVpnIpInterface))
                {
                    if (mo == null) continue;

                    // try to find existing backup
                    var dnsParams = dnsParamses.FirstOrDefault(p => p.NicName == (string) mo[CaptionPropName]);
                    if (dnsParams == null) continue;

                    using (var inParams = mo.GetMethodParameters(MethodName))
                    {
                        // set the DNS parameter to previous values (null in case auto enabled)
                        inParams[DnsPropName] = dnsParams.AutoDnsEnabled ? null : dnsParams.DnsAddresses;

                        // invoke the method on wmi object which will set the instance's params
                        mo.InvokeMethod(MethodName, inParams, null);

                        // add here debug information
                        if (smartDnsMode)
                            AppUtils.LogManager.LogVsoAndTraceMessage(@"restore DNS server for {0} to ( {1} )",
                                                             mo.Properties[CaptionPropName].Value,
                                                             dnsParams.AutoDnsEnabled
                                                                 ? "Auto"
                                                                 : string.Join(", ", dnsParams.DnsAddresses));
                        else
                            AppUtils.LogManager.LogCommonAndTraceMessage(@"restore DNS server for {0} to ( {1} )",
                                                                mo.Properties[CaptionPropName].Value,
                                                                dnsParams.AutoDnsEnabled
                                                                    ? "Auto"
                                                                    : string.Join(", ", dnsParams.DnsAddresses));
                    }
                }
            }

            // flush resolver cache
            DnsFlushResolverCache();

            // reset DNS addresses
            VpnDnsAddresses = null;
        }

        /// <summary>
        /// Returns true when every non-TAP adapter has manual DNS servers equal to dnsAddresses in
        /// the same order, and also when no such adapter exists. For example, expecting {A, B}
        /// against an adapter listing {B, A} fails at index 0, and an adapter on automatic DNS
        /// fails at once.
        /// </summary>
        public bool CheckDnsAddresses(string[] dnsAddresses, bool smartDnsMode)
        {
            // Passing false keeps this check from writing the "NIC(s) found" log lines.
            var nicsDnsParams = GetDnsParams(smartDnsMode, false);
            foreach (var dnsParams in nicsDnsParams)
            {
                if (dnsParams.AutoDnsEnabled || dnsParams.DnsAddresses.GetLength(0) != dnsAddresses.GetLength(0)) return false;
                for (var i = 0; i < dnsAddresses.GetLength(0); i++)
                {
                    if (dnsAddresses[i] != dnsParams.DnsAddresses[i]) return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Skips the snapshot when the other mode is already active (DnsLeaksPrevented for smart
        /// DNS, SmartDnsIsUsed otherwise). That keeps the DnsServers backup that mode made in
        /// place, instead of recording servers it has already replaced. An exception is logged and
        /// still yields true, so false comes only from finding no adapters. The blob is put in
        /// Settings.Default but is not saved to disk here.
        /// </summary>
        private static bool BackupExistingDnsParams(bool smartDnsMode)
        {
            try
            {
                if (smartDnsMode)
                {
                    if (Settings.Default.DnsLeaksPrevented) return true;
                }
                else if (Settings.Default.SmartDnsIsUsed) return true;
                var nicsDnsParams = GetDnsParams(smartDnsMode, true);
                if (nicsDnsParams.Count == 0) return false;
                var bytes = new byte[0];
                using (var ms = new MemoryStream())
                using (var writer = new BinaryWriter(ms))
                {
                    // Layout is an Int32 count followed by each entry as written by
                    // DnsParams.Serialize; RestoreExistingDnsParams reads in the same order, so
                    // both must change together.
                    writer.Write(nicsDnsParams.Count);
                    foreach (var dnsParams in nicsDnsParams)
                    {
                        dnsParams.Serialize(writer);
                        if (smartDnsMode) AppUtils.LogManager.LogVsoAndTraceMessage("backup DNS server parameters {0}", dnsParams.ToString());
                        else AppUtils.LogManager.LogCommonAndTraceMessage("backup DNS server parameters {0}", dnsParams.ToString());
                    }
                    bytes = ms.ToArray();
                    ms.Close();
                }
                Settings.Default.DnsServers = Convert.ToBase64String(bytes);
            }
            catch (Exception ex)
            {
                if (smartDnsMode) AppUtils.LogManager.LogVsoAndTraceMessage("BackupExistingDnsParams() error: {0}", ex.Message);
                else AppUtils.LogManager.LogCommonAndTraceMessage("BackupExistingDnsParams() error: {0}", ex.Message);
            }
            return true;
        }
        
        /// <summary>
        /// TAP adapters are recognised by service name alone: IPEnabled must be true and the
        /// lower-cased ServiceName must not contain "tap", so a service named "TapDriver" is
        /// excluded.
        /// </summary>
        private static bool IsNonVpnIpInterface(ManagementObject mo)
        {
            return (bool) mo[IpEnabledPropName] && !((string) mo[ServiceNamePropName]).ToLower().Contains(TapTag);
        }

        /// <summary>
        /// Treats an adapter as using automatic DNS when its Tcpip interface key is missing or its
        /// NameServer value is empty, since NameServer holds only manually entered servers.
        /// </summary>
        private static bool GetAutoDnsState(string settingId)
        {
            // {0} is a format placeholder for the SettingID, not literal braces.
            const string keyPath = @"SYSTEM\CurrentControlSet\services\Tcpip\Parameters\Interfaces\{0}";
            using (var adapterKey = Registry.LocalMachine.OpenSubKey(string.Format(keyPath, settingId), false))
            {
                return adapterKey == null || string.IsNullOrEmpty((string) adapterKey.GetValue("NameServer"));
            }
        }

        private static List<DnsParams> GetDnsParams(bool smartDnsMode, bool logMessages = true)
        {
            try
            {
                var result = new List<DnsParams>();
                using (var mc = new ManagementClass(RootClass))
                using (var instances = mc.GetInstances())
                {
                    // The query is deferred and only runs inside AddRange, which must stay within
                    // the using block while the WMI collection is still open.
                    var collection = from mo in instances.Cast<ManagementObject>().Where(IsNonVpnIpInterface)
                                     select new DnsParams((string) mo[CaptionPropName], GetAutoDnsState((string) mo[SettingIdPropName]),
                                     (string[]) mo[IpAddressPropName], (string[]) mo[DnsPropName]);
                    result.AddRange(collection);
                }

                // With logMessages false the list is returned without logging, and an empty list
                // is still returned rather than treated as an error.
                if (!logMessages) return result;

                if (result.Count == 0)
                {
                    if (smartDnsMode) AppUtils.LogManager.LogVsoAndTraceMessage("no NICs with DNS server parameters found");
                    else AppUtils.LogManager.LogCommonAndTraceMessage("no NICs with DNS server parameters found");
                }
                else if (smartDnsMode) AppUtils.LogManager.LogVsoAndTraceMessage("{0} NIC(s) with DNS server parameters found", result.Count);
                else AppUtils.LogManager.LogCommonAndTraceMessage("{0} NIC(s) with DNS server parameters found", result.Count);

                return result;
            }
            catch (Exception ex)
            {
                // Any failure surfaces as an ApplicationException carrying only the original
                // message; BackupExistingDnsParams logs it, while CheckDnsAddresses lets it
                // propagate.
                throw new ApplicationException(string.Format("GetDnsParams() error: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Rebuilds the entries in the order BackupExistingDnsParams wrote them, reading the Int32
        /// count first.
        /// </summary>
        private static DnsParams[] RestoreExistingDnsParams()
        {
            var bytes = Convert.FromBase64String(Settings.Default.DnsServers);
            var ms = new MemoryStream(bytes);
            var reader = new BinaryReader(ms);
            var count = reader.ReadInt32();
            var result = new DnsParams[count];
            for (var i = 0; i < count; i++)
            {
                result[i] = new DnsParams(reader);
            }
            ms.Close();
            return result;
        }
    }
}
