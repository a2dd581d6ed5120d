// Stand-in for WMI (System.Management) as 001's DnsUtils uses it: the Win32_NetworkAdapterConfiguration
// instances, their properties, and their SetDNSServerSearchOrder method. Mono's System.Management throws
// NotImplementedException, so on a machine that isn't Windows the instances are the adapters of the machine
// state that the netsh/ipconfig/powershell stand-ins share (stubs/WinNetTools NetState); static DNS servers
// are kept where Windows keeps them, the interface's NameServer registry value. On Windows every call goes to WMI.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using WinNetTools;
using Wmi = System.Management;

namespace ManagementStandIn
{
    public class ManagementClass : IDisposable
    {
        internal static readonly bool HasWmi = Environment.OSVersion.Platform == PlatformID.Win32NT;
        private const string AdapterConfiguration = "Win32_NetworkAdapterConfiguration";

        private readonly Wmi.ManagementClass _wmi;
        private readonly string _path;

        public ManagementClass(string path)
        {
            _path = path;
            if (HasWmi) _wmi = new Wmi.ManagementClass(path);
        }

        public ManagementObjectCollection GetInstances()
        {
            if (_wmi != null)
            {
                var instances = _wmi.GetInstances();
                return new ManagementObjectCollection(instances.Cast<Wmi.ManagementObject>().Select(o => new ManagementObject(o)).ToList(), instances);
            }
            // Without WMI only Win32_NetworkAdapterConfiguration is served, and any other class
            // throws NotSupportedException; WMI itself reports an unknown class with a
            // ManagementException.
            if (_path != AdapterConfiguration) throw new NotSupportedException("Not found: " + _path);
            return new ManagementObjectCollection(NetState.Load().Adapters.Select(a => new ManagementObject(a)).ToList(), null);
        }

        public void Dispose()
        {
            if (_wmi != null) _wmi.Dispose();
        }
    }

    public class ManagementObjectCollection : IEnumerable, IDisposable
    {
        private readonly List<ManagementObject> _items;
        private readonly IDisposable _wmi;

        internal ManagementObjectCollection(List<ManagementObject> items, IDisposable wmi)
        {
            _items = items;
            _wmi = wmi;
        }

        public IEnumerator GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        public void Dispose()
        {
            if (_wmi != null) _wmi.Dispose();
        }
    }

    public class ManagementBaseObject : IDisposable
    {
        internal readonly Wmi.ManagementBaseObject Inner;
        internal readonly Dictionary<string, object> Values = new Dictionary<string, object>();

        internal ManagementBaseObject(Wmi.ManagementBaseObject wmi)
        {
            Inner = wmi;
        }

        public object this[string propertyName]
        {
            get
            {
                if (Inner != null) return Inner[propertyName];
                object value;
                // A property the instance does not have throws ArgumentException here, where WMI
                // throws a ManagementException.
                if (!Values.TryGetValue(propertyName, out value)) throw new ArgumentException("Not found: " + propertyName);
                return value;
            }
            set
            {
                // Without WMI a name the instance lacks is simply added, whereas WMI refuses to
                // set a property its class does not define.
                if (Inner != null) Inner[propertyName] = value;
                else Values[propertyName] = value;
            }
        }

        public PropertyDataCollection Properties
        {
            get { return new PropertyDataCollection(this); }
        }

        public void Dispose()
        {
            if (Inner != null) Inner.Dispose();
        }
    }

    public class PropertyDataCollection
    {
        private readonly ManagementBaseObject _owner;

        internal PropertyDataCollection(ManagementBaseObject owner)
        {
            _owner = owner;
        }

        public PropertyData this[string propertyName]
        {
            get { return new PropertyData(_owner[propertyName]); }
        }
    }

    public class PropertyData
    {
        internal PropertyData(object value)
        {
            Value = value;
        }

        public object Value { get; private set; }
    }

    public class ManagementObject : ManagementBaseObject
    {
        private const string SetDnsMethod = "SetDNSServerSearchOrder";
        private const string DnsProperty = "DNSServerSearchOrder";
        // Win32_NetworkAdapterConfiguration's return code "IP not enabled on adapter".
        private const uint IpNotEnabled = 84;

        internal ManagementObject(Wmi.ManagementObject wmi) : base(wmi)
        {
        }

        internal ManagementObject(AdapterState adapter) : base(null)
        {
            var enabled = adapter.IPEnabled && adapter.NetEnabled;
            var dns = adapter.StaticNameServers.Length > 0 ? adapter.StaticNameServers : adapter.DhcpNameServers;
            Values["SettingID"] = adapter.SettingID;
            Values["InterfaceIndex"] = adapter.InterfaceIndex;
            Values["ServiceName"] = adapter.ServiceName;
            Values["Description"] = adapter.Description;
            Values["Caption"] = string.Format("[{0:D8}] {1}", adapter.InterfaceIndex, adapter.Description);
            Values["IPEnabled"] = enabled;
            Values["IPAddress"] = enabled ? Addresses(adapter.SettingID) : null;
            Values[DnsProperty] = enabled && dns.Length > 0 ? dns : null;
        }

        public ManagementBaseObject GetMethodParameters(string methodName)
        {
            if (Inner != null) return new ManagementBaseObject(((Wmi.ManagementObject)Inner).GetMethodParameters(methodName));
            // Without WMI only SetDNSServerSearchOrder is known, and other method names throw
            // NotSupportedException, where WMI throws a ManagementException.
            if (methodName != SetDnsMethod) throw new NotSupportedException("Method not found: " + methodName);
            var inParams = new ManagementBaseObject(null);
            inParams[DnsProperty] = null;
            return inParams;
        }

        public ManagementBaseObject InvokeMethod(string methodName, ManagementBaseObject inParameters, Wmi.InvokeMethodOptions options)
        {
            if (Inner != null) return new ManagementBaseObject(((Wmi.ManagementObject)Inner).InvokeMethod(methodName, inParameters == null ? null : inParameters.Inner, options));
            // Without WMI the options argument, its timeout included, is ignored.
            if (methodName != SetDnsMethod) throw new NotSupportedException("Method not found: " + methodName);
            // A null search order gives the adapter back to DHCP, as in WMI.
            var servers = (string[])inParameters[DnsProperty] ?? new string[0];
            var settingId = (string)this["SettingID"];
            var result = NetState.Update(state =>
            {
                var adapter = state.Adapters.FirstOrDefault(a => a.SettingID == settingId);
                if (adapter == null || !adapter.IPEnabled || !adapter.NetEnabled) return IpNotEnabled;
                adapter.StaticNameServers = servers;
                return 0u;
            });
            var outParams = new ManagementBaseObject(null);
            outParams["ReturnValue"] = result;
            return outParams;
        }

        /// <summary>
        /// Only IPv4 addresses are returned, whereas WMI's IPAddress also lists the adapter's IPv6
        /// addresses.
        /// </summary>
        private static string[] Addresses(string name)
        {
            var nic = NetworkInterface.GetAllNetworkInterfaces().FirstOrDefault(n => n.Name == name);
            return nic == null
                ? null
                : nic.GetIPProperties().UnicastAddresses.Where(u => u.Address.AddressFamily == AddressFamily.InterNetwork).Select(u => u.Address.ToString()).ToArray();
        }
    }
}
