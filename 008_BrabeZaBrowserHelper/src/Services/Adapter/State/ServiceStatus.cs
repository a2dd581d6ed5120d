namespace BrabeZa.BrowserHelper.Services.Adapter.State
{
    /// <summary>
    /// The status the extension is shown; written in snake_case, the same strings as the engine's service states
    /// ("not_activated", "activation_network_error", ...).
    /// </summary>
    public enum ServiceStatus
    {
        Unknown,
        Activating,
        NotActivated,
        ActivationNetworkError,
        ActivationError,
        Activated,
        Ready,
        Connecting,
        Connected,
        Disconnecting,
        Reconnecting,
        ConnectionError,
        DuplicateLicenseUsed,
        SubscriptionExpired,
        LicenseRevoked,
        Fraudster
    }
}
