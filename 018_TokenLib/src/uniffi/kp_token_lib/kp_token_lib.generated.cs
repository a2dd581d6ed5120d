// Declarations of the kp_token_lib crate that its bindings use (uniffi-bindgen-cs): the enums,
// the TokenApi interface and the handle of a native TokenApi.

#nullable enable

using System;
using System.Collections.Generic;

namespace uniffi.kp_token_lib;

/// <summary>
/// With no explicit values, members number from 0 in declaration order, so AddonTypeUnspecified is
/// 0 and AddonTypeOther is 2. Reordering the members changes these numbers.
/// </summary>
public enum AddOnType: int {
    AddonTypeUnspecified,
    AddonTypeDip,
    AddonTypeOther
}

public enum BillingPeriodUnit: int {
    PeriodUnitUnspecified,
    PeriodUnitDay,
    PeriodUnitWeek,
    PeriodUnitMonth,
    PeriodUnitYear,
    PeriodUnitOther
}

/// <summary>
/// Online is 0, Offline 1 and Unknown 2, by declaration order.
/// </summary>
public enum DipHealthStatus: int {
    Online,
    Offline,
    Unknown
}

public enum IpVersion: int {
    V4,
    V6
}

public enum ItemType: int {
    ItemTypeUnspecified,
    ItemTypePlan,
    ItemTypeAddon,
    ItemTypeCharge,
    ItemTypeOther
}

public enum ProtocolTransport: int {
    Udp,
    Tcp
}

public enum SubscriptionStatus: int {
    StatusUnspecified,
    StatusFuture,
    StatusInTrial,
    StatusActive,
    StatusNonRenewing,
    StatusPaused,
    StatusCancelled,
    StatusOther
}

/// <summary>
/// ListEntitlementNames and MockSubscriptionReset take a subscription id that may be null, and
/// ExtractXvSubscriptionKrn may return null. Every other string parameter and result is
/// non-nullable.
/// </summary>
public interface ITokenApi {
    void AssignNewDip(string subscriptionId, string locationId);
    void ChangeBackupPassword(string subscriptionId, string oldBackupEncryptionPassword, string newBackupEncryptionPassword);
    string? ExtractXvSubscriptionKrn(string tokenData);
    string FetchConnectionToken(string subscriptionId, bool forceRefresh);
    DtsdipLocationsResponse GetAvailableDipLocations(string subscriptionId);
    string GetBackupPassword(string subscriptionId);
    DipHealthStatus GetDipHealth(string subscriptionId, string ip);
    DipStatus GetDipStatus(string subscriptionId);
    DtsGetProtocolConfigurationsResponse GetProtocolConfigurations(string subscriptionId, string ip);
    SmsGetSubscriptionDetailsResponse GetSubscriptionDetails(string subscriptionId);
    string GetSubscriptionEntitlements(string subscriptionId);
    List<string> ListEntitlementNames(string? subscriptionId);
    SmsListSubscriptionsResponse ListSubscriptions();
    Dictionary<string, Dictionary<TokenCacheItem, string>> ListTokens();
    void MockSubscriptionReset(string? subscriptionId);
    void RefreshSubscriptionToken(string subscriptionId);
    List<string> RenewDips(string subscriptionId);
    List<string> RestoreDips(string subscriptionId, string backupEncryptionPassword);
    List<string> SearchEntitlement(string entitlementName);
}

/// <summary>
/// The handle owns a pointer to a native TokenApi; the native object is freed only through
/// ReleaseHandle.
/// </summary>
public class TokenApiSafeHandle: FFISafeHandle {
    public TokenApiSafeHandle(): base() {
    }
    /// <summary>
    /// This wraps a pointer already obtained from the native side, and the handle takes over
    /// freeing it.
    /// </summary>
    public TokenApiSafeHandle(IntPtr pointer): base(pointer) {
    }
    /// <summary>
    /// This passes the raw pointer to the native free function through RustCall, and returns true
    /// once that call returns.
    /// </summary>
    override protected bool ReleaseHandle() {
        _UniffiHelpers.RustCall((ref RustCallStatus status) => {
            _UniFFILib.uniffi_kp_token_lib_fn_free_tokenapi(this.handle, ref status);
        });
        return true;
    }
}
