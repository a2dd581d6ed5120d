/*
 * Defines the account options screen as a Caliburn.Micro screen. It exposes subscription text and
 * visibility flags, an optional hint screen, a nullable Action, and the DoAction, SignOut and
 * ReferFriend operations. The two lower-case enums name the variants of subscription status text
 * and pending-days caption.
 */
using Caliburn.Micro;

namespace BrabeZa.Client.Windows.Options.Account
{
    public enum ActionType
    {
        ManageAccount,
        ManageSubscription,
        Renew,
        GetNewSubscription,
        Upgrade,
        GetSubscription,
        UpdatePaymentDetails
    }

    public enum SubscriptionStatusTextType
    {
        account_subscription_trial_expired,
        account_subscription_expired,
        account_subscription_trial_expires,
        account_subscription_automatically_renews,
        account_subscription_active,
        account_subscription_expiring_soon,
        account_subscription_trial_expires_subscription_begins
    }

    /// <summary>
    /// Shares most case names with SubscriptionStatusTextType but adds an expired-payment-due case
    /// and orders the cases differently. Casting between the two by number gives the wrong case:
    /// account_subscription_trial_expires is 2 there but 3 here.
    /// </summary>
    public enum SubscriptionPendingDaysCaptionType
    {
        account_subscription_trial_expired,
        account_subscription_expired,
        account_subscription_expired_payment_due,
        account_subscription_trial_expires,
        account_subscription_automatically_renews,
        account_subscription_expiring_soon,
        account_subscription_active,
        account_subscription_trial_expires_subscription_begins
    }

    public interface IAccountViewModel : IScreen
    {
        string SubscriptionPendingDaysText { get; }
        bool IsReferFriendVisible { get; }
        bool IsWhyUpgradeVisible { get; }
        bool IsWhyRenewVisible { get; }
        bool IsInAppPurchase { get; }
        /// <summary>
        /// Typed as a plain IScreen, so any Caliburn.Micro screen can fill the hint slot.
        /// </summary>
        IScreen Hint { get; }
        /// <summary>
        /// Nullable, so it can hold null as well as the seven ActionType values.
        /// </summary>
        ActionType? Action { get; }
        void DoAction();
        void SignOut();
        void ReferFriend();
        SubscriptionStatusTextType SubscriptionStatusTextType { get; }
        SubscriptionPendingDaysCaptionType SubscriptionPendingDaysCaptionType { get; }

    }
}
