/*
 * Declares three contracts: a service lookup by name, starting, stopping and querying the split
 * tunnel service, and a driver that takes an IP address and process ids.
 */
using System.Net;

namespace BrabeZa.SystemService.Implementation.SplitTunnel
{
    public interface IServiceControllerFactory
    {
        ServiceControllerWrapper GetService(string serviceName);
    }

    public interface ISplitTunnelServiceController
    {
        bool StartSplitTunnelService();
        void StopSplitTunnelService();
        bool IsServiceRunning();
    }

    public interface ISplitTunnelDriver
    {
        void Init();
        void SetIPAddress(IPAddress ipAddress);
        void AddPID(uint pid);
        void DeletePID(uint pid);
        void Terminate();
    }
}
