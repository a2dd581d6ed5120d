/*
 * Builds the fixed set of default values for the app's settings, one Parameter message per
 * setting, each with exactly one field of its oneof set. The list is created on the first read of
 * Parameters, sorted by ParameterCase and cached, so every later caller receives the same array
 * and the same Parameter instances. Only the logging default depends on the build configuration;
 * every other value is a constant. ParameterService merges this set under the stored values and
 * passes it to SetParameters when settings are reset.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrabeZa.AppService.Grpc;
using BrabeZa.Common.Shared;
using BrabeZa.Common.Shared.BuildConfig;
using Google.Protobuf.WellKnownTypes;

namespace BrabeZa.AppService.Implementation.Services.Parameters
{
    internal class DefaultParametersProvider : IDefaultParametersProvider
    {
        /// <summary>
        /// Lazy with its default thread-safety mode runs the factory at most once, even if several
        /// threads read Parameters for the first time together, and then returns the same array to
        /// all of them.
        /// </summary>
        private readonly Lazy<IReadOnlyCollection<Parameter>> _parameters;

        /// <summary>
        /// Only stores the factory. The configuration helper is first read when Parameters is, not
        /// here, and the lambda keeps it captured until then.
        /// </summary>
        public DefaultParametersProvider(
            IBuildConfigurationHelper configurationHelper)
        {
            _parameters = new Lazy<IReadOnlyCollection<Parameter>>(() =>
            {
                // Each entry sets a different oneof case. LoadParameters looks up PkfTunnels in
                // this array with Single, which throws if that case appears twice or not at all.
                // The unions by case in ParameterService keep only the first entry for each case.
                return new[]
                    {
                            new Parameter
                    {
                        // Logging defaults to on only when IsDebug or IsQaRelease is true. For
                        // example, a debug build yields EnableLogging = true, and a build where
                        // both flags are false yields false. VpnDiagnosticsService applies this
                        // value to its diagnostic logger at startup.
                        EnableLogging = configurationHelper.IsDebug || configurationHelper.IsQaRelease
                    },
                            new Parameter
                    {
                        EnableSoldavel = false
                    },
                            new Parameter
                    {
                        LightwayCipher = LightwayCipherParameter.Aes256
                    },
                            new Parameter
                    {
                        NetworkLockAllowLocal = true
                    },
                            new Parameter
                    {
                        NetworkLockDisableIpv6 = false
                    },
                            new Parameter
                    {
                        NetworkLockEnabled = true
                    },
                            new Parameter
                    {
                        NotificationsConnectionStatus = true
                    },
                            new Parameter
                    {
                        Protocol = Protocol.LightwayUdp
                    },
                            new Parameter
                    {
                        SplitTunnelApplications = new SplitTunnelApplications()
                    },
                            new Parameter
                    {
                        SplitTunnelMode = SplitTunnelMode.Disabled
                    },
                            new Parameter
                    {
                        UiAutoConnectOnLaunch = false
                    },
                            new Parameter
                    {
                        UiConnectedAppQuitAction = UiAction.Ask
                    },
                            new Parameter
                    {
                        UiConnectedLocationChangeAction = UiAction.Ask
                    },
                            new Parameter
                    {
                        UiHideWhenMinimizedAction = UiAction.Ask
                    },
                            new Parameter
                    {
                        UiLaunchOnStartup = false
                    },
                            new Parameter
                    {
                        UiStartMinimized = false
                    },
                            new Parameter
                    {
                        LastActivated = new DateTime(0, DateTimeKind.Utc).ToTimestamp()
                    },
                            new Parameter
                    {
                        UiPasswordManagerNotificationActivated = false
                    },
                            new Parameter
                    {
                        ClientAutoUpdateEnabled = true
                    },
                            new Parameter
                    {
                        EnableThreatManager = false
                    },
                            new Parameter
                    {
                        ThreatManagerSettings = new ThreatManagerSettings()
                    },
                            new Parameter
                    {
                        EnableLightwayTurbo = false
                    },
                            new Parameter
                    {
                        PkfTunnels = 1
                    },
                            new Parameter
                    {
                        UiPasswordManagerPromo = new NotificationData
                        {
                            LastShown = Timestamp.FromDateTime(new DateTime(0, DateTimeKind.Utc)),
                            ShownTimes = 0
                        }
                    },
                            new Parameter
                    {
                        UiPasswordManagerBump = new NotificationData
                        {
                            LastShown = Timestamp.FromDateTime(new DateTime(0, DateTimeKind.Utc)),
                            ShownTimes = 0
                        }
                    },
                            new Parameter
                    {
                        UiPasswordManagerToast = new NotificationData
                        {
                            LastShown = Timestamp.FromDateTime(new DateTime(0, DateTimeKind.Utc)),
                            ShownTimes = 0
                        }
                    },
                            new Parameter
                    {
                        UiSendDiagnosticConnectionErrorsAction = UiAction.Ask
                    },
                            new Parameter
                    {
                        EnableSendConnectionErrors = false
                    },
                            new Parameter
                    {
                        EnableSystrayNotifications = true
                    }
                    }
                    .OrderBy(x => x.ParameterCase)
                    .ToArray();
            });
        }

        /// <summary>
        /// Reading this property triggers the one-time build and sort. Callers get the cached array
        /// itself, and its Parameter objects are mutable. A change made to one of them, as
        /// LoadParameters does to PkfTunnels, is seen by every later reader, including
        /// ResetParameters.
        /// </summary>
        public IReadOnlyCollection<Parameter> Parameters => _parameters.Value;
    }
}
