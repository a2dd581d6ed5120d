/*
 * Lists the client-side application states, from loading and activation through connection, errors
 * and installation phases. Members take consecutive values from zero, so Unknown is the default.
 */
namespace BrabeZa.Client.Engine
{
    public enum ApplicationStatus
    {
        Unknown,
        Loading,
        NotActivated,
        NotConnected,
        Activating,
        Activated,
        ActivationError,
        Connecting,
        Connected,
        Disconnecting,
        Reconnecting,
        DuplicateLicenseUsedError,
        ConnectionError,
        NetworkError,
        FraudsterError,
        LicenseRevokedError,
        SubscriptionExpiredError,
        SpeedTesting,
        InternalError,
        NetworkError_NotActivated,
        InternalError_NotActivated,
        EngineUnavailable,
        FreeTrialExpired,
        Installing,
        Repairing,
        Upgrading,
        InstallationError,
        EngineUnreachable,
        ForcedSignout,
        Guest,
        ConnectionSetupError,
        ConnectionErrorDipServerOffline,
        Connectivity_test,
        Disconnecting_Connected_Updating,
        /// <summary>
        /// Disconnected and ConnectionLimitReached are aliases, not new states: they share the
        /// values of NotConnected and DuplicateLicenseUsedError and compare equal to them.
        /// </summary>
        Disconnected = NotConnected,
        ConnectionLimitReached = DuplicateLicenseUsedError
    }
}
