namespace BrabeZa.Client.Engine.Errors
{
    /// <summary>
    /// Several names share a value, so converting a value back to a name is ambiguous.
    /// </summary>
    public enum XvEngineErrorCodes
    {
        Unspecified = 0,

        // Common errors
        ErrNoInternetConnection = 0x100,

        // AUTH Errors
        ErrNotActivated = 0x1001,

        // SERVICE Errors  
        ErrFraudster = 0x403,
        /// <summary>
        /// The 0x40x service codes follow the HTTP 400 range.
        /// </summary>
        ErrSubscriptionExpired = 0x402,
        ErrLicenseNotFound = 0x400,
        ErrLicenseRevoked = 0x401,

        // INVALID_ARGUMENT Errors
        ErrNotFound = 0x1005,
        /// <summary>
        /// Same value as ErrUnknown.
        /// </summary>
        ErrInvalidRequest = 0x1000,

        // Common Service Errors
        ErrInvalidState = 0x1001,
        /// <summary>
        /// Same value as ErrInvalidRequest.
        /// </summary>
        ErrUnknown = 0x1000,

        // External(HB) Errors
        ErrDuplicatedLicenseUsed = 0x803,
        ErrLocationUnavailable = 0x804,
        ErrNoAvailableServer = 0x802,

        // SERVICE Errors
        ErrFreeTrialExpired = 0x404
    };
}
