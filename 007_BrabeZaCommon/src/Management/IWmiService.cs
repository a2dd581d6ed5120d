/*
 * Answers hardware, system and adapter questions by running WQL queries through System.Management.
 * The interface gives default bodies that throw PlatformNotSupportedException, so other
 * implementers need only the two adapter lookups; WmiService implements all of them. Scalar
 * queries go through QueryFirst, which returns the first row's property as a string or null.
 * Adapter lookups go through Find, which hands the row and its collection to a NetworkAdapter that
 * then owns them. WindowsSystemService reads the current identity and the OS version directly.
 */
using System;
using System.Collections.Generic;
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

        // The members below have no stand-in of their own by default: WMI exists only on Windows.

        /// <summary>Win32_ComputerSystem.Manufacturer.</summary>
        string GetManufacturer() => throw new PlatformNotSupportedException();

        /// <summary>Win32_ComputerSystemProduct.UUID.</summary>
        string GetComputerUuid() => throw new PlatformNotSupportedException();

        /// <summary>Win32_OperatingSystem.Caption.</summary>
        string GetPlatform() => throw new PlatformNotSupportedException();

        /// <summary>Whether the driver service runs; null when there is no such driver.</summary>
        bool? IsDriverServiceRunning(string serviceName) => throw new PlatformNotSupportedException();

        bool IsNetworkAdapterEnabled(string networkAdapterName) => throw new PlatformNotSupportedException();

        /// <summary>Display names of the installed antivirus products.</summary>
        IEnumerable<string> GetAvProducts() => throw new PlatformNotSupportedException();
    }

    public class WmiService : IWmiService
    {
        public INetworkAdapter GetNetworkAdapter(string adapterName)
        {
            // Matches on NetConnectionID, the connection name shown in Windows network settings.
            // GetNetworkAdapterFromServiceName matches the driver's service name instead.
            return Find($"SELECT * FROM Win32_NetworkAdapter WHERE NetConnectionID = '{adapterName}'");
        }

        public INetworkAdapter GetNetworkAdapterFromServiceName(string serviceName)
        {
            return Find($"SELECT * FROM Win32_NetworkAdapter WHERE ServiceName = '{serviceName}'");
        }

        public string GetManufacturer()
        {
            return QueryFirst("SELECT Manufacturer FROM Win32_ComputerSystem", "Manufacturer");
        }

        public string GetComputerUuid()
        {
            return QueryFirst("SELECT UUID FROM Win32_ComputerSystemProduct", "UUID");
        }

        public string GetPlatform()
        {
            return QueryFirst("SELECT Caption FROM Win32_OperatingSystem", "Caption");
        }

        public bool? IsDriverServiceRunning(string serviceName)
        {
            var state = QueryFirst($"SELECT State FROM Win32_SystemDriver WHERE Name = '{serviceName}'", "State");
            // Null means there is no driver row. Otherwise only the exact state Running gives
            // true, so Stopped or Start Pending give false.
            return state == null ? (bool?)null : state == "Running";
        }

        public bool IsNetworkAdapterEnabled(string networkAdapterName)
        {
            // NetEnabled is a boolean that converts to True or False and is compared with
            // bool.TrueString. No matching adapter, or a null value, gives false.
            return QueryFirst($"SELECT NetEnabled FROM Win32_NetworkAdapter WHERE NetConnectionID = '{networkAdapterName}'", "NetEnabled") == bool.TrueString;
        }

        public IEnumerable<string> GetAvProducts()
        {
            using var searcher = new ManagementObjectSearcher(@"root\SecurityCenter2", "SELECT displayName FROM AntiVirusProduct");
            using var collection = searcher.Get();
            // ToList runs the query before the using declarations dispose the collection. Products
            // without a displayName are left out.
            return collection.Cast<ManagementObject>().Select(x => x["displayName"]?.ToString()).Where(x => x != null).ToList();
        }

        private static string QueryFirst(string query, string property)
        {
            using var searcher = new ManagementObjectSearcher(query);
            using var collection = searcher.Get();
            // FirstOrDefault reads the row before disposal. No rows, or a null property, gives
            // null.
            return collection.Cast<ManagementObject>().Select(x => x[property]?.ToString()).FirstOrDefault();
        }

        private static INetworkAdapter Find(string query)
        {
            // There is no using here because, on a match, the collection must outlive this method
            // inside the returned NetworkAdapter. With no match it is disposed below.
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
                // Off Windows, no session is treated as a guest.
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
