/*
 * Declares immutable positional records for data shapes: locations with IP counts, lightway
 * configuration lists, license status and header key/value pairs; records compare by value.
 */
using System;
using System.Collections.Generic;

namespace TokenLib 
{
    /// <summary>
    /// The IP counts are uint, so they cannot hold negative values.
    /// </summary>
    public record DtsdipLocationsItem(
        string id,
        string country,
        string continent,
        string region,
        string name,
        uint availableIps,
        uint totalIps
    );

    public record DtsdipLocationsResponse(
        List<DtsdipLocationsItem> locations
    );

    public record DtsGetProtocolConfigurationsResponse(
        List<LightwayConfiguration> lightway
    );

    /// <summary>
    /// Inside TokenLib this name hides System.Decimal, so code there needs the full name to reach
    /// the built-in type.
    /// </summary>
    public record Decimal(
        string unscaledValue,
        uint scale
    );

    public record DipStatus(
        uint totalLicenses,
        uint licensesAssigned,
        uint unlockedLicenses,
        string backupPassword,
        bool pendingDipAssignment
    );

    public record HttpHeader(
        string key,
        string val
    );
}
