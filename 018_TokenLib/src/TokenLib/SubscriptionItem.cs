/*
 * Describes one line of a subscription: an item price id, an item type, a quantity, a unit price,
 * an amount and a free quantity. The constructor stores values exactly as given and checks
 * nothing. Amount is not computed from quantity times unitPrice, and freeQuantity is not bounded
 * by quantity. Price compares by value, so items built from separate but equal Price objects are
 * equal and hash alike. ToString nests each Price's own text inside the item's text.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Text;
using Serialization;
using Axiom;
namespace TokenLib {
public record SubscriptionItem
: IEquatable<SubscriptionItem>
{
    private readonly string m_itemPriceId__;
    private readonly ItemType m_itemType__;
    /// <summary>
    /// UInt32 limits the quantity to 0 through 4294967295, so negative counts cannot be stored.
    /// </summary>
    private readonly UInt32 m_quantity__;
    private readonly Price m_unitPrice__;
    /// <summary>
    /// A separate total price: for example, quantity 3 with unitPrice 2.00 may sit beside any
    /// amount, because nothing here ties the three together.
    /// </summary>
    private readonly Price m_amount__;
    private readonly UInt32 m_freeQuantity__;

    public SubscriptionItem(
      string itemPriceId,
      ItemType itemType,
      UInt32 quantity,
      Price unitPrice,
      Price amount,
      UInt32 freeQuantity
    )
    {
        this.itemPriceId = itemPriceId;
        this.itemType = itemType;
        this.quantity = quantity;
        this.unitPrice = unitPrice;
        this.amount = amount;
        this.freeQuantity = freeQuantity;
    }
    protected virtual Type EqualityContract
    {
        get
        {
            return typeof(SubscriptionItem);
        }
    }
    public string itemPriceId {
        get { return m_itemPriceId__; }
        init { m_itemPriceId__ = value; }
    }

    public ItemType itemType {
        get { return m_itemType__; }
        init { m_itemType__ = value; }
    }

    public UInt32 quantity {
        get { return m_quantity__; }
        init { m_quantity__ = value; }
    }

    public Price unitPrice {
        get { return m_unitPrice__; }
        init { m_unitPrice__ = value; }
    }

    public Price amount {
        get { return m_amount__; }
        init { m_amount__ = value; }
    }

    public UInt32 freeQuantity {
        get { return m_freeQuantity__; }
        init { m_freeQuantity__ = value; }
    }

    public override string ToString()
    {
        StringBuilder stringBuilder = new StringBuilder();
        stringBuilder.Append("SubscriptionItem");
        stringBuilder.Append(" { ");

        if (PrintMembers(stringBuilder))
            stringBuilder.Append(' ');
        stringBuilder.Append('}');

        return stringBuilder.ToString();
    }

    protected virtual bool PrintMembers(StringBuilder builder)
    {
        // Printing recurses into both Price members, and this check throws before the stack is
        // exhausted.
        RuntimeHelpers.EnsureSufficientExecutionStack();

        builder.Append("itemPriceId = ");
        builder.Append((object)this.@itemPriceId);
        builder.Append(", itemType = ");
        // The item type is written through its own ToString.
        builder.Append(this.@itemType.ToString());
        builder.Append(", quantity = ");
        builder.Append(this.@quantity.ToString());
        builder.Append(", unitPrice = ");
        // Nested output looks like "unitPrice = Price { currency = USD, amount = 2.00 }". A null
        // price appends nothing.
        builder.Append((object)this.@unitPrice);
        builder.Append(", amount = ");
        builder.Append((object)this.@amount);
        builder.Append(", freeQuantity = ");
        builder.Append(this.@freeQuantity.ToString());

        return true;
    }

    public override int GetHashCode()
    {
        // Folds seven terms from left to right. It starts from the contract hash; then, for
        // itemPriceId, itemType, quantity, unitPrice, amount and freeQuantity in turn, it
        // multiplies by -1521134295 and adds that field's hash. Reordering the fields changes
        // every item's hash.
        return (((((EqualityComparer<Type>.Default.GetHashCode(EqualityContract) * -1521134295 + EqualityComparer<string>.Default.GetHashCode(@itemPriceId)) * -1521134295 + EqualityComparer<ItemType>.Default.GetHashCode(@itemType)) * -1521134295 + EqualityComparer<UInt32>.Default.GetHashCode(@quantity)) * -1521134295 + EqualityComparer<Price>.Default.GetHashCode(@unitPrice)) * -1521134295 + EqualityComparer<Price>.Default.GetHashCode(@amount)) * -1521134295 + EqualityComparer<UInt32>.Default.GetHashCode(@freeQuantity);
    }

    public virtual bool Equals(SubscriptionItem other)
    {
        // Fields are compared in declaration order, and the check stops at the first mismatch.
        // Prices go through Price.Equals, so both currency and amount must match; an amount of
        // 2.0m equals 2.00m.
        return (object)this == (object)other || (object)other != null && EqualityContract == other.EqualityContract && EqualityComparer<string>.Default.Equals(@itemPriceId, other.@itemPriceId) && EqualityComparer<ItemType>.Default.Equals(@itemType, other.@itemType) && EqualityComparer<UInt32>.Default.Equals(@quantity, other.@quantity) && EqualityComparer<Price>.Default.Equals(@unitPrice, other.@unitPrice) && EqualityComparer<Price>.Default.Equals(@amount, other.@amount) && EqualityComparer<UInt32>.Default.Equals(@freeQuantity, other.@freeQuantity);
    }

    protected SubscriptionItem(SubscriptionItem original)
    {
        this.@itemPriceId = original.@itemPriceId;
        this.@itemType = original.@itemType;
        this.@quantity = original.@quantity;
        // The copy shares the same Price objects. Price has only init setters, so neither item can
        // alter a shared price after it is built.
        this.@unitPrice = original.@unitPrice;
        this.@amount = original.@amount;
        this.@freeQuantity = original.@freeQuantity;
    }

    /// <summary>
    /// The outputs follow the constructor's order, so var (id, type, qty, unit, total, free) = item
    /// unpacks every field.
    /// </summary>
    public void Deconstruct(out string itemPriceId, out ItemType itemType, out UInt32 quantity, out Price unitPrice, out Price amount, out UInt32 freeQuantity)
    {
        itemPriceId = this.itemPriceId;
        itemType = this.itemType;
        quantity = this.quantity;
        unitPrice = this.unitPrice;
        amount = this.amount;
        freeQuantity = this.freeQuantity;
    }
}
}
