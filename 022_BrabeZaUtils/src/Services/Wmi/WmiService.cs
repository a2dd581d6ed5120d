/*
 * Runs WQL queries against WMI through System.Management and maps result rows to plain objects or
 * strings. Reads go through Query, which copies every row into a list while the searcher and rows
 * are still open, then disposes them before returning. Single-object lookups take the first
 * element, or null when there is none. Toggling adapters and deleting a driver instead call WMI
 * methods on live rows. Every name placed into a query passes through Escape first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using Common.Logging;
using MissingLinq.Linq2Management.Model.CIMv2;

namespace BrabeZa.Utils.Services.Wmi
{
    /// <summary>
    /// IWmiService over System.Management (root\cimv2). Windows only: elsewhere the queries throw
    /// PlatformNotSupportedException.
    /// </summary>
    public class WmiService : IWmiService
    {
        private static readonly ILog Log = LogManager.GetLogger<WmiService>();

        public IEnumerable<Win32NetworkAdapterConfiguration> GetAdapters()
        {
            // Missing or differently typed properties fall back to defaults: InterfaceIndex
            // becomes 0, IPEnabled becomes false, and the strings become null.
            return Query("SELECT * FROM Win32_NetworkAdapterConfiguration", x => new Win32NetworkAdapterConfiguration
            {
                SettingID = x["SettingID"] as string,
                InterfaceIndex = x["InterfaceIndex"] as uint? ?? 0,
                ServiceName = x["ServiceName"] as string,
                Description = x["Description"] as string,
                Caption = x["Caption"] as string,
                IPEnabled = x["IPEnabled"] as bool? ?? false
            });
        }

        public void ToggleAdapter(string serviceName, bool enable)
        {
            // serviceName must not be null, because Escape calls Replace on it; when nothing
            // matches, nothing is toggled and no error is raised.
            ToggleAdapters($"SELECT * FROM Win32_NetworkAdapter WHERE ServiceName = '{Escape(serviceName)}'", enable);
        }

        public void ToggleAllAdapters(bool enable)
        {
            // Selects by the PhysicalAdapter flag, so adapters that WMI does not mark as physical
            // are left as they are.
            ToggleAdapters("SELECT * FROM Win32_NetworkAdapter WHERE PhysicalAdapter = TRUE", enable);
        }

        public WmiNetworkAdapter GetNetworkAdapter(string serviceName)
        {
            // Null when no adapter has that service; when several do, the first row WMI returns is
            // used. NetEnabled stays null when WMI gives no boolean.
            return Query($"SELECT * FROM Win32_NetworkAdapter WHERE ServiceName = '{Escape(serviceName)}'", x => new WmiNetworkAdapter
            {
                DeviceID = x["DeviceID"] as string,
                Name = x["Name"] as string,
                ServiceName = x["ServiceName"] as string,
                NetConnectionID = x["NetConnectionID"] as string,
                NetEnabled = x["NetEnabled"] as bool?
            }).FirstOrDefault();
        }

        public string GetNetworkAdapterInterfaceName(string serviceName)
        {
            // Null both when there is no such adapter and when the adapter has no connection name.
            return GetNetworkAdapter(serviceName)?.NetConnectionID;
        }

        public WmiSystemDriver GetDriver(string name)
        {
            return Query($"SELECT * FROM Win32_SystemDriver WHERE Name = '{Escape(name)}'", x => new WmiSystemDriver
            {
                Name = x["Name"] as string,
                PathName = x["PathName"] as string,
                State = x["State"] as string
            }).FirstOrDefault();
        }

        public object DeleteDriver(WmiSystemDriver driver)
        {
            // The driver is looked up again by name, so only driver.Name is read; a null driver or
            // a null name throws.
            using (var searcher = new ManagementObjectSearcher($"SELECT * FROM Win32_SystemDriver WHERE Name = '{Escape(driver.Name)}'"))
            using (var results = searcher.Get())
            {
                foreach (ManagementObject row in results)
                {
                    using (row)
                    {
                        // Returning inside the loop deletes at most the first matching row, and
                        // the using blocks still dispose the row, the collection and the searcher.
                        return row.InvokeMethod("Delete", null);
                    }
                }
            }

            // Null means no driver of that name was found, which callers can tell apart from any
            // WMI return code.
            return null;
        }

        public string GetComputerUuid()
        {
            // Null when the class yields no row or when UUID is not a string.
            return Query("SELECT UUID FROM Win32_ComputerSystemProduct", x => x["UUID"] as string).FirstOrDefault();
        }

        public string GetOperatingSystemCaption()
        {
            return Query("SELECT Caption FROM Win32_OperatingSystem", x => x["Caption"] as string).FirstOrDefault();
        }

        private static void ToggleAdapters(string query, bool enable)
        {
            using (var searcher = new ManagementObjectSearcher(query))
            using (var results = searcher.Get())
            {
                foreach (ManagementObject adapter in results)
                {
                    using (adapter)
                    {
                        // Enable/Disable return 0 on success; a failure is logged and the other
                        // adapters are still toggled.
                        var result = adapter.InvokeMethod(enable ? "Enable" : "Disable", null);
                        // The InvokeMethod result goes only to the Debug log; ToggleAdapters
                        // returns nothing to its caller.
                        Log.Debug($"{(enable ? "Enable" : "Disable")} {adapter["Name"]}: {result}");
                    }
                }
            }
        }

        /// <summary>
        /// Materialises every row into a List before the searcher and result collection are
        /// disposed, so the returned values outlive the WMI objects; an empty result gives an empty
        /// list.
        /// </summary>
        private static List<T> Query<T>(string query, Func<ManagementBaseObject, T> select)
        {
            using (var searcher = new ManagementObjectSearcher(query))
            using (var results = searcher.Get())
            {
                var rows = new List<T>();
                foreach (ManagementBaseObject row in results)
                {
                    using (row)
                    {
                        // select runs while the row is open and must copy out everything it needs,
                        // because the row is disposed right after.
                        rows.Add(select(row));
                    }
                }

                return rows;
            }
        }

        /// <summary>
        /// WQL string literals escape backslash and quote with a backslash.
        /// </summary>
        private static string Escape(string value)
        {
            // Backslashes are doubled first, so the backslashes added for quotes are not doubled
            // again. For example, it's\x becomes it\'s\\x. A null value throws.
            return value.Replace("\\", "\\\\").Replace("'", "\\'");
        }
    }
}
