namespace BrabeZa.Common.Shared.IO {
    /// <summary>
    /// The TLS files of a service, in LocalAppData\AccessTokens as the installer writes them: the UI
    /// and CLI (unprivileged) talk to the App Service (local-service), the App Service talks to the
    /// VPN and System services (system-service). CACert verifies the service's clients, ServiceCert
    /// and ServiceKey are the service's own pair; ServiceCACert verifies the service, ClientCert and
    /// ClientKey are the pair its clients present.
    /// </summary>
    public class ServiceCertPathProvider {
        private const string Folder = "AccessTokens";

        public ServiceCertPathProvider(ServiceType serviceType) {
            var service = serviceType == ServiceType.AppService ? "local-service" : "system-service";
            var client = serviceType == ServiceType.AppService ? "unprivileged" : "local-service";

            CACert = new DiskFile(DiskArea.LocalAppData, Folder, client + "-ca.cert");
            ServiceCert = new DiskFile(DiskArea.LocalAppData, Folder, service + ".cert");
            ServiceKey = new DiskFile(DiskArea.LocalAppData, Folder, service + ".key");
            ServiceCACert = new DiskFile(DiskArea.LocalAppData, Folder, service + "-ca.cert");
            ClientCert = new DiskFile(DiskArea.LocalAppData, Folder, client + ".cert");
            ClientKey = new DiskFile(DiskArea.LocalAppData, Folder, client + ".key");
        }

        public DiskFile CACert { get; }
        public DiskFile ServiceCert { get; }
        public DiskFile ServiceKey { get; }
        public DiskFile ServiceCACert { get; }
        public DiskFile ClientCert { get; }
        public DiskFile ClientKey { get; }
    }
}
