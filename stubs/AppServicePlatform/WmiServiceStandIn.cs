// Stand-in for WMI (Win32_ComputerSystem, Win32_ComputerSystemProduct, Win32_OperatingSystem, Win32_SystemDriver,
// Win32_NetworkAdapter, SecurityCenter2 AntiVirusProduct, behind IWmiService): the same facts read from this
// machine (DMI data, OS description, kernel modules, network interfaces); there is no antivirus registry here. The
// product's virtual adapters are the VPN Service's stand-in ones (riding on the loopback interface).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using BrabeZa.Common.Management;

namespace BrabeZa.AppService.Platform;

public class WmiServiceStandIn : BrabeZa.VpnService.Platform.WmiServiceStandIn, IWmiService
{
    private const string DmiFolder = "/sys/class/dmi/id";

    public string GetManufacturer() => ReadFirst(Path.Combine(DmiFolder, "sys_vendor")) ?? string.Empty;

    public string GetComputerUuid() =>
        ReadFirst(Path.Combine(DmiFolder, "product_uuid")) ?? ReadFirst("/etc/machine-id") ?? string.Empty;

    public string GetPlatform() => RuntimeInformation.OSDescription;

    /// <summary>A driver is a loaded kernel module; null when no module of that name exists.</summary>
    public bool? IsDriverServiceRunning(string serviceName) =>
        Directory.Exists(Path.Combine("/sys/module", serviceName)) ? true : null;

    public bool IsNetworkAdapterEnabled(string networkAdapterName) =>
        NetworkInterface.GetAllNetworkInterfaces()
            .Any(n => n.Name == networkAdapterName && n.OperationalStatus == OperationalStatus.Up);

    public IEnumerable<string> GetAvProducts() => Enumerable.Empty<string>();

    private static string ReadFirst(string file)
    {
        try
        {
            return File.Exists(file) ? File.ReadAllText(file).Trim() : null;
        }
        catch (UnauthorizedAccessException)
        {
            return null;
        }
    }
}
