/*
 * Wraps a list of subscriptions as a reply value. Equality, hashing and copying treat the list as
 * a reference, not as contents. Two replies match only when they hold the same list instance, not
 * merely lists with the same items. A null list and an empty list are different values: null
 * hashes as 0, an empty list hashes by identity, and the two never compare equal.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Text;
using Serialization;
using Axiom;
namespace TokenLib {
public record SmsListSubscriptionsResponse
: IEquatable<SmsListSubscriptionsResponse>
{
    private readonly List<KpMessagesPaymentsCommonV1Subscription> m_subscriptions__;

    public SmsListSubscriptionsResponse(
      List<KpMessagesPaymentsCommonV1Subscription> subscriptions
    )
    {
        // Stores the caller's list without copying it, so items the caller later adds or removes
        // show through this reply.
        this.subscriptions = subscriptions;
    }
    protected virtual Type EqualityContract
    {
        get
        {
            return typeof(SmsListSubscriptionsResponse);
        }
    }
    public List<KpMessagesPaymentsCommonV1Subscription> subscriptions {
        get { return m_subscriptions__; }
        init { m_subscriptions__ = value; }
    }

    public override string ToString()
    {
        StringBuilder stringBuilder = new StringBuilder();
        stringBuilder.Append("SmsListSubscriptionsResponse");
        stringBuilder.Append(" { ");

        if (PrintMembers(stringBuilder))
            stringBuilder.Append(' ');
        stringBuilder.Append('}');

        return stringBuilder.ToString();
    }

    protected virtual bool PrintMembers(StringBuilder builder)
    {
        RuntimeHelpers.EnsureSufficientExecutionStack();

        builder.Append("subscriptions = ");
        // List<T> inherits ToString from object, so this prints the list's type name rather than
        // its items or count.
        builder.Append((object)this.@subscriptions);

        return true;
    }

    public override int GetHashCode()
    {
        // The list hashes by identity, so changing its contents after the reply is stored in a
        // hash set does not move it.
        return EqualityComparer<Type>.Default.GetHashCode(EqualityContract) * -1521134295 + EqualityComparer<List<KpMessagesPaymentsCommonV1Subscription>>.Default.GetHashCode(@subscriptions);
    }

    public virtual bool Equals(SmsListSubscriptionsResponse other)
    {
        // Replies built from two separate lists holding the same subscriptions compare unequal.
        return (object)this == (object)other || (object)other != null && EqualityContract == other.EqualityContract && EqualityComparer<List<KpMessagesPaymentsCommonV1Subscription>>.Default.Equals(@subscriptions, other.@subscriptions);
    }

    protected SmsListSubscriptionsResponse(SmsListSubscriptionsResponse original)
    {
        // The copy shares the original's list, so changes made through either reply are seen by
        // both.
        this.@subscriptions = original.@subscriptions;
    }

    public void Deconstruct(out List<KpMessagesPaymentsCommonV1Subscription> subscriptions)
    {
        subscriptions = this.subscriptions;
    }
}
}
