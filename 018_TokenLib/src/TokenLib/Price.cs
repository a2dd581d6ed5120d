/*
 * Holds a currency code and a decimal amount as one immutable value, with field-by-field equality,
 * hashing and text output. Equals and GetHashCode both use EqualityContract and the same two
 * fields, so equal prices always hash alike. ToString passes a builder to PrintMembers, which
 * writes the fields.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Text;
using Serialization;
using Axiom;
namespace TokenLib {
public record Price
: IEquatable<Price>
{
    private readonly string m_currency__;
    private readonly Decimal m_amount__;

    public Price(
      string currency,
      Decimal amount
    )
    {
        this.currency = currency;
        this.amount = amount;
    }
    /// <summary>
    /// Equals and GetHashCode both use this type, so a derived type that returns a different type
    /// is never equal to a plain Price, even when both fields match.
    /// </summary>
    protected virtual Type EqualityContract
    {
        get
        {
            return typeof(Price);
        }
    }
    public string currency {
        get { return m_currency__; }
        init { m_currency__ = value; }
    }

    public Decimal amount {
        get { return m_amount__; }
        init { m_amount__ = value; }
    }

    public override string ToString()
    {
        StringBuilder stringBuilder = new StringBuilder();
        stringBuilder.Append("Price");
        stringBuilder.Append(" { ");

        // PrintMembers always returns true, so a space always comes before the brace, e.g. "Price
        // { currency = USD, amount = 9.99 }".
        if (PrintMembers(stringBuilder))
            stringBuilder.Append(' ');
        stringBuilder.Append('}');

        return stringBuilder.ToString();
    }

    protected virtual bool PrintMembers(StringBuilder builder)
    {
        // Throws InsufficientExecutionStackException rather than overflowing the stack when nested
        // records are printed very deeply.
        RuntimeHelpers.EnsureSufficientExecutionStack();

        builder.Append("currency = ");
        // A null currency appends nothing, giving "currency = , amount = 5". The amount prints
        // with its scale, so 1.0m and 1.00m print differently even though Equals treats them as
        // equal.
        builder.Append((object)this.@currency);
        builder.Append(", amount = ");
        builder.Append((object)this.@amount);

        return true;
    }

    public override int GetHashCode()
    {
        // Starts from the contract's hash, then multiplies by -1521134295 and adds each field's
        // hash; a null currency adds 0.
        return (EqualityComparer<Type>.Default.GetHashCode(EqualityContract) * -1521134295 + EqualityComparer<string>.Default.GetHashCode(@currency)) * -1521134295 + EqualityComparer<Decimal>.Default.GetHashCode(@amount);
    }

    public virtual bool Equals(Price other)
    {
        // The same reference matches at once and null never matches; otherwise the contract and
        // both fields must be equal.
        return (object)this == (object)other || (object)other != null && EqualityContract == other.EqualityContract && EqualityComparer<string>.Default.Equals(@currency, other.@currency) && EqualityComparer<Decimal>.Default.Equals(@amount, other.@amount);
    }

    protected Price(Price original)
    {
        this.@currency = original.@currency;
        this.@amount = original.@amount;
    }

    public void Deconstruct(out string currency, out Decimal amount)
    {
        currency = this.currency;
        amount = this.amount;
    }
}
}
