/*
 * Wraps a single subscription object as a reply value. Equality and hashing pass straight to that
 * object's own Equals and GetHashCode, so whether two replies match depends on how that type
 * compares. A null subscription hashes as 0 added to the contract hash, and two replies that both
 * hold null compare equal. ToString nests the subscription's own text inside
 * "SmsGetSubscriptionDetailsResponse { subscription = ... }".
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Text;
using Serialization;
using Axiom;
namespace TokenLib {
public record SmsGetSubscriptionDetailsResponse
: IEquatable<SmsGetSubscriptionDetailsResponse>
{
    private readonly KpMessagesPaymentsCommonV1Subscription m_subscription__;

    public SmsGetSubscriptionDetailsResponse(
      KpMessagesPaymentsCommonV1Subscription subscription
    )
    {
        this.subscription = subscription;
    }
    protected virtual Type EqualityContract
    {
        get
        {
            return typeof(SmsGetSubscriptionDetailsResponse);
        }
    }
    public KpMessagesPaymentsCommonV1Subscription subscription {
        get { return m_subscription__; }
        init { m_subscription__ = value; }
    }

    public override string ToString()
    {
        StringBuilder stringBuilder = new StringBuilder();
        stringBuilder.Append("SmsGetSubscriptionDetailsResponse");
        stringBuilder.Append(" { ");

        if (PrintMembers(stringBuilder))
            stringBuilder.Append(' ');
        stringBuilder.Append('}');

        return stringBuilder.ToString();
    }

    protected virtual bool PrintMembers(StringBuilder builder)
    {
        // Guards against running out of stack if the subscription's own ToString prints further
        // nested records.
        RuntimeHelpers.EnsureSufficientExecutionStack();

        builder.Append("subscription = ");
        // A null subscription appends nothing, leaving "subscription = " followed by the closing "
        // }".
        builder.Append((object)this.@subscription);

        return true;
    }

    public override int GetHashCode()
    {
        return EqualityComparer<Type>.Default.GetHashCode(EqualityContract) * -1521134295 + EqualityComparer<KpMessagesPaymentsCommonV1Subscription>.Default.GetHashCode(@subscription);
    }

    public virtual bool Equals(SmsGetSubscriptionDetailsResponse other)
    {
        return (object)this == (object)other || (object)other != null && EqualityContract == other.EqualityContract && EqualityComparer<KpMessagesPaymentsCommonV1Subscription>.Default.Equals(@subscription, other.@subscription);
    }

    protected SmsGetSubscriptionDetailsResponse(SmsGetSubscriptionDetailsResponse original)
    {
        // Copies the reference, so the new reply and the original hold the same subscription
        // object.
        this.@subscription = original.@subscription;
    }

    public void Deconstruct(out KpMessagesPaymentsCommonV1Subscription subscription)
    {
        // Allows positional patterns such as r is SmsGetSubscriptionDetailsResponse(var s) to pull
        // out the subscription.
        subscription = this.subscription;
    }
}
}
