// Stand-in for Windows WMI (Win32_SystemDriver, Win32_NetworkAdapter, Win32_NetworkAdapterConfiguration)
// behind BrabeZa.Utils' IWmiService, answering from the shared HostState that the driver tool
// stand-ins change.
using System;
using System.Collections.Generic;
using System.Linq;
using BrabeZa.Utils.Services.Wmi;
using MissingLinq.Linq2Management.Model.CIMv2;

namespace BrabeZa.InstallerHosts
{
    public class HostWmiService : IWmiService
    {
        /// <summary>
        /// The return value of Win32_SystemDriver.Delete for a service that no longer exists.
        /// </summary>
        private const uint ServiceDoesNotExist = 16u;

        public IEnumerable<Win32NetworkAdapterConfiguration> GetAdapters()
        {
            return HostState.Load().Adapters.Select(a => new Win32NetworkAdapterConfiguration
            {
                ServiceName = a.ServiceName,
                Description = a.Name,
                IPEnabled = a.NetEnabled
            }).ToList();
        }

        public void ToggleAdapter(string serviceName, bool enable)
        {
            HostState.Update(state =>
            {
                var adapter = state.Adapter(serviceName);
                if (adapter != null)
                {
                    adapter.NetEnabled = enable;
                }
                return 0;
            });
        }

        public void ToggleAllAdapters(bool enable)
        {
            HostState.Update(state =>
            {
                state.Adapters.ForEach(a => a.NetEnabled = enable);
                return 0;
            });
        }

        public WmiNetworkAdapter GetNetworkAdapter(string serviceName)
        {
            var adapter = HostState.Load().Adapter(serviceName);
            return adapter == null ? null : new WmiNetworkAdapter
            {
                DeviceID = adapter.ServiceName,
                Name = adapter.Name,
                ServiceName = adapter.ServiceName,
                NetConnectionID = adapter.NetConnectionID,
                NetEnabled = adapter.NetEnabled
            };
        }

        public string GetNetworkAdapterInterfaceName(string serviceName)
        {
            return GetNetworkAdapter(serviceName)?.NetConnectionID;
        }

        public WmiSystemDriver GetDriver(string name)
        {
            var driver = HostState.Load().Driver(name);
            return driver == null ? null : new WmiSystemDriver { Name = driver.Name, PathName = driver.PathName, State = driver.State };
        }

        public object DeleteDriver(WmiSystemDriver driver)
        {
            return HostState.Update(state =>
            {
                // The driver is removed at once whatever its state, whereas WMI's Delete only
                // marks it for deletion until it stops and its handles close.
                var removed = state.Drivers.RemoveAll(d => string.Equals(d.Name, driver.Name, StringComparison.OrdinalIgnoreCase));
                state.History.Add($"wmi delete driver {driver.Name}: {(removed > 0 ? "removed" : "not found")}");
                return removed > 0 ? 0u : ServiceDoesNotExist;
            });
        }

        public string GetComputerUuid()
        {
            return null;
        }

        public string GetOperatingSystemCaption()
        {
            // This gives the NT version string, not the edition name that
            // Win32_OperatingSystem.Caption holds.
            return Environment.OSVersion.VersionString;
        }
    }
}
