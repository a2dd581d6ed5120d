/*
 * Declares the account side of the VPN: activation by code or by OEM free trial, sign-out,
 * clearing an activation error, and events that push activation-state and subscription changes; a
 * narrower interface exposes sign-out alone.
 */
using System;
using System.Threading.Tasks;
using BrabeZa.AppService.Grpc;

namespace BrabeZa.AppService.Implementation.Vpn.Account
{
    public interface IVpnAccountManager
    {
        event Action<ActivationStateReply> ActivationStateChanged;

        event Action<Subscription> SubscriptionChanged;

        ActivationStateReply CurrentActivationState { get; }

        Subscription CurrentSubscription { get; }

        ActivateReply Activate(ActivateWithCodeRequest request);

        ActivateReply Activate(ActivateWithOemFreeTrialRequest request);

        Task<bool> SignOutAsync();

        void ClearActivationError();
    }

    public interface IVpnSignOutManager
    {
        Task<bool> SignOutAsync();
    }
}
