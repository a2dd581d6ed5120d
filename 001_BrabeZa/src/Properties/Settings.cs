// Added for the build: the user settings the first commit's files read and write
// (Properties.Settings in the designer's generated form). They are kept by SettingsFileProvider
// in AppData\BrabeZa\user.settings: Mono's own provider writes every setting that was not set
// as an empty value, which then reads back wrong.
using System;
using System.Collections.Specialized;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace BrabeZa.Properties
{
    [SettingsProvider(typeof(SettingsFileProvider))]
    internal sealed partial class Settings : ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized wraps the one shared instance so that property reads and writes from
        /// different threads are serialized, and every caller of Default sees the same values.
        /// </summary>
        private static readonly Settings DefaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            // Values are not read at construction: the first property access makes
            // ApplicationSettingsBase ask SettingsFileProvider for all of them, and changes reach
            // the file only when Save is called on this instance.
            get { return DefaultInstance; }
        }

        [UserScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("False")]
        public bool AutoConnect
        {
            // The stored text is converted by the property's type, so with no entry in
            // user.settings this reads its DefaultSettingValue, and "False" gives false.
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
        [DefaultSettingValue("udp")]
        public string Protocol
        {
            // With no entry in the file this returns "udp"; a saved value such as "tcp" replaces
            // it on the next load.
            get { return (string)this["Protocol"]; }
            set { this["Protocol"] = value; }
        }

        [UserScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("True")]
        public bool SmartDnsFirstStart
        {
            // Unlike most flags here this defaults to true, so it reads true until a false value
            // has been saved.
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
            // The default XML is an empty ArrayOfString, which deserializes to an empty
            // StringCollection; items added to the returned collection in place are still saved,
            // because SetPropertyValues serializes the current value again.
            get { return (StringCollection)this["RecentConnections"]; }
            set { this["RecentConnections"] = value; }
        }
    }
}

namespace BrabeZa.Properties
{
    /// <summary>
    /// Keeps the serialized value of each setting that has one in an XML file; a setting that is
    /// not in the file gets its default value.
    /// </summary>
    internal sealed class SettingsFileProvider : SettingsProvider
    {
        private static readonly object FileLock = new object();

        /// <summary>
        /// This field is public and mutable, and Load and SetPropertyValues read it on every call,
        /// so a new path takes effect at the next read or save.
        /// </summary>
        public static string FileName = Path.Combine(AppUtils.AppDataPath, "user.settings");

        public override string ApplicationName { get; set; }

        public override void Initialize(string name, System.Collections.Specialized.NameValueCollection config)
        {
            // ProviderBase.Initialize rejects a null or empty name, so a fallback name is passed
            // instead.
            base.Initialize(string.IsNullOrEmpty(name) ? "SettingsFileProvider" : name, config);
        }

        public override SettingsPropertyValueCollection GetPropertyValues(SettingsContext context, SettingsPropertyCollection collection)
        {
            // The file is read again on every call, so the values returned are those saved up to
            // this moment.
            var stored = Load();
            var values = new SettingsPropertyValueCollection();
            foreach (SettingsProperty property in collection)
            {
                // Values that were just read are marked clean, so they count as unchanged until a
                // setter assigns them.
                var value = new SettingsPropertyValue(property) { IsDirty = false };
                string serialized;
                // Example: if the file holds only Protocol with "tcp", Protocol gets the text
                // "tcp", while AutoConnect gets no serialized value and falls back to false.
                if (stored.TryGetValue(property.Name, out serialized))
                {
                    value.SerializedValue = serialized;
                }
                values.Add(value);
            }
            return values;
        }

        public override void SetPropertyValues(SettingsContext context, SettingsPropertyValueCollection collection)
        {
            // The lock spans the read, the merge and the write, so two saves cannot interleave and
            // lose each other's entries; Load takes the same lock again, which Monitor allows on
            // the same thread.
            lock (FileLock)
            {
                // Starting from the stored entries keeps the settings that are not in this
                // collection in the file.
                var stored = Load();
                foreach (SettingsPropertyValue value in collection)
                {
                    // Setting the value again makes the serialized form that of the current value
                    // (Mono gives an empty one for a setting that was not read, and a stale one for
                    // a collection changed in place).
                    value.PropertyValue = value.PropertyValue;
                    // A binary-serialized setting holds a byte array here rather than a string;
                    // such values, and null ones, leave any stored entry unchanged.
                    var serialized = value.SerializedValue as string;
                    if (serialized != null)
                    {
                        stored[value.Name] = serialized;
                    }
                }
                // Each merged entry becomes a setting element with a name attribute under a
                // settings root, the shape Load reads back, and the whole file is rewritten.
                new XElement("settings", stored.Select(kv => new XElement("setting", new XAttribute("name", kv.Key), kv.Value)))
                    .Save(FileName);
            }
        }

        private static System.Collections.Generic.Dictionary<string, string> Load()
        {
            lock (FileLock)
            {
                // When there is no file yet, an empty dictionary is returned, so every setting
                // reads its default.
                if (!File.Exists(FileName))
                {
                    return new System.Collections.Generic.Dictionary<string, string>();
                }
                // Two setting elements with the same name, or one without a name attribute, make
                // ToDictionary throw, so names in the file must be present and unique.
                return XElement.Load(FileName).Elements("setting")
                    .ToDictionary(e => (string)e.Attribute("name"), e => e.Value);
            }
        }
    }
}
