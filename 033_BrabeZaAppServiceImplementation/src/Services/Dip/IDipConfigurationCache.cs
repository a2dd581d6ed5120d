/*
 * Takes whole DipInformation objects and is then queried for DipConfiguration entries by IP
 * address string.
 */
using System.Collections.Generic;
using BrabeZa.AppService.Grpc;

namespace BrabeZa.AppService.Implementation.Services.Dip
{
    public interface IDipConfigurationCache
    {
        void UpdateCache(DipInformation dipInformation);
        IEnumerable<DipConfiguration> GetDipEndpoints(string ipAddress);
    }
}
