namespace BrabeZa.Common.Shared.Configuration {
    /// <summary>
    /// Where a service listens; each service writes its own to a port file that the clients read.
    /// </summary>
    public class PortConfiguration {
        public const string DefaultUrl = "127.0.0.1";

        public string Url { get; set; } = DefaultUrl;
        public int Port { get; set; }

        public string GetFullUrl() {
            return $"{Url}:{Port}";
        }
    }

    public class AppServicePortConfiguration : PortConfiguration {
    }

    public class VpnServicePortConfiguration : PortConfiguration {
    }

    public class SystemServicePortConfiguration : PortConfiguration {
    }

    /// <summary>
    /// The services' addresses as set in the settings file.
    /// </summary>
    public class SystemConfiguration {
        public PortConfiguration AppService { get; set; } = new PortConfiguration();
        public PortConfiguration VpnService { get; set; } = new PortConfiguration();
        public PortConfiguration SystemService { get; set; } = new PortConfiguration();
    }
}
