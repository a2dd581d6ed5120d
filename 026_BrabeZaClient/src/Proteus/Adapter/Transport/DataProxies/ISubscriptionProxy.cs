/*
 * Gives the engine's subscription as an observable value; the alias picks that type.
 */
using BrabeZa.Utils.Reactive;
using Subscription = BrabeZa.Client.Engine.Dto.Subscription;

namespace BrabeZa.Client.Proteus.Adapter.Transport.DataProxies
{
    public interface ISubscriptionProxy
    {
        IValueObservable<Subscription> Subscription { get; }
    }
}
