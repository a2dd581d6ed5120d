// Stand-in for Windows WMI (Win32_NetworkAdapterConfiguration, Win32_NetworkAdapter Enable/Disable) behind
// BrabeZa.Utils' IWmiService. Adapters come from the machine state the netsh/ipconfig stand-ins also
// change (stubs/WinNetTools NetState); disabling an adapter is kept there, as Windows keeps it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BrabeZa.Utils.Services.Wmi;
using MissingLinq.Linq2Management.Model.CIMv2;
using WinNetTools;

namespace BrabeZa.WmiStandIn
{
    public class WmiStandInService : IWmiService
    {
        public IEnumerable<Win32NetworkAdapterConfiguration> GetAdapters()
        {
            return NetState.Load().Adapters.Select(a => new Win32NetworkAdapterConfiguration
            {
                SettingID = a.SettingID,
                InterfaceIndex = a.InterfaceIndex,
                ServiceName = a.ServiceName,
                Description = a.Description,
                Caption = $"[{a.InterfaceIndex:D8}] {a.Description}",
                // A disabled adapter has no IP binding, as in WMI.
                IPEnabled = a.IPEnabled && a.NetEnabled
            }).ToList();
        }

        public void ToggleAdapter(string serviceName, bool enable)
        {
            NetState.Update(state =>
            {
                foreach (var adapter in state.Adapters.Where(a => string.Equals(a.ServiceName, serviceName, StringComparison.OrdinalIgnoreCase)))
                {
                    adapter.NetEnabled = enable;
                }
                return 0;
            });
        }

        public void ToggleAllAdapters(bool enable)
        {
            NetState.Update(state =>
            {
                state.Adapters.ForEach(a => a.NetEnabled = enable);
                return 0;
            });
        }

        public WmiNetworkAdapter GetNetworkAdapter(string serviceName)
        {
            return NetState.Load().Adapters
                .Where(a => string.Equals(a.ServiceName, serviceName, StringComparison.OrdinalIgnoreCase))
                .Select(a => new WmiNetworkAdapter
                {
                    DeviceID = a.InterfaceIndex.ToString(),
                    Name = a.Description,
                    ServiceName = a.ServiceName,
                    NetConnectionID = a.InterfaceAlias,
                    NetEnabled = a.NetEnabled
                }).FirstOrDefault();
        }

        public string GetNetworkAdapterInterfaceName(string serviceName)
        {
            return GetNetworkAdapter(serviceName)?.NetConnectionID;
        }

        // No kernel drivers on this machine.
        public WmiSystemDriver GetDriver(string name)
        {
            return null;
        }

        public object DeleteDriver(WmiSystemDriver driver)
        {
            throw new NotSupportedException("No kernel drivers on this machine.");
        }

        public string GetComputerUuid()
        {
            return File.Exists("/etc/machine-id") ? new Guid(File.ReadAllText("/etc/machine-id").Trim()).ToString().ToUpperInvariant() : null;
        }

        public string GetOperatingSystemCaption()
        {
            // Gives the runtime's platform-and-version string rather than the product name that
            // Win32_OperatingSystem's Caption holds.
            return Environment.OSVersion.VersionString;
        }
    }
}
