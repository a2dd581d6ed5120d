/*
 * Decides whether the packet filter may be used. IsAllowed checks only the feature flag, while
 * IsConditionMet also checks the endpoint and current parameter settings.
 */
using BrabeZa.AppService.Grpc;
using BrabeZa.AppService.Implementation.Services.Parameters;
using BrabeZa.Common.Shared.FeatureFlags;
using Xc;
using Features = BrabeZa.Common.Shared.Features;

namespace BrabeZa.AppService.Implementation.Services
{
    public class PkfService : IPkfService
    {
        private readonly IFeatureProvider _featureProvider;
        private readonly IParameterService _parameterService;

        public PkfService(IFeatureProvider featureProvider, IParameterService parameterService)
        {
            _featureProvider = featureProvider;
            _parameterService = parameterService;
        }

        public bool IsAllowed()
        {
            return _featureProvider.HasFeature(Features.PacketFilterService);
        }

        public bool IsConditionMet(IVpnEndpoint endpoint)
        {
            var isLwtpProtocol = endpoint.Protocol == VpnProtocol.Lightwayudp;
            var isObfuscated = !string.IsNullOrEmpty(endpoint.ObfsMethodName);
            // Only Disabled and FailoverOnly pass; any other split-tunnel mode makes the whole
            // check false.
            var isSplitTunnelDisabled = _parameterService.GetParameter(ParameterName.SplitTunnelMode).SplitTunnelMode
                is SplitTunnelMode.Disabled or SplitTunnelMode.FailoverOnly;
            var isTurboOn = _parameterService.GetParameter(ParameterName.EnableLightwayTurbo).EnableLightwayTurbo;

            return IsAllowed()
                   && isLwtpProtocol
                   && !isObfuscated
                   && isSplitTunnelDisabled
                   && isTurboOn;
        }
    }
}
