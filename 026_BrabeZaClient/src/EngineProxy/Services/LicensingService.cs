/*
 * Defines a subscription snapshot with field-by-field value equality, and a licensing service that
 * forwards activation, free-trial, reset and web sign-in requests to an injected JSON-RPC engine
 * service. LicensingService holds only that engine reference. Most of its methods pass their
 * arguments straight through. SendWebSignInRequest instead converts the engine's reply into a
 * SendSignInLinkResponse, mapping engine error codes and turning any exception into an Unknown
 * error.
 */
using BrabeZa.Client.Engine.Dto;
using BrabeZa.Client.Engine.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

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
        /// Computed rather than stored, so it always follows IapType: any value other than None
        /// counts as an in-app purchase.
        /// </summary>
        public bool IsIap { get { return IapType != IapType.None; } }

        /// <summary>
        /// Starts as an empty dictionary, but the setter accepts null, which Equals and GetHashCode
        /// both allow for.
        /// </summary>
        public IDictionary<string, string> ExperimentBuckets { get; set; } = new Dictionary<string, string>();

        public override bool Equals(object obj)
        {
            var other = obj as SubscriptionData;
            // The as-cast gives null for other types, so those compare unequal. Buckets match when
            // they are the same reference, including both null. Otherwise both must be non-null
            // and SequenceEqual compares key-value pairs in enumeration order, so the same entries
            // enumerated in a different order count as different.
            return other != null &&
                   SubscriptionId == other.SubscriptionId &&
                   ExpirationDate == other.ExpirationDate &&
                   BillingCycle == other.BillingCycle &&
                   Status == other.Status &&
                   SubscriptionFreeTrialType == other.SubscriptionFreeTrialType &&
                   PlanType == other.PlanType &&
                   Renewable == other.Renewable &&
                   AutoBill == other.AutoBill &&
                   IsLastAutoBillFailure == other.IsLastAutoBillFailure &&
                   IsPasswordSet == other.IsPasswordSet &&
                   IapType == other.IapType &&
                   IsIap == other.IsIap &&
                   (ReferenceEquals(ExperimentBuckets, other.ExperimentBuckets) || (ExperimentBuckets != null && other.ExperimentBuckets != null && ExperimentBuckets.SequenceEqual(other.ExperimentBuckets)))
                   ;
        }

        public override int GetHashCode()
        {
            var hashCode = 1480198841;
            // Fields are folded in by multiply-and-add, which wraps on overflow in the default
            // unchecked context rather than throwing.
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(SubscriptionId);
            hashCode = hashCode * -1521134295 + ExpirationDate.GetHashCode();
            hashCode = hashCode * -1521134295 + BillingCycle.GetHashCode();
            hashCode = hashCode * -1521134295 + Status.GetHashCode();
            hashCode = hashCode * -1521134295 + SubscriptionFreeTrialType.GetHashCode();
            hashCode = hashCode * -1521134295 + PlanType.GetHashCode();
            hashCode = hashCode * -1521134295 + Renewable.GetHashCode();
            hashCode = hashCode * -1521134295 + AutoBill.GetHashCode();
            hashCode = hashCode * -1521134295 + IsLastAutoBillFailure.GetHashCode();
            hashCode = hashCode * -1521134295 + IsPasswordSet.GetHashCode();
            hashCode = hashCode * -1521134295 + IapType.GetHashCode();
            hashCode = hashCode * -1521134295 + IsIap.GetHashCode();
            // Null buckets contribute 0. Otherwise the pair hashes are summed, which does not
            // depend on enumeration order.
            hashCode = hashCode * -1521134295 + (ExperimentBuckets == null ? 0 : ExperimentBuckets.Sum(x => x.GetHashCode()));
            return hashCode;
        }

        public static bool operator ==(SubscriptionData left, SubscriptionData right)
        {
            // The static object.Equals returns true when both sides are null and false when only
            // one is null. Otherwise it calls the Equals override above.
            return Equals(left, right);
        }

        public static bool operator !=(SubscriptionData left, SubscriptionData right)
        {
            return !Equals(left, right);
        }
    }

    public class LicensingService : ILicensingService
    {
        private readonly IJsonRpcEngineService _engineService;

        public LicensingService(IJsonRpcEngineService engineService)
        {
            _engineService = engineService;
        }

        #region ILicensingService

        public void ActivateWithCode(string activationCode)
        {
            // Only a null code is rejected here; an empty string still goes to the engine.
            if (activationCode == null)
            {
                throw new ArgumentNullException(nameof(activationCode));
            }

            _engineService.Activate(new ActivateArgs() { ActivationCode = activationCode });
        }

        public Task<BrabeZa.AppService.Grpc.SignInWithWebTokenReply> ActivateWithTokenAsync(int tokenHash)
        {
            // The engine's reply is returned unchanged, without checking it.
            return _engineService.SignInWithWebTokenAsync(new SignInWithWebTokenRequestArgs() { TokenHash = tokenHash });
        }

        public void StartFreeTrial(string email, string oemManufacturer)
        {
            // oemManufacturer must not be null, because ToUpper is called on it before the engine
            // call. The upper-casing uses the current culture.
            _engineService.ActivateWithOemFreeTrial(new ActivateArgs() { Email = email, OEM = oemManufacturer.ToUpper() });
        }

        public void Reset()
        {
            _engineService.Reset();
        }

        public void ResetState()
        {
            _engineService.ResetState();
        }

        public async Task<SendSignInLinkResponse> SendWebSignInRequest(string email)
        {
            var response = new SendSignInLinkResponse();
            try
            {
                var engineResponse = await _engineService.SendWebSignInRequestAsync(new SendWebSignInRequestArgs() { Email = email });
                // Token is copied even when the reply also carries an error.
                response.Token = engineResponse.TokenHash;
                // For example, Throttled maps to EmailSignInError.Throttled. Any engine value not
                // listed here falls to Unknown.
                response.ErrorState = engineResponse.Error switch
                {
                    BrabeZa.AppService.Grpc.SendWebSignInEmailError.Throttled => EmailSignInError.Throttled,
                    BrabeZa.AppService.Grpc.SendWebSignInEmailError.BusinessUser => EmailSignInError.BusinessUser,
                    BrabeZa.AppService.Grpc.SendWebSignInEmailError.NetworkError => EmailSignInError.NetworkError,
                    BrabeZa.AppService.Grpc.SendWebSignInEmailError.InvalidEmail => EmailSignInError.InvalidEmail,
                    _ => EmailSignInError.Unknown
                };
            }
            catch
            {
                // Any exception from the call is caught, so callers never see a fault. Token keeps
                // whatever value a new SendSignInLinkResponse starts with.
                response.ErrorState = EmailSignInError.Unknown;
            }

            return response;
        }
        #endregion
    }
}
