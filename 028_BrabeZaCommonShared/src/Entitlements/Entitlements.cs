/*
 * Lists entitlements with fixed numbers and lets callers ask whether one is held or subscribe to
 * changes, which arrive as a list of entitlements.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace BrabeZa.Common.Shared.Entitlements {
    /// <summary>
    /// Every value is set explicitly and runs from 0 to 21 without gaps, so reordering members
    /// keeps their numbers, while changing a number changes what stored or compared values mean.
    /// </summary>
    public enum Entitlement {
        BlockTrackers         = 0,
        BlockAds              = 1,
        BlockMalicious        = 2,
        BlockAdult            = 3,
        PasswordManager       = 4,
        DedicatedIp           = 5,
        IdAlerts              = 6,
        IdTheftInsurance      = 7,
        DataRemoval           = 8,
        CreditScanner         = 9,
        /// <summary>
        /// Gives Vpn an alternative text name that System.ComponentModel's DescriptionAttribute can
        /// read; no other member has one.
        /// </summary>
        [Description("xv.vpn")]
        Vpn                   = 10,
        // The App Service and its feature converter also name these.
        Lightway                   = 11,
        LightwayUdp                = 12,
        LightwayTcp                = 13,
        LightwayAuto               = 14,
        LightwayUdpEntitlement     = 15,
        LightwayTcpEntitlement     = 16,
        Twelve                     = 17,
        Thirteen                   = 18,
        Soldavel                   = 19,
        VpnLocationDisabledFeature = 20,
        WireGuard                  = 21,
    }

    public interface IEntitlementsProvider {
        event Action<List<Entitlement>> EntitlementChanged;
        bool HasEntitlement(Entitlement entitlement);
    }
}
