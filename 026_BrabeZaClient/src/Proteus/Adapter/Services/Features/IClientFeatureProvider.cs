/*
 * A feature provider whose flags come from the IFeatureProxy passed to Bind.
 */
using BrabeZa.Client.Proteus.Adapter.Transport.DataProxies;
using BrabeZa.Common.Shared.FeatureFlags;

namespace BrabeZa.Client.Proteus.Adapter.Services.Features
{
    public interface IClientFeatureProvider : IFeatureProvider
    {
        void Bind(IFeatureProxy featureProxy);
    }
}
