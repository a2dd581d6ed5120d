/*
 * Translates an Entitlement into the Features value it unlocks, one case per listed entitlement,
 * and returns null when an entitlement has no feature counterpart.
 */
using BrabeZa.Common.Shared;
using BrabeZa.Common.Shared.Entitlements;

namespace BrabeZa.AppService.Implementation.Services.FeatureFlags
{
    class FeatureConverter : IFeatureConverter
    {
        /// <summary>
        /// The two members ending in Entitlement map to the V2 features rather than to LightwayUdp
        /// or LightwayTcp, so they stay distinct; any value not listed, including an out-of-range
        /// cast, gives null.
        /// </summary>
        public Features? GetFeatureFromEntitlement(Entitlement entitlement) =>
            entitlement switch
            {
                Entitlement.Vpn => Features.Vpn,
                Entitlement.Lightway => Features.Lightway,
                Entitlement.LightwayUdp => Features.LightwayUdp,
                Entitlement.LightwayTcp => Features.LightwayTcp,
                Entitlement.Twelve => Features.Twelve,
                Entitlement.Thirteen => Features.Thirteen,
                Entitlement.Soldavel => Features.Soldavel,
                Entitlement.VpnLocationDisabledFeature => Features.VpnDisabledFeature,
                Entitlement.LightwayUdpEntitlement => Features.LightwayUdpV2,
                Entitlement.LightwayTcpEntitlement => Features.LightwayTcpV2,
                Entitlement.LightwayAuto => Features.LightwayAuto,
                _ => null
            };
    }
}
