// Enums of the native client library's C header, in the shape CppSharp generates for them:
// values equal the managed Xc enums, which are cast to and from these one for one.
namespace XcImpl
{
    /// <summary>
    /// The delegate Action_IntPtr_XcImpl_xc_activation_state_XcImpl_xc_client_reason reports these
    /// values. Uninitialized is 0, so a default-initialized field reads as Uninitialized.
    /// </summary>
    public enum XcActivationState
    {
        XcActivationStateUninitialized = 0,
        XcActivationStateActivating = 1,
        XcActivationStateNotActivated = 2,
        XcActivationStateExpired = 3,
        XcActivationStateRevoked = 4,
        XcActivationStateFraudster = 5,
        /// <summary>
        /// Activated is the highest value, 6, and sits after Expired, Revoked and Fraudster, so the
        /// numeric order does not run from worst to best.
        /// </summary>
        XcActivationStateActivated = 6
    }

    public enum XcApiDiscoveryBehaviorT
    {
        XcApiDiscoveryBehaviorSmart = 0,
        XcApiDiscoveryBehaviorNever = 1,
        XcApiDiscoveryBehaviorAlways = 2
    }

    /// <summary>
    /// Release, Beta and Alpha use the same numbers (0, 1, 2) as Production, Beta and Alpha in
    /// XcAutoUpdateChannelT.
    /// </summary>
    public enum XcAppVariant
    {
        XcAppVariantRelease = 0,
        XcAppVariantBeta = 1,
        XcAppVariantAlpha = 2
    }

    public enum XcAutoUpdateChannelT
    {
        XcAutoUpdateChannelProduction = 0,
        XcAutoUpdateChannelBeta = 1,
        XcAutoUpdateChannelAlpha = 2,
        /// <summary>
        /// Dev (3) has no counterpart in XcAppVariant, so a cast from XcAppVariant never produces
        /// it.
        /// </summary>
        XcAutoUpdateChannelDev = 3
    }

    /// <summary>
    /// Every callback in the delegates file receives one of these codes. The values run from 0 to
    /// 44 without gaps, so any other integer arriving here is undefined.
    /// </summary>
    public enum XcClientReason
    {
        /// <summary>
        /// Success is the only 0 value, so a test for success is reason == 0 and any nonzero value
        /// is one of the failure codes below.
        /// </summary>
        XcClientReasonSuccess = 0,
        XcClientReasonInvalidJson = 1,
        XcClientReasonInvalidParams = 2,
        XcClientReasonAuthenticationFailed = 3,
        XcClientReasonServerError = 4,
        XcClientReasonThrottled = 5,
        XcClientReasonUnknown = 6,
        XcClientReasonNetworkError = 7,
        XcClientReasonFreeTrialIncorrectEmail = 8,
        XcClientReasonFreeTrialDeviceSeen = 9,
        XcClientReasonFreeTrialEmailSeen = 10,
        XcClientReasonFreeTrialAlreadySubscribed = 11,
        XcClientReasonFreeTrialAppNotApproved = 12,
        XcClientReasonFreeTrialRejected = 13,
        XcClientReasonForceSignOut = 14,
        XcClientReasonMustUseInAppPurchase = 15,
        XcClientReasonMustUseInAppPurchaseFreeTrial = 16,
        XcClientReasonInvalidReceipt = 17,
        XcClientReasonAssociatedReceipt = 18,
        XcClientReasonIapPayVerificationFailed = 19,
        XcClientReasonIapPayParameterMissing = 20,
        XcClientReasonIapPayInvalidEmail = 21,
        XcClientReasonIapPayCannotApplyToUser = 22,
        XcClientReasonIapPayNoUnappliedPayment = 23,
        XcClientReasonSetEmailAddressEmailAddressAlreadySet = 24,
        XcClientReasonSetEmailAddressExistingEmailAddress = 25,
        XcClientReasonInvalidEmailAddress = 26,
        XcClientReasonIapValidReceiptNoActiveIap = 27,
        XcClientReasonIapStaleReceipt = 28,
        XcClientReasonIapValidReceiptUnknownUser = 29,
        XcClientReasonEmptyReceipt = 30,
        XcClientReasonBusinessUser = 31,
        XcClientReasonEmailNotSet = 32,
        XcClientReasonPasswordAlreadySet = 33,
        XcClientReasonFreeTrialAllowedOnOneDeviceOnly = 34,
        XcClientReasonSignInTokenExpired = 35,
        XcClientReasonAutoUpdateDisabled = 36,
        XcClientReasonBusy = 37,
        XcClientReasonErrorCodeBadRequest = 38,
        XcClientReasonErrorCodeMfaExpired = 39,
        XcClientReasonErrorCodeUserBlocked = 40,
        XcClientReasonErrorCodeAppclientkeyExpired = 41,
        XcClientReasonActivationMagicLoginRateLimited = 42,
        XcClientReasonActivationKeyExpired = 43,
        XcClientReasonActivationSubscriptionExpired = 44
    }

