using System;

namespace Xc {
	/// <summary>
	/// Uninitialized is 0, so an unset field of this type reads as Uninitialized. Activated is 6,
	/// the highest value, and is not next to Activating.
	/// </summary>
	public enum ActivationState {
		Uninitialized = 0,
		Activating    = 1,
		NotActivated  = 2,
		Expired       = 3,
		Revoked       = 4,
		Fraudster     = 5,
		Activated     = 6
	}

	public enum ApiDiscoveryBehavior {
		Smart     = 0,
		Never     = 1,
		Always    = 2
	}

	/// <summary>
	/// Beta and Alpha carry the same numbers, 1 and 2, as in AutoUpdateChannel, but the two enums
	/// are distinct types and converting needs an explicit cast.
	/// </summary>
	public enum AppVariant {
		Release   = 0,
		Beta      = 1,
		Alpha     = 2
	}

	public enum AutoUpdateChannel {
		Production = 0,
		Beta       = 1,
		Alpha      = 2,
		Dev        = 3
	}

	public enum FreeTrialStatus {
		None         = 0,
		SingleDevice = 1,
		MultiDevice  = 2
	}

	/// <summary>
	/// The numbers rise with verbosity, from Error at 0 to Verbose at 4, so a numeric comparison
	/// ranks the levels.
	/// </summary>
	public enum LogLevel {
		Error     = 0,
		Warn      = 1,
		Info      = 2,
		Debug     = 3,
		Verbose   = 4
	}

	/// <summary>
	/// NoConnection is -1, below Unknown at 0, and None is an alias of Unknown, so Enum.ToString on
	/// 0 may print either name.
	/// </summary>
	public enum NetworkType {
		NoConnection         = -1,
		Unknown              = 0,
		Wifi                 = 1,
		Ethernet             = 2,
		Bluetooth            = 3,
		Wimax                = 4,
		Cellular             = 5,
		Cellular1xrtt        = 6,
		CellularCdma         = 7,
		CellularEdge         = 8,
		CellularEhrpd        = 9,
		CellularEvdoRev0     = 10,
		CellularEvdoRevA     = 11,
		CellularEvdoRevB     = 12,
		CellularGprs         = 13,
		CellularGsm          = 14,
		CellularHsdpa        = 15,
		CellularHspa         = 16,
		CellularHspaPlus     = 17,
		CellularHsupa        = 18,
		CellularIden         = 19,
		CellularLte          = 20,
		CellularLteCa        = 21,
		CellularIwlan        = 22,
		CellularTdCdma       = 23,
		CellularUmts         = 24,
		CellularWcdma        = 25,
		CellularNrnsa        = 26,
		CellularNr           = 27,
		None                 = Unknown
	}

	public enum PaymentMethod {
		Unknown                           = 0,
		CreditCard                        = 1,
		Paypal                            = 2,
		Bitpay                            = 3,
		Android                           = 4,
		AppStoreNonRenewable              = 5,
		AppStoreAutoRenewable             = 6,
		AppStoreAutoRenewableSandbox      = 7,
		Paymentwall                       = 8
	}

