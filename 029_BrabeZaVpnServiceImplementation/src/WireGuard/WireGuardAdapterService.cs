/*
 * Wraps the native WireGuard adapter calls and the Windows IP Helper routing calls, turning each
 * result into a Win32Response and logging failures. Methods that take an adapter handle first
 * reject a zero handle, returning a failure without calling native code. GetAdapterLuid turns a
 * handle into the NET_LUID that SetInterfaceAddress uses to find the interface's routes, addresses
 * and parameters. The only state kept is the injected logger, so this class adds no call-order
 * rules of its own.
 */
using BrabeZa.VpnService.Implementation.WireGuard.Native;
using static BrabeZa.VpnService.Implementation.WireGuard.Native.Structs;
using Microsoft.Extensions.Logging;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using Vanara.PInvoke;
using static Vanara.PInvoke.IpHlpApi;
using static Vanara.PInvoke.Ws2_32;
using ADDRESS_FAMILY = Vanara.PInvoke.Ws2_32.ADDRESS_FAMILY;

namespace BrabeZa.VpnService.Implementation.WireGuard;

public sealed class WireGuardAdapterService : IWireGuardAdapterService
{
    private readonly ILogger<WireGuardAdapterService> _logger;

    public WireGuardAdapterService(ILogger<WireGuardAdapterService> logger)
    {
        _logger = logger;
    }

    /// <summary>
    /// Uses fixed adapter and tunnel-type names and the shared GUID in
    /// Structs.WireGuardAdapterGuid, passed by ref. A zero handle is logged like a failure, but the
    /// response is returned unchanged, so callers should check Result as well as Success.
    /// </summary>
    public Win32Response<nint> CreateAdapter()
    {
        var response = new Win32Response<nint>(NativeMethods.CreateAdapter("BrabeZa WireGuard Tunnel", "BrabeZa WireGuard", ref Structs.WireGuardAdapterGuid));
        if (!response.Success || response.Result == IntPtr.Zero)
        {
            _logger.LogError("Failed to create wireguard adapter ({ErrorCode}): {Message}", response.ErrorCode, response.Message);
        }
        return response;
    }

    public Win32Response SetLogger(NativeMethods.LoggerCallback loggerCallback)
    {
        // Any value the native call returns is discarded; the outcome is whatever the newly built
        // Win32Response reports.
        NativeMethods.SetLogger(loggerCallback);
        var response = new Win32Response();
        if (!response.Success)
        {
            _logger.LogError("Failed to set wireguard logger callback ({ErrorCode}): {Message}", response.ErrorCode, response.Message);
        }
        return response;
    }

    public Win32Response<nint> OpenAdapter(string name)
    {
        var response = new Win32Response<nint>(NativeMethods.OpenAdapter(name));
        if (!response.Success || response.Result == IntPtr.Zero)
        {
            _logger.LogError("Failed to open wireguard adapter '{Name}' ({ErrorCode}): {Message}", name, response.ErrorCode, response.Message);
        }
        return response;
    }

    public Win32Response CloseAdapter(nint adapterHandle)
    {
        // A zero handle fails here without a log entry.
        if (adapterHandle == IntPtr.Zero)
        {
            return Win32Response.AsFailure("Invalid adapter handle");
        }

        NativeMethods.CloseAdapter(adapterHandle);
        var response = new Win32Response();
        if (!response.Success)
        {
            _logger.LogError("Failed to close wireguard adapter ({ErrorCode}): {Message}", response.ErrorCode, response.Message);
        }
        return response;
    }

    public Win32Response GetAdapterLuid(nint adapterHandle, out NET_LUID interfaceLuid)
    {
        if (adapterHandle == IntPtr.Zero)
        {
            // The out parameter must be set on every path, so a zero LUID goes back with the
            // failure.
            interfaceLuid = new NET_LUID();
            return Win32Response.AsFailure("Invalid adapter handle");
        }

        ulong adapterLuid;
        NativeMethods.GetAdapterLuid(adapterHandle, out adapterLuid);
        var response = new Win32Response();
        if (!response.Success)
        {
            _logger.LogError("Failed to get LUID for wireguard adapter ({ErrorCode}): {Message}", response.ErrorCode, response.Message);
        }
        // The LUID is built from whatever the native call wrote, even when the response reports
        // failure, so it is only meaningful after checking Success.
        interfaceLuid = new NET_LUID { Value = adapterLuid };

        return response;
    }

