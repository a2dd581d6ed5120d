using System.Collections.Generic;
using MissingLinq.Linq2Management.Model.CIMv2;

namespace BrabeZa.Utils.Services.Wmi
{
    /// <summary>
    /// The WMI queries and methods the clients, the installer and the network helpers use.
    /// Adapters and drivers are named by their service name (e.g. "tapbrabeza").
    /// </summary>
    public interface IWmiService
    {
        /// <summary>
        /// Every row of Win32_NetworkAdapterConfiguration.
        /// </summary>
        IEnumerable<Win32NetworkAdapterConfiguration> GetAdapters();

        /// <summary>
        /// Enables or disables the network adapters whose service is serviceName.
        /// </summary>
        void ToggleAdapter(string serviceName, bool enable);

        /// <summary>
        /// Enables or disables every physical network adapter.
        /// </summary>
        void ToggleAllAdapters(bool enable);

        /// <summary>
        /// The network adapter whose service is serviceName, or null.
        /// </summary>
        WmiNetworkAdapter GetNetworkAdapter(string serviceName);

        /// <summary>
        /// The connection name (NetConnectionID, e.g. "Ethernet 2") of that adapter, or null.
        /// </summary>
        string GetNetworkAdapterInterfaceName(string serviceName);

        /// <summary>
        /// The kernel driver (Win32_SystemDriver) of that name, or null.
        /// </summary>
        WmiSystemDriver GetDriver(string name);

        /// <summary>
        /// Deletes the driver's service; returns the WMI method's return value (0 on success).
        /// </summary>
        object DeleteDriver(WmiSystemDriver driver);

        string GetComputerUuid();

        string GetOperatingSystemCaption();
    }
}
