using XcImpl;

namespace Xc
{

    /// <summary>
    /// Wrapper that owns a native options struct; each property reads or writes that struct's field
    /// directly.
    /// </summary>
    public class ClientOptions
    {
        internal XcImpl.XcClientOptions impl;

        /// <summary>
        /// Allocates a fresh native struct, then clears it so every field starts zeroed rather than
        /// holding leftover bytes.
        /// </summary>
        public ClientOptions()
        {
            impl = new XcImpl.XcClientOptions();
            Init();
        }

        /// <summary>
        /// Wraps an existing native struct, and Init then zeroes it too, so any values already
        /// stored at that address are wiped.
        /// </summary>
        protected ClientOptions(System.IntPtr _impl)
        {
            impl = XcImpl.XcClientOptions.__CreateInstance(_impl);
            Init();
        }

        /// <summary>
        /// Zeroes exactly the size of the native layout; if that layout gains fields, the sizeof
        /// follows it and the new fields start at zero as well.
        /// </summary>
        unsafe private void Init()
        {
            Memory.Zero(
                impl.__Instance,
                new System.IntPtr(sizeof(XcImpl.XcClientOptions.__Internal)));
        }

        // API host for the VPN server to connect to.
        public string ApiHost
        {
            get
            {
                return impl.ApiHost;
            }
            set
            {
                impl.ApiHost = value;
            }
        }

        // ApiDiscoveryBehavior is used to determine how master entry point can be discovered.
        // Master entry point is a specific IP or a domain name to the API server.
        //
        // Disabled will use the host key in the options (or from the build config).
        //
        // CachedOnly will only use the cached settings, which may not be available and should
        // be avoided for initial settings fetch.
        //
        // An immediate call to update will be run and block to ensure that the cache is ready.
        //
        // New: Locally Optimized Discovery(LOD) first tries to check cached settings and check timestamp.
        // If we’re within the scheduled refresh period with something in the cache,
        // we’ll will use the cache to load the API Host and API Master and will not call discovery.
        // If we’re outside the window will run immediately the ‘Default’ implementation
        // (which loads SCDP, and if that fails, DNS)
        // If both are empty it will block (call get_settings_sync() internally)
        // If there are values in the cache it will not block and will make the call asynchronously.
        // If the caller wants to definitely get new settings from discovery, they will call discover_sync() directly.
        public ApiDiscoveryBehavior ApiDiscoveryBehavior
        {
            get
            {
                // Plain enum casts in both directions, so the managed enum values must match the
                // native ones one for one.
                return (ApiDiscoveryBehavior)impl.ApiDiscoveryBehavior;
            }
            set
            {
                impl.ApiDiscoveryBehavior = (XcImpl.XcApiDiscoveryBehaviorT)value;
            }
        }

        // Path to store settings data.
        //
        // If not set a platform specific location is used in the user's data directory.
        public string SettingsPath
        {
            get
            {
                return impl.SettingsPath;
            }
            set
            {
                impl.SettingsPath = value;
            }
        }

        // Path to store VPN placeholder icons.
        //
        // Is not always present, so consider nil as a failure. Use SettingsPath if unsure.
        public string IconsPath
        {
            get
            {
                return impl.IconsPath;
            }
            set
            {
                impl.IconsPath = value;
            }
        }

        // The VPN protocols that are enabled.
        public VpnProtocol SupportedProtocols
        {
            get
            {
                // The uint cast keeps the flag bits as they are, so several protocols can be
                // enabled at once by OR-ing values.
                return (VpnProtocol)impl.SupportedProtocols;
            }
            set
            {
                impl.SupportedProtocols = (uint)value;
            }
        }

        // The UDP obfuscation methods that are enabled.
        public VpnObfuscationMethod SupportedObfuscationMethodsUdp
        {
            get
            {
                // The UDP, TCP and Helium variants below all map flag sets to uint the same way.
                return (VpnObfuscationMethod)impl.SupportedObfuscationMethodsUdp;
            }
            set
            {
                impl.SupportedObfuscationMethodsUdp = (uint)value;
            }
        }

        // The TCP obfuscation methods that are enabled.
        public VpnObfuscationMethod SupportedObfuscationMethodsTcp
        {
            get
            {
                return (VpnObfuscationMethod)impl.SupportedObfuscationMethodsTcp;
            }
            set
            {
                impl.SupportedObfuscationMethodsTcp = (uint)value;
            }
        }

        // The Helium UDP obfuscation methods that are enabled.
        public VpnObfuscationMethod SupportedObfuscationMethodsHeliumUdp
        {
            get
            {
                return (VpnObfuscationMethod)impl.SupportedObfuscationMethodsHeliumUdp;
            }
            set
            {
                impl.SupportedObfuscationMethodsHeliumUdp = (uint)value;
            }
        }

        // The Helium TCP obfuscation methods that are enabled.
        public VpnObfuscationMethod SupportedObfuscationMethodsHeliumTcp
        {
            get
            {
                return (VpnObfuscationMethod)impl.SupportedObfuscationMethodsHeliumTcp;
            }
            set
            {
                impl.SupportedObfuscationMethodsHeliumTcp = (uint)value;
            }
        }

        // Used to schedule periodic API refreshes.
        public XcImpl.XcApiRefreshSchedule TestRefreshSchedule
        {
            // The native schedule type is exposed as is, with no managed wrapper.
            get
            {
                return impl.TestRefreshSchedule;
            }
            set
            {
                impl.TestRefreshSchedule = value;
            }
        }

        // Locale for private API server entry point discovery. If nil the default “en“ will be used.
        public string Locale
        {
            get
            {
                return impl.Locale;
            }
            set
            {
                impl.Locale = value;
            }
        }

        // Channel used for checking client auto updates.
        public AutoUpdateChannel AutoUpdateChannel
        {
            get
            {
                return (AutoUpdateChannel)impl.AutoUpdateChannel;
            }
            set
            {
                impl.AutoUpdateChannel = (XcImpl.XcAutoUpdateChannelT)value;
            }
        }

        // Use staging API endpoints.
        public bool Staging
        {
            get
            {
                return impl.Staging;
            }
            set
            {
                impl.Staging = value;
            }
        }

        // Allow overriding the connection status API, for testing.
        public string ConnStatusOverride
        {
            get
            {
                return impl.ConnStatusOverride;
            }
            set
            {
                impl.ConnStatusOverride = value;
            }
        }

        // Tenant ID if using multi-tenancy (optional).
        public string Tenant
        {
            get
            {
                return impl.Tenant;
            }
            set
            {
                impl.Tenant = value;
            }
        }
    }
}
