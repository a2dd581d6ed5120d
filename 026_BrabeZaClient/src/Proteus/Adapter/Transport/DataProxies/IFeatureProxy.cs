/*
 * Publishes the current collection of shared Feature entries as a value observable.
 */
using Core = BrabeZa.Common.Shared;
using BrabeZa.Utils.Reactive;
using System.Collections.Generic;

namespace BrabeZa.Client.Proteus.Adapter.Transport.DataProxies
{
    public interface IFeatureProxy
    {
        IValueObservable<IEnumerable<Core.Feature>> Features { get; }
        
    }
}
