/*
 * Maps each engine service state to the snake_case string the engine uses in JSON and to a fixed
 * number. Info.State has this type, and StringEnumConverter reads and writes the EnumMember text
 * rather than the C# name.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Runtime.Serialization;

namespace BrabeZa.Client.Engine.Dto
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum ServiceStatusEnum
    {
        /// <summary>
        /// The unknown state is 0, which is what an unset field of this type holds, so a freshly
        /// constructed Info reports ServiceStateUnknown.
        /// </summary>
        [EnumMember(Value = "unknown")] ServiceStateUnknown = 0,
        [EnumMember(Value = "loading")] ServiceStateLoading = 1,
        [EnumMember(Value = "not_activated")] ServiceStateNotActivated = 2,
        [EnumMember(Value = "ready")] ServiceStateReady = 3,
        [EnumMember(Value = "activating")] ServiceStateActivating = 4,
        [EnumMember(Value = "activated")] ServiceStateActivated = 5,
        [EnumMember(Value = "activation_error")] ServiceStateActivationError = 6,
        [EnumMember(Value = "connecting")] ServiceStateConnecting = 7,
        [EnumMember(Value = "connected")] ServiceStateConnected = 8,
        [EnumMember(Value = "disconnecting")] ServiceStateDisconnecting = 9,
        [EnumMember(Value = "fraudster")] ServiceStateFraudster = 10,
        [EnumMember(Value = "license_revoked")] ServiceStateLicenseRevoked = 11,
        [EnumMember(Value = "subscription_expired")] ServiceStateSubscriptionExpired = 12,
        [EnumMember(Value = "speedtesting")] ServiceStateSpeedTesting = 13,
        [EnumMember(Value = "reconnecting")] ServiceStateReconnecting = 14,
        [EnumMember(Value = "connection_error")] ServiceStateConnectionError = 15,
        [EnumMember(Value = "internal_error")] ServiceStateInternalError = 16,
        [EnumMember(Value = "duplicate_license_used")] ServiceStateDuplicateLicenseUsed = 17,
        [EnumMember(Value = "network_error")] ServiceStateNetworkError = 18,
        [EnumMember(Value = "free_trial_expired")] ServiceStateFreeTrialExpired = 19,
        /// <summary>
        /// The JSON text activation_network_error differs from the C# name, so a search by name in
        /// payloads will not find it. Other members differ the same way; ServiceStateReady, for
        /// example, travels as "ready".
        /// </summary>
        [EnumMember(Value = "activation_network_error")] ServiceStateNetworkErrorNotActivated = 20,
        [EnumMember(Value = "forced_signout")] ServiceStateForcedSignout = 21,

        [EnumMember(Value = "signing_out")] ServiceStateSigningOut = 22, 

        [EnumMember(Value = "polling_for_credentials")] ServiceStatePollingForCredentials = 23,
        [EnumMember(Value = "connection_setup_error")] ServiceStateConnectionSetupError = 24,
        [EnumMember(Value = "connection_error_dip_server_offline")] ServiceStateConnectionErrorDipServerOffline = 25,
        /// <summary>
        /// NotLoaded does not follow the ServiceState prefix; it travels as not_loaded with value
        /// 26. A string not listed here fails to convert instead of mapping to unknown.
        /// </summary>
        [EnumMember(Value = "not_loaded")] NotLoaded = 26
    }
}