    /// <summary>
    /// This enum has a single member at 0, so default(XcDnsResolverType) is already System.
    /// XcOsName and XcSoldavelEventStoreTypeT below follow the same pattern.
    /// </summary>
    public enum XcDnsResolverType
    {
        XcDnsResolverTypeSystem = 0
    }

    public enum XcFreeTrialStatus
    {
        XcFreeTrialStatusNone = 0,
        XcFreeTrialStatusSingleDevice = 1,
        XcFreeTrialStatusMultiDevice = 2
    }

    /// <summary>
    /// The values rise from Error (0) to Verbose (4). A level filter can therefore compare
    /// numerically: a threshold of Info (2) keeps Error, Warn and Info.
    /// Action_IntPtr_XcImpl_xc_log_level_string delivers these values.
    /// </summary>
    public enum XcLogLevel
    {
        XcLogLevelError = 0,
        XcLogLevelWarn = 1,
        XcLogLevelInfo = 2,
        XcLogLevelDebug = 3,
        XcLogLevelVerbose = 4
    }

    public enum XcNetworkType
    {
        /// <summary>
        /// NoConnection is the only negative member, at -1, below Unknown (0). A test such as value
        /// &gt; 0 excludes both of them.
        /// </summary>
        XcNetworkTypeNoConnection = -1,
        XcNetworkTypeUnknown = 0,
        XcNetworkTypeWifi = 1,
        XcNetworkTypeEthernet = 2,
        XcNetworkTypeBluetooth = 3,
        XcNetworkTypeWimax = 4,
        XcNetworkTypeCellular = 5,
        XcNetworkTypeCellular1xrtt = 6,
        XcNetworkTypeCellularCdma = 7,
        XcNetworkTypeCellularEdge = 8,
        XcNetworkTypeCellularEhrpd = 9,
        XcNetworkTypeCellularEvdoRev0 = 10,
        XcNetworkTypeCellularEvdoRevA = 11,
        XcNetworkTypeCellularEvdoRevB = 12,
        XcNetworkTypeCellularGprs = 13,
        XcNetworkTypeCellularGsm = 14,
        XcNetworkTypeCellularHsdpa = 15,
        XcNetworkTypeCellularHspa = 16,
        XcNetworkTypeCellularHspaPlus = 17,
        XcNetworkTypeCellularHsupa = 18,
        XcNetworkTypeCellularIden = 19,
        XcNetworkTypeCellularLte = 20,
        XcNetworkTypeCellularLteCa = 21,
        XcNetworkTypeCellularIwlan = 22,
        XcNetworkTypeCellularTdCdma = 23,
        XcNetworkTypeCellularUmts = 24,
        XcNetworkTypeCellularWcdma = 25,
        XcNetworkTypeCellularNrnsa = 26,
        XcNetworkTypeCellularNr = 27
    }

    public enum XcOsName
    {
        XcOsNameWindows = 0
    }

    public enum XcPaymentMethod
    {
        XcPaymentMethodUnknown = 0,
        XcPaymentMethodCreditCard = 1,
        XcPaymentMethodPaypal = 2,
        XcPaymentMethodBitpay = 3,
        XcPaymentMethodAndroid = 4,
        XcPaymentMethodAppStoreNonRenewable = 5,
        XcPaymentMethodAppStoreAutoRenewable = 6,
        XcPaymentMethodAppStoreAutoRenewableSandbox = 7,
        XcPaymentMethodPaymentwall = 8
    }

    public enum XcRefreshType
    {
        XcRefreshTypeDefault = 0,
        XcRefreshTypeForceSubscription = 1,
        XcRefreshTypeByPlace = 2
    }

    /// <summary>
    /// Func_bool_IntPtr_int_XcImpl_xc_socket_type takes this value as its third argument.
    /// </summary>
    public enum XcSocketType
    {
        XcSocketTypeUndefined = 0,
        XcSocketTypeOutsideVPN = 1
    }

    /// <summary>
    /// Native code passes these values through XcSoldavelAccdResultCb, and
    /// StartAccdTestWithDetailsAsync casts them one for one to AccdResult.
    /// </summary>
    public enum XcSoldavelAccdResultT
    {
        /// <summary>
        /// Both 0 and 1 are named as successes, so a check against 0 alone would treat
        /// SuccessCacheMiss as a failure.
        /// </summary>
        XcSoldavelAccdResultSuccess = 0,
        XcSoldavelAccdResultSuccessCacheMiss = 1,
        XcSoldavelAccdResultDnsTimeout = 2,
        XcSoldavelAccdResultDnsResolvingFailed = 3,
        XcSoldavelAccdResultConnectionTimeout = 4,
        XcSoldavelAccdResultTotalTimeout = 5,
        XcSoldavelAccdResultHttpStatus = 6,
        XcSoldavelAccdResultBusy = 7,
        XcSoldavelAccdResultCancelled = 8,
        XcSoldavelAccdResultUnknown = 9
    }

