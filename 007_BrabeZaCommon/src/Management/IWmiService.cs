using System;
using System.Linq;
using System.Management;
using System.Security.Principal;
using BrabeZa.Common.Networking;

namespace BrabeZa.Common.Management
{
    /// <summary>
    /// Looks network adapters up through WMI.
    /// </summary>
    public interface IWmiService
    {
        INetworkAdapter GetNetworkAdapter(string adapterName);
        INetworkAdapter GetNetworkAdapterFromServiceName(string serviceName);
    }

    public class WmiService : IWmiService
    {
        public INetworkAdapter GetNetworkAdapter(string adapterName)
        {
            return Find($"SELECT * FROM Win32_NetworkAdapter WHERE NetConnectionID = '{adapterName}'");
        }

        public INetworkAdapter GetNetworkAdapterFromServiceName(string serviceName)
        {
            return Find($"SELECT * FROM Win32_NetworkAdapter WHERE ServiceName = '{serviceName}'");
        }

        private static INetworkAdapter Find(string query)
        {
            var searcher = new ManagementObjectSearcher(query);
            var collection = searcher.Get();
            var adapter = collection.Cast<ManagementObject>().FirstOrDefault();
            if (adapter == null)
            {
                collection.Dispose();
                return null;
            }

            return new NetworkAdapter(adapter, collection);
        }
    }

    /// <summary>
    /// Facts about the Windows session.
    /// </summary>
    public interface IWindowsSystemService
    {
        bool IsGuest();
        Version GetVersion();
    }

    public class WindowsSystemService : IWindowsSystemService
    {
        public bool IsGuest()
        {
            if (!OperatingSystem.IsWindows())
            {
                return false;
            }

            using var identity = WindowsIdentity.GetCurrent();
            return identity.IsGuest;
        }

        public Version GetVersion()
        {
            return Environment.OSVersion.Version;
        }
    }
}
