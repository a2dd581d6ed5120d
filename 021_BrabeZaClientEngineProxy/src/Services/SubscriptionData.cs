/*
 * Holds subscription details as a plain mutable data object, with one derived flag telling whether
 * the subscription is an in-app purchase.
 */
using System;

using BrabeZa.Client.Engine.Dto;
namespace BrabeZa.Client.EngineProxy.Services
{
    public class SubscriptionData
    {
        public string SubscriptionId { get; set; }

        public DateTime ExpirationDate { get; set; }

        public int BillingCycle { get; set; }

        public SubscriptionStatusType Status { get; set; }

        public SubscriptionFreeTrialType SubscriptionFreeTrialType { get; set; }

        public SubscriptionPlanType PlanType { get; set; }

        public bool Renewable { get; set; }

        public bool AutoBill { get; set; }

        public bool IsLastAutoBillFailure { get; set; }

        public bool IsPasswordSet { get; set; }

        public IapType IapType { get; set; }

        /// <summary>
        /// True for every IapType other than None.
        /// </summary>
        public bool IsIap => IapType != IapType.None;
    }
}
