/*
 * Wraps the string-keyed value store of ApplicationSettingsBase in one typed property per setting,
 * so callers read and write through Settings.Default instead of by key. Each getter looks its
 * value up under a key equal to the property's own name and casts the stored object to the
 * property type. Each setter writes back under the same key. A write only changes the in-memory
 * value until Save is called on the instance, which writes it to the current user's settings file.
 * Each default comes from its DefaultSettingValue attribute, whose text is converted to the
 * property type the first time the setting is read.
 */
namespace BrabeZa.Client.Windows.Properties
{
    /// <summary>
    /// The client's per-user settings (user.config), in the form the settings designer generates.
    /// UpdateRequired starts true so a new version copies the previous version's values (Upgrade).
    /// </summary>
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        /// <summary>
        /// Created once, when the class is first used, and passed through Synchronized so accesses
        /// to it take a lock. Synchronized marks the object it is given and returns that same
        /// object, which is why the cast back to Settings succeeds. Every caller of Default
        /// therefore shares this one set of values.
        /// </summary>
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        /// <summary>
        /// Callers go through this property, not through a new Settings. A second instance would
        /// load its own copy of the values, and changes made through one copy are not seen by the
        /// other.
        /// </summary>
        public static Settings Default
        {
            get { return defaultInstance; }
        }

        /// <summary>
        /// A user-scoped setting is stored per Windows user and stays writable at runtime. The
        /// default text "False" converts to false, so the unboxing cast in the getter always has a
        /// value to unbox.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool IsBrowserExtensionNotificationClosed
        {
            // The key must match a declared setting name exactly. A mistyped key throws
            // SettingsPropertyNotFoundException; it does not return a default.
            get { return ((bool)(this["IsBrowserExtensionNotificationClosed"])); }
            // Assigning here does not write to disk. Without a later call to Save, the change is
            // lost when the process ends or when Reload is called.
            set { this["IsBrowserExtensionNotificationClosed"] = value; }
        }

