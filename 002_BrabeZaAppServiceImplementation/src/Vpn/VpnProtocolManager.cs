/*
 * Applies the user's DefaultProtocol parameter to the shared client adapter's selected protocols.
 * Start applies it once the adapter's activation state is no longer Unknown, then reapplies it
 * whenever the parameter changes or the account becomes Activated. Scheduled applications run on a
 * task continuation and log failures instead of throwing.
 */
using System;
using System.Linq;
using BrabeZa.AppService.Grpc;
using BrabeZa.AppService.Implementation.Services.Parameters;
using BrabeZa.AppService.Implementation.SharedLibrary;
using Microsoft.Extensions.Logging;

namespace BrabeZa.AppService.Implementation.Vpn
{
    public class VpnProtocolManager : IVpnProtocolManager
    {
        private readonly ILogger<VpnProtocolManager> _logger;
        private readonly IWindowsClientAdapter _clientAdapter;
        private readonly IParameterService _parameterService;

        public VpnProtocolManager(
            ILogger<VpnProtocolManager> logger,
            IXcClientManager xcClientManager,
            IParameterService parameterService)
        {
            if (xcClientManager is null)
            {
                throw new ArgumentNullException(nameof(xcClientManager));
            }

            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            // A null client is rejected here, so later calls can use _clientAdapter without
            // checks.
            _clientAdapter = xcClientManager.GetClient() ?? throw new Exception("XcClientManager returned null client");
            _parameterService = parameterService ?? throw new ArgumentNullException(nameof(parameterService));
        }

        /// <summary>
        /// Nothing is applied or subscribed until Start runs.
        /// </summary>
        public void Start()
        {
            ScheduleSetProtocol(_parameterService.GetParameter(ParameterName.DefaultProtocol).Protocol);
            _parameterService.ParametersChanged += OnParametersChanged;
            _clientAdapter.ActivationStateChanged += OnActivationStateChanged;
        }

        private void OnParametersChanged(System.Collections.Generic.IEnumerable<BrabeZa.AppService.Grpc.Parameter> parameters)
        {
            // Only a DefaultProtocol entry in the changed batch matters; other parameters are
            // ignored.
            var parameter = parameters.FirstOrDefault(x => x.ParameterCase == Parameter.ParameterOneofCase.DefaultProtocol);
            if (parameter != null)
            {
                ScheduleSetProtocol(parameter.Protocol);
            }
        }

        private void OnActivationStateChanged(Xc.ActivationState state, Xc.Reason reason)
        {
            // We have to change protocol to default after fully logged out and back in. This will prevent
            // bypassing a user's DefaultProtocol setting by disabling and re-enabling the VPN
            if (state == Xc.ActivationState.Activated)
            {
                // Runs synchronously on the thread that raised the event, so an exception from
                // SetProtocol reaches that caller instead of being logged.
                SetProtocol(_parameterService.GetParameter(ParameterName.DefaultProtocol).Protocol);
            }
        }

        private void ScheduleSetProtocol(Protocol protocol)
        {
            // ContinueWith without options runs after the wait task ends in any state. The
            // protocol is therefore applied once activation is known, and errors inside are
            // logged.
            _clientAdapter
                .WaitForState(x => x != Xc.ActivationState.Unknown)
                .ContinueWith(_ =>
                {
                    try
                    {
                        SetProtocol(protocol);
                    }
                    catch (Exception ex)
                    {
                        _logger.LogError(ex, "Error setting VPN protocol");
                    }
                });
        }

        private void SetProtocol(Protocol grpcValue)
        {
            // Converts the gRPC enum to the shared library's protocol value before assigning it.
            var protocol = grpcValue.ToXcObject();
            _logger.LogInformation($"Setting shared lib protocol to {protocol}");
            _clientAdapter.SelectedVpnProtocols = protocol;
        }
    }
}
