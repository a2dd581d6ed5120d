/*
 * Subscription contract raising property-change notifications, offering current subscription data,
 * a refreshed fetch and URL data; also names in-app purchase platforms.
 */
using BrabeZa.Utils.Reactive;
using System.ComponentModel;

namespace BrabeZa.Client.EngineProxy.Services
{
    public interface ISubscriptionService : INotifyPropertyChanged
    {
        SubscriptionData Subscription { get; }

        SubscriptionData GetUpdatedSubscriptionInfo();

        UrlData GetUrlData();
    }

    public enum IapType
    {
        None,
        IOs,
        Android,
        Unknown,
        Stripe
    }
}
