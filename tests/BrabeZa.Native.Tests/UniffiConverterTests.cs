/*
 * Writes one subscription record through its generated FFI converter into a big-endian buffer and
 * reads it back. The test checks that the reader consumes exactly the written bytes. It also
 * checks that every field comes back equal, including nested items, a null amount, a non-ASCII
 * string and quoted metadata.
 */
using System.Collections.Generic;
using System.IO;
using uniffi;
using uniffi.kp_token_lib;
using Xunit;

namespace BrabeZa.Native.Tests
{
    /// <summary>
    /// The generated converters serialize a record the way the native side reads it; reading back
    /// what was written must give the same value.
    /// </summary>
    public class UniffiConverterTests
    {
        [Fact]
        public void SubscriptionSurvivesItsConverterRoundTrip()
        {
            var price = new Price("EUR", new Decimal("1299", 2));
            var subscription = new KpMessagesPaymentsCommonV1Subscription(
                "sub-1", 12, BillingPeriodUnit.PeriodUnitMonth, "cust-7", SubscriptionStatus.StatusActive,
                "2026-01-01", "2027-01-01", "2027-01-01", "2025-12-31", "2026-02-01", "",
                new List<SubscriptionItem> { new SubscriptionItem("plan-ü", ItemType.ItemTypePlan, 1, price, new Price("EUR", null), 0) },
                7, BillingPeriodUnit.PeriodUnitDay, new Dictionary<string, string> { ["tier"] = "\"gold\"" },
                AddOnType.AddonTypeDip, "parent-1");
            var converter = FfiConverterTypeKPMessagesPaymentsCommonV1Subscription.INSTANCE;

            var buffer = new MemoryStream();
            converter.Write(subscription, new BigEndianStream(buffer));
            // AllocationSize must be an upper bound on the bytes Write produces, or a buffer sized
            // by it could overflow.
            Assert.True(buffer.Length <= converter.AllocationSize(subscription));
            buffer.Position = 0;
            var stream = new BigEndianStream(buffer);
            var read = converter.Read(stream);

            // No bytes left means Read consumed exactly what Write produced.
            Assert.False(stream.HasRemaining());
            // Record equality compares the list and the dictionary by reference. Those two fields
            // are therefore taken from read here and checked by content in the lines below.
            Assert.Equal(subscription with { subscriptionItems = read.subscriptionItems, metaData = read.metaData }, read);
            Assert.Equal(subscription.subscriptionItems[0], read.subscriptionItems[0]);
            Assert.Null(read.subscriptionItems[0].amount.amount);
            Assert.Equal("\"gold\"", read.metaData["tier"]);
        }
    }
}