	/// <summary>
	/// Success, None and Client_CALL_SUCCESSFUL all equal 0, and the other codes run without gaps
	/// from 1 to 44. Manager and VpnSession map 0 to a null result and return any other code as it
	/// is.
	/// </summary>
	public enum Reason {
		Success                            = 0,
		None                               = Success,
		InvalidJson                        = 1,
		InvalidParams                      = 2,
		AuthenticationFailed               = 3,
		ServerError                        = 4,
		Throttled                          = 5,
		Unknown                            = 6,
		NetworkError                       = 7,
		FreeTrialIncorrectEmail            = 8,
		FreeTrialDeviceSeen                = 9,
		FreeTrialEmailSeen                 = 10,
		FreeTrialAlreadySubscribed         = 11,
		FreeTrialAppNotApproved            = 12,
		FreeTrialRejected                  = 13,
		ForceSignOut                       = 14,
		MustUseInAppPurchase               = 15,
		MustUseInAppPurchaseFreeTrial      = 16,
		InvalidReceipt                     = 17,
		AssociatedReceipt                  = 18,
		IapPayVerificationFailed           = 19,
		IapPayParameterMissing             = 20,
		IapPayInvalidEmail                 = 21,
		IapPayCannotApplyToUser            = 22,
		IapPayNoUnappliedPayment           = 23,
		SetEmailAddressEmailAddressAlreadySet = 24,
		SetEmailAddressExistingEmailAddress   = 25,
		InvalidEmailAddress                = 26,
		IapValidReceiptNoActiveIap         = 27,
		IapStaleReceipt                    = 28,
		IapValidReceiptUnknownUser         = 29,
		EmptyReceipt                       = 30,
		BusinessUser                       = 31,
		EmailNotSet                        = 32,
		PasswordAlreadySet                 = 33,
		FreeTrialAllowedOnOneDeviceOnly    = 34,
		SignInTokenExpired                  = 35,
		AutoUpdateDisabled                  = 36,
		Busy                                = 37,
		/// <summary>
		/// This alias is placed mid-list. The numbering after it resumes at 38, so it does not
		/// shift the later codes.
		/// </summary>
		Client_CALL_SUCCESSFUL              = Success,
		ErrorCodeBadRequest                 = 38,
		ErrorCodeMfaExpired                 = 39,
		ErrorCodeUserBlocked                = 40,
		ErrorCodeAppclientkeyExpired        = 41,
		ActivationMagicLoginRateLimited     = 42,
		ActivationKeyExpired                = 43,
		ActivationSubscriptionExpired       = 44
	}

	/// <summary>
	/// None is an alias of Default, so both names mean 0.
	/// </summary>
	public enum RefreshType {
		Default           = 0,
		ForceSubscription = 1,
		ByPlace           = 2,
		None              = Default
	}

	public enum SocketType {
		Undefined  = 0,
		OutsideVPN = 1
	}

	/// <summary>
	/// Each member is a single bit of a uint, so sets are combined with bitwise OR. Bits 0 to 5 and
	/// 9 to 20 are used, and bits 6 to 8 are left empty. For example, Xor | Apollo is 1 + 1024 =
	/// 1025.
	/// </summary>
	[Flags]
	public enum VpnObfuscationMethod : uint {
		None          = 0,
		Xor           = 1U << 0,
		DogFort       = 1U << 1,
		SniperKitty   = 1U << 2,
		Vulcan        = 1U << 3,
		KittyPrime    = 1U << 4,
		FinestGreen   = 1U << 5,
		NightingaleTcp = 1U << 9,
		Apollo        = 1U << 10,
		FluffyMuffins1 = 1U << 11,
		FluffyMuffins2 = 1U << 12,
		FluffyMuffins3 = 1U << 13,
		FluffyMuffins4 = 1U << 14,
		FluffyMuffins5 = 1U << 15,
		FluffyMuffins6 = 1U << 16,
		FluffyMuffins7 = 1U << 17,
		FluffyMuffins8 = 1U << 18,
		FluffyMuffins9 = 1U << 19,
		FluffyMuffins10 = 1U << 20
	}

	/// <summary>
	/// Bits 0 to 16 each hold one protocol. Unknown aliases None, which is 0, so HasFlag(None) or
	/// HasFlag(Unknown) is true for any value. Lightwayudp aliases HeliumUdp, which is 128, so
	/// testing for either gives the same answer. Automatic is a bit of its own (512), not a union
	/// of the other bits.
	/// </summary>
	[Flags]
	public enum VpnProtocol : uint {
		None          = 0,
		OpenVpnUdp    = 1U << 0,
		OpenVpnTcp    = 1U << 1,
		Pptp          = 1U << 2,
		L2tpIpsec     = 1U << 3,
		CiscoIpsec    = 1U << 4,
		Ikev2         = 1U << 5,
		Sstp          = 1U << 6,
		HeliumUdp     = 1U << 7,
		HeliumTcp     = 1U << 8,
		Automatic     = 1U << 9,
		Unknown       = None,
		Lightwayudp   = HeliumUdp,
		WireGuard     = 1U << 10,
		Wg10Lightway  = 1U << 11,
		Wg10Lightway_Tcp = 1U << 12,
		CloudWifi     = 1U << 13,
		OpenVpn       = 1U << 14,
		Lightway      = 1U << 15,
		LightwayDouble = 1U << 16
	}
}
