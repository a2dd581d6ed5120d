using BrabeZa.AppService.Grpc;

namespace BrabeZa.BrowserHelper.Services.Adapter
{
    public partial class Converter
    {
        /// <summary>
        /// Subscription data counts only in the states GetSubscriptionStatus maps to a status.
        /// </summary>
        private static bool CanHaveSubscription(ActivationStateReply.Types.ActivationState activationState)
        {
            return activationState == ActivationStateReply.Types.ActivationState.Activated ||
                   activationState == ActivationStateReply.Types.ActivationState.LicenseRevoked ||
                   activationState == ActivationStateReply.Types.ActivationState.SubscriptionExpired;
        }
    }
}
