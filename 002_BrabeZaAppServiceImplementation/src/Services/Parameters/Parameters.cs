/*
 * Holds app settings with their defaults. The network lock, its local-network allowance and IPv6
 * disabling start on, EnableSoldavel starts off, and logging starts on only for Debug or Alpha
 * builds. The remaining settings keep their type defaults until set.
 */
using BrabeZa.Common.Service;
using BrabeZa.AppService.Grpc;
using Grpc.Core;

namespace BrabeZa.AppService.Implementation.Services.Parameters
{
    public class Parameters
    {
        public bool EnableSoldavel { get; set; } = false;
        public bool NetworkLockEnabled { get; set; } = true;
        public bool NetworkLockAllowLocal { get; set; } = true;
        public bool NetworkLockDisableIpv6 { get; set; } = true;
        public bool EnableLogging { get; set; }
        public bool NotificationsConnectionStatus { get; set; }
        public bool UiAutoConnectOnLaunch { get; set; }
        public bool UiLaunchOnStartup { get; set; }
        public bool UiStartMinimized { get; set; }
        public UiAction UiConnectedAppQuitAction { get; set; }
        public UiAction UiConnectedLocationChangeAction { get; set; }
        public UiAction UiHideWhenMinimizedAction { get; set; }
        public bool UiSplitTunnelEnabled { get; set; }
        public LightwayCipherParameter LightwayCipher { get; set; }
        public Protocol Protocol { get; set; }

        public Parameters(BuildConfiguration buildConfiguration)
        {
            InitializeDefaultValues(buildConfiguration);
        }

        private void InitializeDefaultValues(BuildConfiguration buildConfiguration)
        {
            // Every other build configuration starts with logging off.
            EnableLogging = buildConfiguration == BuildConfiguration.Debug || buildConfiguration == BuildConfiguration.Alpha;
        }
    }
}
