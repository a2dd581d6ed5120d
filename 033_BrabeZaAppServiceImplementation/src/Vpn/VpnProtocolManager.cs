/*
 * Applies the VPN protocol choice from stored parameters to the shared client. Start schedules a
 * first application, then subscribes to parameter changes and schedules again whenever protocol or
 * threat-manager settings change. Each scheduled run waits until the client leaves the
 * Uninitialized activation state. It then picks the protocols under a lock and writes them to the
 * adapter's SelectedVpnProtocols.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrabeZa.AppService.Grpc;
using BrabeZa.AppService.Implementation.Services.Parameters;
using BrabeZa.AppService.Implementation.SharedLibrary;
using BrabeZa.Common.Shared.ThreatManager;
using Microsoft.Extensions.Logging;

namespace BrabeZa.AppService.Implementation.Vpn
{
    /// <inheritdoc cref="IVpnProtocolManager"/>
    public class VpnProtocolManager : IVpnProtocolManager
    {
        private readonly ILogger<VpnProtocolManager> _logger;
        private readonly IWindowsClientAdapter _clientAdapter;
        private readonly IParameterService _parameterService;
        private readonly IThreatManagerService _threatManagerService;
        /// <summary>
        /// Serialises the scheduled runs so two of them cannot interleave their parameter reads and
        /// protocol writes; whichever takes the lock last sets the final value.
        /// </summary>
        private readonly object _setProtocolLock = new object();

        public VpnProtocolManager(
            ILogger<VpnProtocolManager> logger,
            IXcClientManager xcClientManager,
            IParameterService parameterService,
            IThreatManagerService threatManagerService)
        {
            if (xcClientManager == null)
            {
                throw new ArgumentNullException(nameof(xcClientManager));
            }

            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            // The client is fetched once, and a null client makes construction fail.
            _clientAdapter = xcClientManager.GetClient() ?? throw new Exception("XcClientManager returned null client");
            _parameterService = parameterService ?? throw new ArgumentNullException(nameof(parameterService));
            _threatManagerService = threatManagerService;
        }

        /// <inheritdoc/>
        public void Start()
        {
            // Scheduling before subscribing means protocols are applied once even if no parameter
            // ever changes.
            ScheduleSetProtocol();
            _parameterService.ParametersChanged += OnParametersChanged;
        }

        private void OnParametersChanged(IEnumerable<Parameter> parameters)
        {
            const Parameter.ParameterOneofCase tmSettings = Parameter.ParameterOneofCase.ThreatManagerSettings;
            const Parameter.ParameterOneofCase protocol = Parameter.ParameterOneofCase.Protocol;
            // A batch containing any other kinds of parameter alongside these still triggers a
            // run; a batch with neither kind is ignored.
            if (parameters.Any(p => p.ParameterCase == tmSettings || p.ParameterCase == protocol))
            {
                ScheduleSetProtocol();
            }
        }

        private void ScheduleSetProtocol()
        {
            // Protocols are chosen when the client becomes ready, from the settings current at
            // that time.
            // Applying waits until the client's activation state is known; failures are logged
            // because nothing observes the continuation's task.
            _clientAdapter.WaitForState(x => x != Xc.ActivationState.Uninitialized).ContinueWith(_ =>
                {
                    try
                    {
                        lock (_setProtocolLock)
                        {
                            // Selection happens inside the lock, so the written protocols match
                            // the parameters read in the same run.
                            SetProtocols(SelectProtocols());
                        }
                    }
                    catch (Exception e)
                    {
                        _logger.LogError(e, "Error setting VPN protocol");
                    }
                }
            );
        }

        private IEnumerable<Protocol> SelectProtocols()
        {
            var protocol = _parameterService.GetParameter(ParameterName.Protocol).Protocol;
            var tmSettings = _parameterService.GetParameter(ParameterName.ThreatManagerSettings)
                .ThreatManagerSettings;
            var isThreatManagerEnabled = _threatManagerService.IsEnabled(tmSettings);

            // With the threat manager enabled, a protocol other than OpenVPN or WireGuard is
            // replaced by both. For example, enabled with Openvpn returns [Openvpn], but enabled
            // with any other protocol returns [Openvpn, Wireguard].
            if (isThreatManagerEnabled &&
                protocol != Protocol.Openvpn &&
                protocol != Protocol.Wireguard)
            {
                return new[] { Protocol.Openvpn, Protocol.Wireguard };
            }

            // Otherwise the stored protocol is used on its own, whatever its value.
            return new[] { protocol };
        }

        private void SetProtocols(IEnumerable<Protocol> protocols)
        {
            var xcProtocol = protocols.ToXcObject();

            // The doubled braces leave a literal {@Protocol} placeholder in the interpolated
            // string, which the logger fills with xcProtocol as a structured value.
            _logger.LogInformation($"Setting shared lib protocol to {{@Protocol}}", xcProtocol);
            _clientAdapter.SelectedVpnProtocols = xcProtocol;
        }
    }
}