    public Win32Response<int> GetRunningDriverVersion()
    {
        var response = new Win32Response<int>(NativeMethods.GetRunningDriverVersion());
        if (!response.Success)
        {
            _logger.LogError("Failed to get running driver version ({ErrorCode}): {Message}", response.ErrorCode, response.Message);
        }
        return response;
    }

    public Win32Response<bool> DeleteDriver()
    {
        var response = new Win32Response<bool>(NativeMethods.DeleteDriver());
        if (!response.Success)
        {
            _logger.LogError("Failed to delete wireguard driver ({ErrorCode}): {Message}", response.ErrorCode, response.Message);
        }
        return response;
    }

    public Win32Response<bool> SetAdapterLogging(nint adapterHandle, WIREGUARD_ADAPTER_LOGGER_LEVEL logState)
    {
        if (adapterHandle == IntPtr.Zero)
        {
            return Win32Response<bool>.AsFailure("Invalid adapter handle");
        }

        var response = new Win32Response<bool>(NativeMethods.SetAdapterLogging(adapterHandle, logState));
        if (!response.Success)
        {
            _logger.LogError("Failed to set wireguard adapter logging ({ErrorCode}): {Message}", response.ErrorCode, response.Message);
        }
        return response;
    }

    public Win32Response<bool> GetAdapterState(nint adapterHandle, out WIREGUARD_ADAPTER_STATE adapterState)
    {
        if (adapterHandle == IntPtr.Zero)
        {
            // The out value must be set on every path, so a zero handle reports DOWN alongside the
            // failure.
            adapterState = WIREGUARD_ADAPTER_STATE.WIREGUARD_ADAPTER_STATE_DOWN;
            return Win32Response<bool>.AsFailure("Invalid adapter handle");
        }

        var response = new Win32Response<bool>(NativeMethods.GetAdapterState(adapterHandle, out adapterState));
        if (!response.Success)
        {
            _logger.LogError("Failed to get wireguard adapter state ({ErrorCode}): {Message}", response.ErrorCode, response.Message);
        }
        return response;
    }

    public Win32Response<bool> SetAdapterState(nint adapterHandle, WIREGUARD_ADAPTER_STATE adapterState)
    {
        if (adapterHandle == IntPtr.Zero)
        {
            return Win32Response<bool>.AsFailure("Invalid adapter handle");
        }

        var response = new Win32Response<bool>(NativeMethods.SetAdapterState(adapterHandle, adapterState));
        if (!response.Success)
        {
            _logger.LogError("Failed to set wireguard adapter state ({ErrorCode}): {Message}", response.ErrorCode, response.Message);
        }
        return response;
    }

    public Win32Response<bool> GetConfiguration(nint adapterHandle, nint config, ref uint configBytes)
    {
        // Unlike SetConfiguration, config is not checked for zero; configBytes goes by ref so the
        // native call can write a size back.
        if (adapterHandle == IntPtr.Zero)
        {
            return Win32Response<bool>.AsFailure("Invalid adapter handle");
        }

        var response = new Win32Response<bool>(NativeMethods.GetConfiguration(adapterHandle, config, ref configBytes));

        // A failure whose message contains "More data is available" is the expected answer for a
        // buffer that is too small, so it is not logged. The failed response is still returned, so
        // the caller can read configBytes, allocate that much and call again. The match is on
        // message text under the current culture. A failure with an empty message is not logged
        // either.
        if (!response.Success && !string.IsNullOrEmpty(response.Message) && !response.Message.Contains("More data is available", StringComparison.CurrentCultureIgnoreCase))
        {
            _logger.LogError("Failed to get wireguard adapter configuration ({ErrorCode}): {Message}", response.ErrorCode, response.Message);
        }
        return response;
    }

    public Win32Response<bool> SetConfiguration(nint adapterHandle, nint config, uint configBytes)
    {
        // Both the handle and the buffer must be non-zero; configBytes is passed on unchecked.
        if (adapterHandle == IntPtr.Zero || config == IntPtr.Zero)
        {
            return Win32Response<bool>.AsFailure("Invalid adapter handle or config");
        }

        var response = new Win32Response<bool>(NativeMethods.SetConfiguration(adapterHandle, config, configBytes));

        if (!response.Success)
        {
            _logger.LogError("Failed to set wireguard adapter configuration ({ErrorCode}): {Message}", response.ErrorCode, response.Message);
        }

        return response;
    }

