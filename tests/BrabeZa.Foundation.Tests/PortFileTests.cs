/*
 * Checks that the port a service records is the port its clients read, even though the two sides
 * name different disk areas. CreateHelper builds a ServerPortHelper over one JSON file per service
 * under the area's Ports folder, and GrpcTests reuses it.
 */
using BrabeZa.Common.Shared.Configuration;
using BrabeZa.Common.Shared.IO;
using BrabeZa.Common.Shared.Persistence;
using Xunit;

namespace BrabeZa.Foundation.Tests
{
    public class PortFileTests
    {
        internal static ServerPortHelper CreateHelper(IDiskIOService io, DiskArea area)
        {
            return new ServerPortHelper(
                new JsonFileStorage<AppServicePortConfiguration>(io, new DiskFile(area, "Ports", "BrabeZa.AppService.port.json")),
                new JsonFileStorage<VpnServicePortConfiguration>(io, new DiskFile(area, "Ports", "BrabeZa.VpnService.port.json")),
                new JsonFileStorage<SystemServicePortConfiguration>(io, new DiskFile(area, "Ports", "BrabeZa.SystemService.port.json")));
        }

        [Fact]
        public void PortTheServiceWritesIsThePortItsClientsRead()
        {
            using var dir = new TestDataDir();
            var io = new DiskIOService();
            // The services write the port files under AllUsers (007 CustomWindowsService), the
            // browser helper reads them under Ports (008).
            var service = CreateHelper(io, DiskArea.AllUsers);
            var client = CreateHelper(io, DiskArea.Ports);

            // UpdatePort reports success; the port is written for VpnService and read for Vpn,
            // which the test expects to be the same entry.
            Assert.True(service.UpdatePort(50123, ServiceType.VpnService));

            var config = client.GetPortConfig(ServiceType.Vpn);
            Assert.Equal(50123, config.Port);
            Assert.Equal("127.0.0.1", config.Url);
            // Nothing was written for the app service, so its port reads as 0 instead of failing.
            Assert.Equal(0, client.GetPortConfig(ServiceType.AppService).Port);
        }
    }
}
