/*
 * Immutable IPlace whose place id, IP, IsDip flag and location name are all set once through the
 * constructor.
 */
using Xc;

namespace BrabeZa.AppService.Implementation.Vpn
{
    public class XvPlace : IPlace
    {
        public XvPlace(uint placeId, string ip, bool isDip, string locationName)
        {
            PlaceId = placeId;
            Ip = ip;
            IsDip = isDip;
            LocationName = locationName;
        }

        public uint PlaceId { get; }
        public string Ip { get; }
        public bool IsDip { get; }
        public string LocationName { get; }
    }
}
