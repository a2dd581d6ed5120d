/*
 * Converts a DTO location into the engine's Location type; the extension method only forwards to
 * the static converter. The protocols string is parsed by VpnProtocolsMapper, the city, country
 * code, country and region go into a new GeoLocationInfo, and the network fields are copied onto
 * the result's Network object.
 */
using BrabeZa.Client.Engine.Dto;
using BrabeZa.Client.Engine.Services;
using EngineLocation = BrabeZa.Client.Engine.Services.Location;
using DtoLocation = BrabeZa.Client.Engine.Dto.Location;

namespace BrabeZa.Client.EngineProxy
{
    public static class ModelMapper
    {
        public static EngineLocation ToRegularLocation (this DtoLocation dtoLocation)
        {
            return DtoLocationToRegularLocation(dtoLocation);
        }

        public static EngineLocation DtoLocationToRegularLocation(DtoLocation dtoLocation)
        {
            // A null dtoLocation throws NullReferenceException here, at the first member access.
            var result = EngineLocation.CreateLocation(dtoLocation.Id, new VpnProtocolsMapper().StringToVpnProtocols(dtoLocation.Protocols));
            result.IsFavorite = dtoLocation.Favorite;
            result.Name = dtoLocation.Name;
            result.IsRecommended = dtoLocation.Recommended;
            result.GeoLocation = new GeoLocationInfo(dtoLocation.City, dtoLocation.CountryCode, dtoLocation.Country, dtoLocation.Region);
            result.Flag = dtoLocation.Icon;
            // LocationType is set to the enum default and is never taken from the DTO.
            result.LocationType = default(LocationType);
            result.Network.Latency = dtoLocation.Latency;
            result.Network.DownloadSpeed = dtoLocation.DownloadSpeed;
            result.Network.SpeedIndex = dtoLocation.SpeedIndex;
            result.SortOrder = dtoLocation.SortOrder;
            return result;
        }
    }
}
