/*
 * Looks up the port configuration for a service type and sets a new port for one.
 */
using BrabeZa.Common.Shared.IO;

namespace BrabeZa.Common.Shared.Configuration {
    public interface IServerPortHelper {
        PortConfiguration GetPortConfig(ServiceType serviceType);

        bool UpdatePort(int port, ServiceType serviceType);
    }
}
