using System.Net;
using System.Net.NetworkInformation;
using BrabeZa.VpnService.Implementation.WireGuard;
using Microsoft.Extensions.Logging.Abstractions;
using Vanara.PInvoke;
using Xunit;
using static BrabeZa.VpnService.Implementation.WireGuard.Native.Structs;

namespace BrabeZa.VpnService.Tests;

/// <summary>
/// The WireGuard adapter's routes and address, through the IP helper stand-in, on the loopback interface.
/// </summary>
public class WireGuardAdapterServiceTests
{
    [Fact]
    public void FullTunnelOfBothFamiliesRoutesTheIpv4RangeOnce()
    {
        // A tunnel interface on loopback, apart from the one the service's own WireGuard connects use.
        var luid = IpHlpApi.NET_LUID.FromIndex((uint)NetworkInterface.LoopbackInterfaceIndex, 131);
        var config = new WireGuardConfig
        {
            AllowedIPs = new[]
            {
                new WIREGUARD_ALLOWED_IP { V4 = new Ws2_32.IN_ADDR(IPAddress.Any.GetAddressBytes()), AddressFamily = ADDRESS_FAMILY.AF_INET, Cidr = 0 },
                new WIREGUARD_ALLOWED_IP { V6 = new IN6_ADDR { Address = IPAddress.IPv6Any }, AddressFamily = ADDRESS_FAMILY.AF_INET6, Cidr = 0 }
            }
        };

        var response = new WireGuardAdapterService(NullLogger<WireGuardAdapterService>.Instance).SetInterfaceAddress(luid, "10.8.0.2", config);

        Assert.True(response.Success, response.Message);
        IpHlpApi.GetIpForwardTable2(Ws2_32.ADDRESS_FAMILY.AF_INET, out var table);
        var route = Assert.Single(table.Table, r => r.InterfaceLuid.Equals(luid));
        Assert.Equal(0, route.DestinationPrefix.PrefixLength);
    }
}
