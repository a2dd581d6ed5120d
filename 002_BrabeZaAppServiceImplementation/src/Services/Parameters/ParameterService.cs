/*
 * Keeps the service's parameter set in memory, loads it lazily from storage on first use and saves
 * it after every change. Reads go through GetParameterByName, which copies one field of the cached
 * Grpc.Parameters into a single-setting Parameter. Writes go through SetParameters, which applies
 * each incoming Parameter by its oneof case via UpdateParameters, saves the whole set and then
 * raises ParametersChanged on the thread pool. Both switches cover the same parameter names, so a
 * new parameter needs a case in each, and anything unmatched throws ArgumentException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BrabeZa.AppService.Grpc;
using BrabeZa.Common.Persistence;
using BrabeZa.Common.Service;
using BrabeZa.Services.Common.UIInterface;
using Microsoft.Extensions.Logging;

namespace BrabeZa.AppService.Implementation.Services.Parameters
{
    public class ParameterService : IParameterService
    {
        private readonly ILogger<ParameterService> _logger;
        private readonly IStorage<Grpc.Parameters> _storage;
        private readonly IBuildConfigurationHelper _configurationHelper;

        /// <summary>
        /// This field is not readonly because LazyInitializer.EnsureInitialized takes it by ref.
        /// The same object also guards writes in SetParameters.
        /// </summary>
        private object _parametersLock = new object();
        /// <summary>
        /// Stays null until Parameters is first read. After that, SetParameters mutates this one
        /// cached instance in place.
        /// </summary>
        private Grpc.Parameters _parameters = null;

        public ParameterService(ILogger<ParameterService> logger, IStorage<Grpc.Parameters> storage,
            IBuildConfigurationHelper configurationHelper)
        {
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _storage = storage ?? throw new ArgumentNullException(nameof(storage));
            _configurationHelper = configurationHelper;
        }

        public event Action<IEnumerable<Grpc.Parameter>> ParametersChanged;

        /// <summary>
        /// EnsureInitialized runs LoadParameters at most once under _parametersLock, even with
        /// concurrent first callers. Later reads return the cached object without taking the lock.
        /// </summary>
        private Grpc.Parameters Parameters
        {
            get
            {
                return LazyInitializer.EnsureInitialized(ref _parameters, ref _parametersLock, LoadParameters);
            }
        }

        public Parameter GetParameter(ParameterName name)
        {
            return GetParameterByName(name);
        }

        /// <summary>
        /// ToArray evaluates eagerly, so one unknown name throws ArgumentException before any
        /// result is returned.
        /// </summary>
        public IEnumerable<Parameter> GetParameters(IEnumerable<ParameterName> name)
        {
            if (name == null) throw new ArgumentNullException(nameof(name));
            return name.Select(GetParameterByName).ToArray();
        }

        public void SetParameters(IEnumerable<Grpc.Parameter> parameters)
        {
            if (parameters == null) throw new ArgumentNullException(nameof(parameters));

            // Monitor locks are reentrant, so reading Parameters here, which may itself lock
            // _parametersLock on first load, does not deadlock. If UpdateParameters throws for one
            // entry, the earlier entries are already applied in memory, but Save is skipped and no
            // event is raised.
            lock (_parametersLock)
            {
                foreach (var parameter in parameters)
                    UpdateParameters(Parameters, parameter);

                _logger.LogDebug("Saving new parameters");
                _storage.Save(Parameters);
            }

            // Handlers run on a thread-pool task after the lock is released, so SetParameters
            // returns before they finish and their exceptions never reach the caller. They receive
            // the same enumerable that was passed in, which is enumerated again if it is lazy.
            Task.Run(() =>
            {
                ParametersChanged?.Invoke(parameters);
            });
        }

        /// <summary>
        /// Each case returns a new Parameter with only the requested field set, read from the
        /// lazily loaded set. For example, ParameterName.Protocol gives a Parameter whose oneof
        /// case is Protocol.
        /// </summary>
        private Parameter GetParameterByName(ParameterName name)
        {
            switch (name)
            {
                case ParameterName.EnableSoldavel: return new Parameter
                    { EnableSoldavel = this.Parameters.EnableSoldavel };
                case ParameterName.EnableLogging: return new Parameter
                    { EnableLogging = this.Parameters.EnableLogging };
                case ParameterName.NotificationsConnectionStatus: return new Parameter
                    { NotificationsConnectionStatus = this.Parameters.NotificationsConnectionStatus };
                case ParameterName.UiAutoConnectOnLaunch: return new Parameter
                    { UiAutoConnectOnLaunch = this.Parameters.UiAutoConnectOnLaunch };
                case ParameterName.UiLaunchOnStartup: return new Parameter
                    { UiLaunchOnStartup = this.Parameters.UiLaunchOnStartup };
                case ParameterName.UiStartMinimized: return new Parameter
                    { UiStartMinimized = this.Parameters.UiStartMinimized };
                case ParameterName.UiConnectedAppQuitAction: return new Parameter
                    { UiConnectedAppQuitAction = this.Parameters.UiConnectedAppQuitAction };
                case ParameterName.UiConnectedLocationChangeAction: return new Parameter
                    { UiConnectedLocationChangeAction = this.Parameters.UiConnectedLocationChangeAction };
                case ParameterName.UiHideWhenMinimizedAction: return new Parameter
                    { UiHideWhenMinimizedAction = this.Parameters.UiHideWhenMinimizedAction };
                case ParameterName.UiSplitTunnelEnabled: return new Parameter
                    { UiSplitTunnelEnabled = this.Parameters.UiSplitTunnelEnabled };
                case ParameterName.NetworkLockEnabled: return new Parameter
                    { NetworkLockEnabled = this.Parameters.NetworkLockEnabled };
                case ParameterName.NetworkLockAllowLocal: return new Parameter
                    { NetworkLockAllowLocal = this.Parameters.NetworkLockAllowLocal };
                case ParameterName.NetworkLockDisableIpv6: return new Parameter
                    { NetworkLockDisableIpv6 = this.Parameters.NetworkLockDisableIpv6 };
                case ParameterName.LightwayCipher: return new Parameter
                    { LightwayCipher = this.Parameters.LightwayCipher };
                case ParameterName.Protocol: return new Parameter
                    { Protocol = this.Parameters.Protocol };
                default: throw new ArgumentException($"Unknown parameter name: {name}", nameof(name));
            }
        }

        /// <summary>
        /// A Parameter whose oneof case is not listed, including one with no field set, hits the
        /// default and throws ArgumentException. The logged case name shows which setting arrived.
        /// </summary>
        private void UpdateParameters(Grpc.Parameters parameters, Parameter parameter)
        {
            _logger.LogDebug($"Updating parameter: {parameter.ParameterCase}");

            switch (parameter.ParameterCase)
            {
                case Parameter.ParameterOneofCase.EnableSoldavel: parameters.EnableSoldavel = parameter.EnableSoldavel; break;
                case Parameter.ParameterOneofCase.EnableLogging: parameters.EnableLogging = parameter.EnableLogging; break;
                case Parameter.ParameterOneofCase.NotificationsConnectionStatus: parameters.NotificationsConnectionStatus = parameter.NotificationsConnectionStatus; break;
                case Parameter.ParameterOneofCase.UiAutoConnectOnLaunch: parameters.UiAutoConnectOnLaunch = parameter.UiAutoConnectOnLaunch; break;
                case Parameter.ParameterOneofCase.UiLaunchOnStartup: parameters.UiLaunchOnStartup = parameter.UiLaunchOnStartup; break;
                case Parameter.ParameterOneofCase.UiStartMinimized: parameters.UiStartMinimized = parameter.UiStartMinimized; break;
                case Parameter.ParameterOneofCase.UiConnectedAppQuitAction: parameters.UiConnectedAppQuitAction = parameter.UiConnectedAppQuitAction; break;
                case Parameter.ParameterOneofCase.UiConnectedLocationChangeAction: parameters.UiConnectedLocationChangeAction = parameter.UiConnectedLocationChangeAction; break;
                case Parameter.ParameterOneofCase.UiHideWhenMinimizedAction: parameters.UiHideWhenMinimizedAction = parameter.UiHideWhenMinimizedAction; break;
                case Parameter.ParameterOneofCase.UiSplitTunnelEnabled: parameters.UiSplitTunnelEnabled = parameter.UiSplitTunnelEnabled; break;
                case Parameter.ParameterOneofCase.NetworkLockEnabled: parameters.NetworkLockEnabled = parameter.NetworkLockEnabled; break;
                case Parameter.ParameterOneofCase.NetworkLockAllowLocal: parameters.NetworkLockAllowLocal = parameter.NetworkLockAllowLocal; break;
                case Parameter.ParameterOneofCase.NetworkLockDisableIpv6: parameters.NetworkLockDisableIpv6 = parameter.NetworkLockDisableIpv6; break;
                case Parameter.ParameterOneofCase.LightwayCipher: parameters.LightwayCipher = parameter.LightwayCipher; break;
                case Parameter.ParameterOneofCase.Protocol: parameters.Protocol = parameter.Protocol; break;
                default: throw new ArgumentException($"Unknown parameter type: {parameter}", nameof(parameter));
            }
        }

        /// <summary>
        /// Falls back to a fresh set built from the build configuration both when storage returns
        /// null and when loading throws. A missing or unreadable store therefore leads to defaults,
        /// and the load error is only logged.
        /// </summary>
        private Grpc.Parameters LoadParameters()
        {
            try
            {
                var parameters = _storage.Load();
                return parameters ?? new Grpc.Parameters(_configurationHelper.BuildConfig);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Error loading the parameters");
            }

            return new Grpc.Parameters(_configurationHelper.BuildConfig);
        }
    }
}