    public enum XcSoldavelAttemptResultT
    {
        XcSoldavelAttemptResultUnknown = 0,
        XcSoldavelAttemptResultConnected = 1,
        XcSoldavelAttemptResultUserCancelled = 2,
        XcSoldavelAttemptResultInitialPacketTimeout = 3,
        XcSoldavelAttemptResultTotalTimeout = 4,
        XcSoldavelAttemptResultProviderExited = 5,
        XcSoldavelAttemptResultInternalStateError = 6
    }

    /// <summary>
    /// Manager.SessionBeginWithDetails and ConnectionBeginWithDetails cast a ConnectReason straight
    /// into this type, so the two enums must keep the same numbers.
    /// </summary>
    public enum XcSoldavelConnectReasonT
    {
        XcSoldavelConnectReasonUnknown = 0,
        XcSoldavelConnectReasonManual = 1,
        XcSoldavelConnectReasonReconnect = 2,
        XcSoldavelConnectReasonReconnectNetworkChange = 3,
        XcSoldavelConnectReasonAutoBoot = 4,
        XcSoldavelConnectReasonAutoUntrusted = 5,
        XcSoldavelConnectReasonAutoUnsecured = 6,
        XcSoldavelConnectReasonSystemAlwaysOn = 7
    }

    /// <summary>
    /// ConnectionBeginWithDetails casts ConnectionMethod into this type, so Serial is 0 and
    /// Parallel is 1 on both sides.
    /// </summary>
    public enum XcSoldavelConnectionMethodT
    {
        XcSoldavelConnectionMethodSerial = 0,
        XcSoldavelConnectionMethodParallel = 1
    }

    public enum XcSoldavelDisconnectReasonT
    {
        XcSoldavelDisconnectReasonUnknown = 0,
        XcSoldavelDisconnectReasonUserCancel = 1,
        XcSoldavelDisconnectReasonUserDisconnect = 2,
        XcSoldavelDisconnectReasonRevoked = 3,
        XcSoldavelDisconnectReasonConnectionError = 4,
        XcSoldavelDisconnectReasonConnRequestDenied = 5,
        XcSoldavelDisconnectReasonSignedOut = 6,
        XcSoldavelDisconnectReasonNoMoreEndpoints = 7,
        XcSoldavelDisconnectReasonTrustedNetwork = 8,
        XcSoldavelDisconnectReasonNetworkChanged = 9,
        XcSoldavelDisconnectReasonServerGoodbye = 10,
        XcSoldavelDisconnectReasonConfigurationError = 11,
        XcSoldavelDisconnectReasonKapeExpired = 12,
        XcSoldavelDisconnectReasonOtherError = 13
    }

    public enum XcSoldavelEventStoreTypeT
    {
        XcSoldavelEventStoreMemory = 0
    }

    public enum XcSoldavelLinkQualityCcbTypeT
    {
        XcSoldavelLinkQualityCcbTypeNoCcb = 0,
        XcSoldavelLinkQualityCcbTypeClientNoInternet = 1,
        XcSoldavelLinkQualityCcbTypeTunnelBroken = 2,
        XcSoldavelLinkQualityCcbTypeServerNoInternet = 3,
        XcSoldavelLinkQualityCcbTypeDnsServer = 4,
        XcSoldavelLinkQualityCcbTypeClientConfig = 5,
        XcSoldavelLinkQualityCcbTypeMtu = 6,
        XcSoldavelLinkQualityCcbTypeUnknown = 7,
        XcSoldavelLinkQualityCcbTypeInconclusive = 8
    }

    public enum XcSoldavelLinkQualityTestReasonT
    {
        XcSoldavelLinkQualityTestReasonUserInitiated = 0,
        XcSoldavelLinkQualityTestReasonNewConnection = 1,
        XcSoldavelLinkQualityTestReasonAppReconnect = 2,
        XcSoldavelLinkQualityTestReasonNetworkChange = 3,
        XcSoldavelLinkQualityTestReasonTimerScheduled = 4,
        XcSoldavelLinkQualityTestReasonNoIncomingTraffic = 5
    }

    /// <summary>
    /// The values here are zero and negative. MissedKeepAlives is 0 and the other two count down to
    /// -2.
    /// </summary>
    public enum XcSoldavelLinkSwitchReasonT
    {
        XcSoldavelLinkSwitchReasonMissedKeepAlives = 0,
        XcSoldavelLinkSwitchReasonLinkQuality = -1,
        XcSoldavelLinkSwitchReasonTimer = -2
    }

