/*
 * An observable stream of Subscription, the type IConverter.GetSubscription builds.
 */
using System;

namespace BrabeZa.BrowserHelper.Services.Adapter.Subscriptions
{
    public interface ISubscriptionProxy
    {
        IObservable<Subscription> Subscription { get; }
    }
}
