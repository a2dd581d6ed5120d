// Stand-in for Windows WMI (Win32_NetworkAdapterConfiguration, Win32_NetworkAdapter Enable/Disable) behind
// BrabeZa.Utils' IWmiService. Adapters come from the machine state the netsh/ipconfig stand-ins also
// change (stubs/WinNetTools NetState); disabling an adapter is kept there, as Windows keeps it.
using System;
using System.Collections.Generic;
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
    }
}
