/*
 * Describes a subscription by trial kind, payment method, plan and status. The first member of
 * each enum is its default value, so an unset field reads None, Unknown or Consumer.
 */
namespace BrabeZa.BrowserHelper.Services.Adapter.Subscriptions
{
    public enum FreeTrialType
    {
        None,
        SingleDevice,
        MultiDevice
    }

    public enum PaymentMethod
    {
        Unknown,
        CreditCard,
        PayPal,
        BitPay,
        Android,
        AppStoreNonRenewable,
        AppStoreAutoRenewable,
        PaymentWall
    }

    public enum PlanType
    {
        Consumer,
        Business
    }

    public enum SubscriptionStatusType
    {
        None,
        Active,
        Revoked,
        FreeTrialActive,
        FreeTrialExpired
    }
}