    /// <summary>
    /// Replaces every IPv4 route on this interface with one route per IPv4 allowed IP, then replaces its
    /// IPv4 addresses with a single /32, then sets interface parameters. It stops at the first
    /// failure and does not roll back earlier changes. The only exception is a failed route delete,
    /// which is logged and skipped.
    /// </summary>
    public Win32Response SetInterfaceAddress(NET_LUID interfaceLuid, string interfaceIpAddress, WireGuardConfig config)
    {
        // Delete older entries with the same LUID, there can be multiple entries with the same LUID
        var forwardTableResponse = new Win32Response<Win32Error>(IpHlpApi.GetIpForwardTable2(ADDRESS_FAMILY.AF_INET, out var ipForwardTable));
        // A failed table read returns before any route or address has changed.
        if (!forwardTableResponse.Success)
        {
            _logger.LogError("Failed to get ip forward table ({ErrorCode}). {Message}", forwardTableResponse.ErrorCode, forwardTableResponse.Message);
            return forwardTableResponse;
        }

        // Scans the whole IPv4 route table and deletes every row on this LUID, whatever created
        // it. A null Table yields no rows and deletes nothing.
        for (var i = 0; i < ipForwardTable.NumEntries; i++)
        {
            var forwardRow = ipForwardTable.Table?.ElementAt(i);
            if (forwardRow.HasValue && forwardRow.Value.InterfaceLuid.Equals(interfaceLuid) && forwardRow.Value.InterfaceLuid.Equals(interfaceLuid))
            {
                // The table's own row is passed, so every key field matches the existing route
                // exactly.
                var deleteIpForwardEntryResponse = new Win32Response<Win32Error>(IpHlpApi.DeleteIpForwardEntry2(ref ipForwardTable.Table[i]));
                if (!deleteIpForwardEntryResponse.Success)
                {
                    _logger.LogError("Error deleting ip forward row ({ErrorCode}): {Message}", deleteIpForwardEntryResponse.ErrorCode, deleteIpForwardEntryResponse.Message);
                }
            }
        }

        // Add entries to the IP forward table
        foreach (var allowedIp in config.AllowedIPs)
        {
            // Only IPv4 ranges get a route here: an IPv6 range's V4 field holds the first bytes of its IPv6
            // address, not an IPv4 range.
            if (allowedIp.AddressFamily != Structs.ADDRESS_FAMILY.AF_INET)
            {
                continue;
            }

            IpHlpApi.InitializeIpForwardEntry(out var ipForwardRow);

            ipForwardRow.InterfaceLuid = interfaceLuid;
            ipForwardRow.Metric = 1;
            ipForwardRow.DestinationPrefix.Prefix.Ipv4.sin_addr = allowedIp.V4;
            ipForwardRow.DestinationPrefix.Prefix.si_family = ADDRESS_FAMILY.AF_INET;
            ipForwardRow.DestinationPrefix.PrefixLength = allowedIp.Cidr;
            ipForwardRow.Protocol = Vanara.PInvoke.IpHlpApi.MIB_IPFORWARD_PROTO.MIB_IPPROTO_LOCAL;
            ipForwardRow.NextHop.Ipv4.sin_addr = IN_ADDR.INADDR_ANY;
            ipForwardRow.NextHop.si_family = ADDRESS_FAMILY.AF_INET;

            var response = new Win32Response<Win32Error>(IpHlpApi.CreateIpForwardEntry2(ref ipForwardRow));
            if (!response.Success)
            {
                _logger.LogError("Failed to create ip forward entry ({ErrorCode}): {Message}", response.ErrorCode, response.Message);
                // Returning here leaves the old addresses and interface settings untouched, since
                // those steps come later.
                return response;
            }
        }

        // Prepare for deleting any previous unicast IP addresses
        var convertInterfaceResult = IpHlpApi.ConvertInterfaceLuidToIndex(interfaceLuid, out var interfaceIndex);
        // The index is needed twice: to match the managed NetworkInterface below and to fill
        // InterfaceIndex on the rows being deleted.
        if (convertInterfaceResult.Failed)
        {
            return Win32Response.AsFailure("Failed to convert luid");
        }

        // The match is on the IPv4 index, so an interface with no IPv4 properties never matches
        // and the method fails here after the routes have already been replaced.
        var networkInterface = NetworkInterface.GetAllNetworkInterfaces().FirstOrDefault(n => n.GetIPProperties().GetIPv4Properties()?.Index == interfaceIndex);
        if (networkInterface == null)
        {
            return Win32Response.AsFailure("Network interface not found");
        }

        // Delete any previous unicast IP addresses
        foreach (var unicastIpAddress in networkInterface.GetIPProperties().UnicastAddresses)
        {
            // Only IPv6 addresses are skipped; every other address is built into an IPv4 row.
            if (unicastIpAddress.Address.AddressFamily != System.Net.Sockets.AddressFamily.InterNetworkV6)
            {
                IpHlpApi.InitializeUnicastIpAddressEntry(out var unicastRow);

                unicastRow.InterfaceLuid = interfaceLuid;
                unicastRow.InterfaceIndex = interfaceIndex;
                // IPv4 prefix lengths run 0 to 32, so the byte cast keeps the value.
                unicastRow.OnLinkPrefixLength = (byte)unicastIpAddress.PrefixLength;
                unicastRow.Address.Ipv4.sin_addr = new IN_ADDR(unicastIpAddress.Address.GetAddressBytes());
                unicastRow.Address.Ipv4.sin_family = ADDRESS_FAMILY.AF_INET;

                var response = new Win32Response<Win32Error>(IpHlpApi.DeleteUnicastIpAddressEntry(ref unicastRow));
                if (!response.Success)
                {
                    _logger.LogError("Failed to delete unicast IP address entry ({ErrorCode}): {Message}", response.ErrorCode, response.Message);
                    // Returning here leaves the new routes in place and no new address created.
                    return response;
                }
            }
        }

        // Create a new unicast IP address entry
        IpHlpApi.InitializeUnicastIpAddressEntry(out var createdUnicastRow);

        createdUnicastRow.InterfaceLuid = interfaceLuid;
        createdUnicastRow.Address.Ipv4.sin_addr = new IN_ADDR(IPAddress.Parse(interfaceIpAddress).GetAddressBytes());
        createdUnicastRow.Address.Ipv4.sin_family = ADDRESS_FAMILY.AF_INET;
        // A /32 prefix covers only this address; reaching other hosts depends on the routes added
        // above.
        createdUnicastRow.OnLinkPrefixLength = 32;
        // Sets the address's duplicate-address-detection state to preferred, the state of an
        // address ready for use.
        createdUnicastRow.DadState = NL_DAD_STATE.IpDadStatePreferred;

        var createUnicastResponse = new Win32Response<Win32Error>(IpHlpApi.CreateUnicastIpAddressEntry(ref createdUnicastRow));

        if (!createUnicastResponse.Success)
        {
            _logger.LogError("Failed to create unicast IP address entry ({ErrorCode}): {Message}", createUnicastResponse.ErrorCode, createUnicastResponse.Message);
            return createUnicastResponse;
        }

        // Set network interface properties
        IpHlpApi.InitializeIpInterfaceEntry(out var ipInterfaceRow);
        ipInterfaceRow.InterfaceLuid = interfaceLuid;
        ipInterfaceRow.Family = ADDRESS_FAMILY.AF_INET;

        var getIpInterfaceResponse = new Win32Response<Win32Error>(IpHlpApi.GetIpInterfaceEntry(ref ipInterfaceRow));
        if (!getIpInterfaceResponse.Success)
        {
            _logger.LogError("Failed to get IP interface entry ({ErrorCode}): {Message}", getIpInterfaceResponse.ErrorCode, getIpInterfaceResponse.Message);
            return getIpInterfaceResponse;
        }

        // Turning off the automatic metric makes Metric 0 take effect, giving this interface the
        // lowest interface metric; NlMtu sets the IPv4 MTU to 1420 bytes.
        ipInterfaceRow.ForwardingEnabled = true;
        ipInterfaceRow.UseAutomaticMetric = false;
        ipInterfaceRow.Metric = 0;
        ipInterfaceRow.NlMtu = 1420;
        ipInterfaceRow.SitePrefixLength = 0;
        var setInterfaceResponse = new Win32Response<Win32Error>(IpHlpApi.SetIpInterfaceEntry(ref ipInterfaceRow));
        if (!setInterfaceResponse.Success)
        {
            _logger.LogError("Failed to set IP interface entry ({ErrorCode}): {Message}", setInterfaceResponse.ErrorCode, setInterfaceResponse.Message);
            return setInterfaceResponse;
        }
        return Win32Response.AsSuccess("Success");
    }
}