        /// <summary>
        /// Like the other bool flags in this class, this one starts false and stays false until
        /// code sets it and saves.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool HasPreConnectionHintBeenShown
        {
            get { return ((bool)(this["HasPreConnectionHintBeenShown"])); }
            set { this["HasPreConnectionHintBeenShown"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool HasPostConnectionHintBeenShown
        {
            get { return ((bool)(this["HasPostConnectionHintBeenShown"])); }
            set { this["HasPostConnectionHintBeenShown"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool HasShortcutsHintBeenShown
        {
            get { return ((bool)(this["HasShortcutsHintBeenShown"])); }
            set { this["HasShortcutsHintBeenShown"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool HasBugReportHintBeenShown
        {
            get { return ((bool)(this["HasBugReportHintBeenShown"])); }
            set { this["HasBugReportHintBeenShown"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool HasWhatsNewAdvancedProtectionBeenShown
        {
            get { return ((bool)(this["HasWhatsNewAdvancedProtectionBeenShown"])); }
            set { this["HasWhatsNewAdvancedProtectionBeenShown"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ShowAdvancedProtectionBump
        {
            get { return ((bool)(this["ShowAdvancedProtectionBump"])); }
            set { this["ShowAdvancedProtectionBump"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ShowEnableLightwayTurboBump
        {
            get { return ((bool)(this["ShowEnableLightwayTurboBump"])); }
            set { this["ShowEnableLightwayTurboBump"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool DipNotConfiguredBumpShown
        {
            get { return ((bool)(this["DipNotConfiguredBumpShown"])); }
            set { this["DipNotConfiguredBumpShown"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool HasWhatsNewLightwayPostQuantumBeenShown
        {
            get { return ((bool)(this["HasWhatsNewLightwayPostQuantumBeenShown"])); }
            set { this["HasWhatsNewLightwayPostQuantumBeenShown"] = value; }
        }

        /// <summary>
        /// This setting has no default attribute, so the getter returns null until a collection has
        /// been assigned. A caller has to create the StringCollection and assign it before adding
        /// to it, because calling Add on the null result throws.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        public global::System.Collections.Specialized.StringCollection ConnectionTimeInfo
        {
            get { return ((global::System.Collections.Specialized.StringCollection)(this["ConnectionTimeInfo"])); }
            set { this["ConnectionTimeInfo"] = value; }
        }

        /// <summary>
        /// Read and written as plain text. Nothing in this class checks its content.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string CurrentLanguage
        {
            get { return ((string)(this["CurrentLanguage"])); }
            set { this["CurrentLanguage"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool DidUserSeeTheWeakProtocolMessage
        {
            get { return ((bool)(this["DidUserSeeTheWeakProtocolMessage"])); }
            set { this["DidUserSeeTheWeakProtocolMessage"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool DidUserActivatedFreeTrialAccount
        {
            get { return ((bool)(this["DidUserActivatedFreeTrialAccount"])); }
            set { this["DidUserActivatedFreeTrialAccount"] = value; }
        }

        /// <summary>
        /// The default text "3" is parsed to the int 3, so a profile that has never stored this
        /// setting reads 3. The setter accepts any int, including zero and negative values.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("3")]
        public int TimesToLaunchBeforeBrowserPromo
        {
            get { return ((int)(this["TimesToLaunchBeforeBrowserPromo"])); }
            set { this["TimesToLaunchBeforeBrowserPromo"] = value; }
        }

        /// <summary>
        /// A nullable bool with no default reads null until it is first set. That lets callers tell
        /// a value that was never written apart from an explicit false.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        public bool? IsFirstTimeInstallation
        {
            get { return ((bool?)(this["IsFirstTimeInstallation"])); }
            set { this["IsFirstTimeInstallation"] = value; }
        }

        /// <summary>
        /// The default text parses to DateTime.MinValue. An unset value therefore compares as
        /// earlier than any real time.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0001-01-01T00:00:00")]
        public global::System.DateTime LastIAMChangeTime
        {
            get { return ((global::System.DateTime)(this["LastIAMChangeTime"])); }
            set { this["LastIAMChangeTime"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int LastSeenIAMIndex
        {
            get { return ((int)(this["LastSeenIAMIndex"])); }
            set { this["LastSeenIAMIndex"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string LocationPickerWindowPlacement
        {
            get { return ((string)(this["LocationPickerWindowPlacement"])); }
            set { this["LocationPickerWindowPlacement"] = value; }
        }

        /// <summary>
        /// A nullable DateTime with no default. It reads null until assigned, which marks that no
        /// time has been recorded yet.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        public global::System.DateTime? KnownPaidActivationTime
        {
            get { return ((global::System.DateTime?)(this["KnownPaidActivationTime"])); }
            set { this["KnownPaidActivationTime"] = value; }
        }

        /// <summary>
        /// Incrementing this counter takes a separate read and a separate write. The Synchronized
        /// wrapper locks each of those accesses, but not the pair, so two threads incrementing at
        /// the same time can lose a count.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int SuccessfullyConnectCount
        {
            get { return ((int)(this["SuccessfullyConnectCount"])); }
            set { this["SuccessfullyConnectCount"] = value; }
        }

        /// <summary>
        /// Null until first assigned. Code comparing it with the current time has to handle null
        /// first.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        public global::System.DateTime? SetupOtherDevicesBumpLastShownTime
        {
            get { return ((global::System.DateTime?)(this["SetupOtherDevicesBumpLastShownTime"])); }
            set { this["SetupOtherDevicesBumpLastShownTime"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool HasConnectedSuccessfully
        {
            get { return ((bool)(this["HasConnectedSuccessfully"])); }
            set { this["HasConnectedSuccessfully"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool IsSetUpOtherDevicesUsed
        {
            get { return ((bool)(this["IsSetUpOtherDevicesUsed"])); }
            set { this["IsSetUpOtherDevicesUsed"] = value; }
        }

        /// <summary>
        /// Null until the first assignment, like the other DateTime? settings in this class.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        public global::System.DateTime? LastLogonTime
        {
            get { return ((global::System.DateTime?)(this["LastLogonTime"])); }
            set { this["LastLogonTime"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool SetPasswordBumpHasBeenShownAfter1Day
        {
            get { return ((bool)(this["SetPasswordBumpHasBeenShownAfter1Day"])); }
            set { this["SetPasswordBumpHasBeenShownAfter1Day"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool SetPasswordBumpHasBeenShownAfter5Day
        {
            get { return ((bool)(this["SetPasswordBumpHasBeenShownAfter5Day"])); }
            set { this["SetPasswordBumpHasBeenShownAfter5Day"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        public global::System.DateTime? SetPasswordBumpLastShownTimeForPaid
        {
            get { return ((global::System.DateTime?)(this["SetPasswordBumpLastShownTimeForPaid"])); }
            set { this["SetPasswordBumpLastShownTimeForPaid"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ShowSuccessfulUpdate
        {
            get { return ((bool)(this["ShowSuccessfulUpdate"])); }
            set { this["ShowSuccessfulUpdate"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool LightwayTurboOptionsBannerClosed
        {
            get { return ((bool)(this["LightwayTurboOptionsBannerClosed"])); }
            set { this["LightwayTurboOptionsBannerClosed"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0.0.0.0")]
        public string LastRunVersion
        {
            get { return ((string)(this["LastRunVersion"])); }
            set { this["LastRunVersion"] = value; }
        }

        /// <summary>
        /// Has the same text default as LastRunVersion. The two are stored and updated
        /// independently of each other.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0.0.0.0")]
        public string LastActivatedVersion
        {
            get { return ((string)(this["LastActivatedVersion"])); }
            set { this["LastActivatedVersion"] = value; }
        }

        /// <summary>
        /// Starts as the attribute's default text and is not generated here. Whatever code assigns
        /// it decides its content.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string CrashUserId
        {
            get { return ((string)(this["CrashUserId"])); }
            set { this["CrashUserId"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string Shortcuts
        {
            get { return ((string)(this["Shortcuts"])); }
            set { this["Shortcuts"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ShowShortcutsAfterVPNConnects
        {
            get { return ((bool)(this["ShowShortcutsAfterVPNConnects"])); }
            set { this["ShowShortcutsAfterVPNConnects"] = value; }
        }

        /// <summary>
        /// A separate flag from ShowShortcutsAfterVPNConnects. It lets a false value that the user
        /// chose be told apart from the untouched default, which is also false.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool HasShowShortcutsAfterVPNConnectsBeenModified
        {
            get { return ((bool)(this["HasShowShortcutsAfterVPNConnectsBeenModified"])); }
            set { this["HasShowShortcutsAfterVPNConnectsBeenModified"] = value; }
        }

        /// <summary>
        /// The settings file is kept per application version, so a new version starts without a
        /// stored value here. This reads true in the new version even if the previous version's
        /// file held false.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool UpdateRequired
        {
            get { return ((bool)(this["UpdateRequired"])); }
            set { this["UpdateRequired"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool PersistTheConfigFile
        {
            get { return ((bool)(this["PersistTheConfigFile"])); }
            set { this["PersistTheConfigFile"] = value; }
        }

        /// <summary>
        /// An opaque string whose format is set by the code that writes it. This class only stores
        /// and returns the string.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string WindowPlacement
        {
            get { return ((string)(this["WindowPlacement"])); }
            set { this["WindowPlacement"] = value; }
        }
    }
}