    /// <summary>
    /// The members are declared out of numeric order: NoStandbyLinks is -2 and Unknown is -1. Any
    /// code that maps these values must go by value, not by position.
    /// </summary>
    public enum XcSoldavelLinkSwitchResultT
    {
        XcSoldavelLinkSwitchResultSuccess = 0,
        XcSoldavelLinkSwitchResultNoStandbyLinks = -2,
        XcSoldavelLinkSwitchResultUnknown = -1
    }

    /// <summary>
    /// INITIAL (5) is the highest value and is declared last. The same holds for
    /// XcSoldavelNetworkReachabilityStateT.
    /// </summary>
    public enum XcSoldavelNetworkLockStateT
    {
        XcSoldavelNetworkLockStateOff = 0,
        XcSoldavelNetworkLockStateFailureAllowLocal = 1,
        XcSoldavelNetworkLockStateFailureBlockLocal = 2,
        XcSoldavelNetworkLockStateDisconnectAllowLocal = 3,
        XcSoldavelNetworkLockStateDisconnectBlockLocal = 4,
        XcSoldavelNetworkLockStateINITIAL = 5
    }

    public enum XcSoldavelNetworkReachabilityStateT
    {
        XcSoldavelNetworkReachabilityStateUnknown = 0,
        XcSoldavelNetworkReachabilityStateHasInternet = 1,
        XcSoldavelNetworkReachabilityStateNoInternet = 2,
        XcSoldavelNetworkReachabilityStateCaptivePortal = 3,
        XcSoldavelNetworkReachabilityStateUnknownError = 4,
        XcSoldavelNetworkReachabilityStateINITIAL = 5
    }

    /// <summary>
    /// These names and values match Xc.Soldavel.SplitTunnelingMode member for member: Undefined 0,
    /// Disabled 1, InternetOnly 2, VpnOnly 3.
    /// </summary>
    public enum XcSoldavelSplitTunnelingModeT
    {
        XcSoldavelSplitTunnelingModeUndefined = 0,
        XcSoldavelSplitTunnelingModeDisabled = 1,
        XcSoldavelSplitTunnelingModeInternetOnly = 2,
        XcSoldavelSplitTunnelingModeVpnOnly = 3
    }

    /// <summary>
    /// Action_IntPtr_XcImpl_xc_update_t passes one of these values. The values run from None (0) to
    /// AppAutoUpdate (10) without gaps.
    /// </summary>
    public enum XcUpdateT
    {
        XcUpdateNone = 0,
        XcUpdateVpnRoot = 1,
        XcUpdateSubscription = 2,
        XcUpdateSmartLocation = 3,
        XcUpdateInAppMessages = 4,
        XcUpdateRefreshDone = 5,
        XcUpdateConnStatus = 6,
        XcUpdateIcons = 7,
        XcUpdateLatestApp = 8,
        XcUpdateVpnConnectionRecommendations = 9,
        XcUpdateAppAutoUpdate = 10
    }

    /// <summary>
    /// This enum is based on uint and every member is a single bit, so members can be OR'ed into a
    /// mask. For example, OpenVpnUdp | OpenVpnTcp is 1 | 2 = 3. AttemptBeginWithDetails and
    /// StartAccdTestWithDetailsAsync cast a VpnProtocol straight into this type.
    /// </summary>
    public enum XcVpnProtocolT : uint
    {
        XcVpnProtocolNone = 0,
        XcVpnProtocolOpenVpnUdp = 1U << 0,
        XcVpnProtocolOpenVpnTcp = 1U << 1,
        XcVpnProtocolPptp = 1U << 2,
        XcVpnProtocolL2tpIpsec = 1U << 3,
        XcVpnProtocolCiscoIpsec = 1U << 4,
        XcVpnProtocolIkev2 = 1U << 5,
        XcVpnProtocolSstp = 1U << 6,
        XcVpnProtocolHeliumUdp = 1U << 7,
        XcVpnProtocolHeliumTcp = 1U << 8,
        XcVpnProtocolAutomatic = 1U << 9,
        /// <summary>
        /// 1U &lt;&lt; 10 is 1024.
        /// </summary>
        XcVpnProtocolWireGuard = 1U << 10,
        XcVpnProtocolWg10Lightway = 1U << 11,
        XcVpnProtocolWg10LightwayTcp = 1U << 12,
        XcVpnProtocolCloudWifi = 1U << 13,
        XcVpnProtocolOpenVpn = 1U << 14,
        XcVpnProtocolLightway = 1U << 15,
        /// <summary>
        /// 1U &lt;&lt; 16 is 65536, the highest bit in use, so a mask of all members still fits in
        /// the low 17 bits of the uint.
        /// </summary>
        XcVpnProtocolLightwayDouble = 1U << 16
    }
}
