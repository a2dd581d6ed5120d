namespace BrabeZa.Common.Shared.IO {
    public static class ServicePathProvider {
        /// <summary>
        /// The service's name as its folders (e.g. Sentry\AppServiceDumps) are named.
        /// </summary>
        public static string GetServiceName(ServiceType serviceType) {
            switch (serviceType) {
                case ServiceType.AppService:
                    return "AppService";
                case ServiceType.VpnService:
                    return "VpnService";
                default:
                    return "SystemService";
            }
        }
    }
}
