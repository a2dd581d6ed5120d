/*
 * A read-only view of the user's subscription: its id, whether it is a business account, billing
 * cycle, expiry, renewal and auto-bill flags, payment method, in-app purchase transaction ids, and
 * referral and website links.
 */
using System;
using System.Collections.Generic;

namespace Xc {

public interface ISubscription
{
	public ulong Id { get; }

	public bool IsBusiness { get; }

	public int BillingCycle { get; }

	public DateTime Expiry { get; }

	public bool IsSatisfied { get; }

	public bool IsRenewable { get; }

	public bool IsAutoBill { get; }

	public string ReferralDashboardUrl { get; }

	public string ReferralUrl { get; }

	public string WebsiteUrl { get; }

	public FreeTrialStatus FreeTrialStatus { get; }

	public string LastInAppPurchaseTransactionId { get; }
	public string OriginalInAppPurchaseTransactionId { get; }

	public bool IsUsingInAppPurchase { get; }
	public bool IsLastAutoBillFailure { get; }

	public bool IsPasswordSet { get; }

	public PaymentMethod CurrentPaymentMethod { get; }

	/// <summary>
	/// Experiments is a string-to-string map; GetExperiment takes a single key.
	/// </summary>
	public IDictionary<string, string> Experiments { get; }

	public string GetExperiment(string key);
}

}
