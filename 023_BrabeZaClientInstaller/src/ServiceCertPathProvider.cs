/*
 * Fixed locations of the CA certificate, certificate and key files for three access levels
 * (unprivileged, local service and system service), all in the AccessTokens folder under local app
 * data. The fields are static and built once when the class is first used, so no instance is
 * needed. Each level follows the same pattern of name-ca.cert, name.cert and name.key.
 */
using BrabeZa.Common.Shared.IO;

namespace BrabeZa.Client.Installer
{
    public class ServiceCertPathProvider
    {
        public static readonly DiskLocation UnprivilegedCAFile = new DiskLocation(DiskArea.LocalAppData, "AccessTokens", "unprivileged-ca.cert");
        public static readonly DiskLocation UnprivilegedCertFile = new DiskLocation(DiskArea.LocalAppData, "AccessTokens", "unprivileged.cert");
        public static readonly DiskLocation UnprivilegedKeyFile = new DiskLocation(DiskArea.LocalAppData, "AccessTokens", "unprivileged.key");

        public static readonly DiskLocation LocalServiceCAFile = new DiskLocation(DiskArea.LocalAppData, "AccessTokens", "local-service-ca.cert");
        public static readonly DiskLocation LocalServiceCertFile = new DiskLocation(DiskArea.LocalAppData, "AccessTokens", "local-service.cert");
        public static readonly DiskLocation LocalServiceKeyFile = new DiskLocation(DiskArea.LocalAppData, "AccessTokens", "local-service.key");

        public static readonly DiskLocation SystemServiceCAFile = new DiskLocation(DiskArea.LocalAppData, "AccessTokens", "system-service-ca.cert");
        public static readonly DiskLocation SystemServiceCertFile = new DiskLocation(DiskArea.LocalAppData, "AccessTokens", "system-service.cert");
        public static readonly DiskLocation SystemServiceKeyFile = new DiskLocation(DiskArea.LocalAppData, "AccessTokens", "system-service.key");
    }
}
