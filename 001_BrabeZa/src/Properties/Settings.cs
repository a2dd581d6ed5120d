// Added for the build: the user settings the first commit's files read and write
// (Properties.Settings in the designer's generated form).
using System.Collections.Specialized;
using System.Configuration;
using System.Diagnostics;

namespace BrabeZa.Properties
{
    internal sealed partial class Settings : ApplicationSettingsBase
    {
        private static readonly Settings DefaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return DefaultInstance; }
        }

        [UserScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("False")]
        public bool AutoConnect
        {
            get { return (bool)this["AutoConnect"]; }
            set { this["AutoConnect"] = value; }
        }

        [UserScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("False")]
        public bool DetectProxy
        {
            get { return (bool)this["DetectProxy"]; }
            set { this["DetectProxy"] = value; }
        }

        [UserScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("False")]
        public bool DnsLeaksPrevented
        {
            get { return (bool)this["DnsLeaksPrevented"]; }
            set { this["DnsLeaksPrevented"] = value; }
        }

        [UserScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("")]
        public string DnsServers
        {
            get { return (string)this["DnsServers"]; }
            set { this["DnsServers"] = value; }
        }

        [UserScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("auto")]
        public string Protocol
        {
            get { return (string)this["Protocol"]; }
            set { this["Protocol"] = value; }
        }

        [UserScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("True")]
        public bool SmartDnsFirstStart
        {
            get { return (bool)this["SmartDnsFirstStart"]; }
            set { this["SmartDnsFirstStart"] = value; }
        }

        [UserScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("False")]
        public bool SmartDnsIsUsed
        {
            get { return (bool)this["SmartDnsIsUsed"]; }
            set { this["SmartDnsIsUsed"] = value; }
        }

        [UserScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("True")]
        public bool SmartDnsWarningVisible
        {
            get { return (bool)this["SmartDnsWarningVisible"]; }
            set { this["SmartDnsWarningVisible"] = value; }
        }

        [UserScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("False")]
        public bool UseOnlyVpnConnection
        {
            get { return (bool)this["UseOnlyVpnConnection"]; }
            set { this["UseOnlyVpnConnection"] = value; }
        }

        [UserScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("False")]
        public bool UseVpnDns
        {
            get { return (bool)this["UseVpnDns"]; }
            set { this["UseVpnDns"] = value; }
        }

        [UserScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("")]
        public string euc
        {
            get { return (string)this["euc"]; }
            set { this["euc"] = value; }
        }

        /// <summary>
        /// Names of the last used locations, newest first; never null.
        /// </summary>
        [UserScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("<?xml version=\"1.0\" encoding=\"utf-16\"?>\r\n<ArrayOfString xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" />")]
        public StringCollection RecentConnections
        {
            get { return (StringCollection)this["RecentConnections"]; }
            set { this["RecentConnections"] = value; }
        }
    }
}
