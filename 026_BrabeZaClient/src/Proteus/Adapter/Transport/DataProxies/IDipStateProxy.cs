/*
 * Publishes the latest ready state as a boolean value observable, with a Bind call.
 */
using BrabeZa.Utils.Reactive;

namespace BrabeZa.Client.Proteus.Adapter.Transport.DataProxies
{
    public interface IDipStateProxy
    {
        IValueObservable<bool> LatestDipReadyState { get; }
        void Bind();
    }
}
