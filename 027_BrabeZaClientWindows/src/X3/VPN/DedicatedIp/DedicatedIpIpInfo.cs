/*
 * Plain data holders for the dedicated IP views. DedicatedIpInfo carries one subscription's
 * identifiers, status, expiry text, address, access code and location. Country groups a display
 * name and flag with its Locations.
 */
using System.Collections.Generic;
using BrabeZa.AppService.Grpc;
using BrabeZa.Client.Engine.Services;
using Location = BrabeZa.Client.Engine.Services.Location;
using DipLocation = BrabeZa.Client.Engine.Services.DipLocation;

namespace BrabeZa.Client.Windows.X3.VPN.DedicatedIp
{
    public class DedicatedIpInfo
    {
        public string SubscriptionId { get; set; }
        public string SubscriptionCode { get; set; }
        public DipSubscriptionStatus Status { get; set; }
        public string Expires { get; set; }
        public string Address { get; set; }
        public string AccessCode { get; set; }
        public DipLocation DipLocation { get; set; }
    }

    public class Country
    {
        public string Name { get; set; }
        public ICollection<Location> Locations { get; set; }
        public string Flag { get; set; }
    }
}
