/*
 * Lists reasons for a service state change as explicit numeric codes, each paired with Description
 * text. The codes are grouped by operation: general failures, free-trial start, store receipt
 * validation and sign-in.
 */
namespace BrabeZa.Client.Engine.Dto
{
    using System.ComponentModel;

    public enum ServiceStateChangeReason
    {
        /// <summary>
        /// Values are set explicitly, so the numbers stay fixed if members are reordered. A new
        /// reason needs a number not yet taken; the highest now is 25.
        /// </summary>
        [Description("unknown")] Unknown = 0,
        [Description("success")] Success = 1,
        [Description("invalid json")] InvalidJson = 2,
        [Description("invalid params")] InvalidParams = 3,
        [Description("authentication failed")] AuthenticationFailed = 4,
        [Description("server error")] ServerError = 5,
        [Description("throttled")] Throttled = 6,
        [Description("network error")] NetworkError = 7,
        // FreeTrialStart error codes
        [Description("free trial incorrect email")] FreeTrialIncorrectEmail = 8,
        [Description("free trial device seen")] FreeTrialDeviceSeen = 9,
        [Description("free trial email seen")] FreeTrialEmailSeen = 10,
        [Description("free trial already subscribed")] FreeTrialAlreadySubscribed = 11,
        [Description("free trial rejected")] FreeTrialRejected = 12,
        /// <summary>
        /// ForcedSignOut is numbered among the free-trial codes, but its text does not name a
        /// free-trial failure.
        /// </summary>
        [Description("forced sign out")] ForcedSignOut = 13,
        // ForceStoreReceiptValidate error codes
        [Description("invalid receipt")] InvalidReceipt = 14,
        /// <summary>
        /// This Description uses an underscore where the others use spaces, so code that matches on
        /// the text must use associated_receipt exactly.
        /// </summary>
        [Description("associated_receipt")] AssociatedReceipt = 15,
        [Description("iap payment verification failed")] IAPPaymentVerificationFailed = 16,
        [Description("iap payment parameter missing")] IAPPaymentParameterMissing = 17,
        [Description("iap payment invalid email")] IAPPaymentInvalidEmail = 18,
        [Description("iap payment cannot apply to user")] IAPPaymentCannotApplyToUser = 19,
        [Description("iap payment no unapplied payment")] IAPPaymentNoUnappliedPayment = 20,
        // Sign in error codes
        [Description("Unexpected failure from web sign in: server error")] WebSignInServerError = 21,
        [Description("Unexpected failure from web sign in: throttled")] WebSigninThrottledActivation = 22,
        [Description("sign in token expired")] SignInTokenExpired = 23,
        [Description("Unexpected failure from web sign in: network error")] SignInNetworkError = 24,
        [Description("account manager initializing")] AccountManagerInitializing = 25
    }
}
