/*
 * Forwards connect, disconnect and retry requests to the JSON-RPC engine and exposes its
 * connection-progress events as OperationProgress values. Connect also stores the chosen location
 * in the locations service unless the call is a location change. Disconnect also publishes a
 * DisconnectRequestedEvent through the event aggregator. DisconnectAndQuit only sends the engine
 * call, on a thread-pool task.
 */
using System;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Caliburn.Micro;
using Common.Logging;
using BrabeZa.Client.Engine;
using BrabeZa.Client.Engine.Dto;
using BrabeZa.Client.Engine.Services;
using BrabeZa.Common.Shared.Extensions;
using BrabeZa.Utils;
using ILog = Common.Logging.ILog;
using LogManager = Common.Logging.LogManager;
using Location = BrabeZa.Client.Engine.Services.Location;

namespace BrabeZa.Client.EngineProxy.Services
{
    public class VpnService : IVpnService
    {
        private readonly IJsonRpcEngineService _engineService;
        private readonly ILocationsService _locationsService;
        private readonly IPreferencesService _prefsService;
        private readonly IEventAggregator _eventAggregator;
        private static readonly ILog Log = LogManager.GetLogger<VpnService>();

        public VpnService(IJsonRpcEventsListener listener, IJsonRpcEngineService engineService,
            ILocationsService locationsService, IPreferencesService prefsService, IEventAggregator eventAggregator)
        {
            _engineService = engineService;
            _locationsService = locationsService;
            _prefsService = prefsService;
            _eventAggregator = eventAggregator;

            // This subscription only writes debug logs. ConnectionProgress below listens to the
            // same event name separately.
            listener.ListenTo("ConnectionProgressChanged").Subscribe(x =>
            {
                Log.Debug(h => h("[ConnectionProgress]: Handling {0}", x.ToJson()));
            });
            // Percentage is the engine's Progress cast to int. The other fields are copied
            // unchanged, and CatchHandleIgnore from the shared utilities wraps the stream.
            ConnectionProgress = listener.ListenTo("ConnectionProgressChanged")
                .Select(x =>
                {
                    var data = x.ConnectionProgressData;
                    return new OperationProgress()
                    {
                        Percentage = (int)data.Progress,
                        Stage = data.Stage,
                        CurrentLocation = data.CurrentLocation,
                        SlowConnectAttempts = data.SlowConnectAttempts
                    };
                }).CatchHandleIgnore();
        }

        /// <summary>
        /// Throws on a null location before any state changes. When changeLocation is true,
        /// SelectedLocation is left as it is and only the engine receives the new location. auto is
        /// passed on as IsAutoConnect.
        /// </summary>
        public void Connect(Location selectedLocation, bool recommendedOnly = false /*Currently not providing any API*/, bool changeLocation = false, bool auto = false)
        {
            if (selectedLocation == null)
            {
                throw new ArgumentNullException(nameof(selectedLocation));
            }

            if (!changeLocation)
            {
                // If we are asking engine to change our location don't update our selected location
                _locationsService.SelectedLocation = selectedLocation;
            }

            var args = new ConnectArgs
            {
                IsAutoConnect = auto,
                Location = selectedLocation,
            };

            _engineService.Connect(args);
        }

        public void Disconnect()
        {
            _engineService.Disconnect();
            // The event is published only after the engine call returns, so it is skipped if
            // Disconnect throws.
            _eventAggregator.PublishOnUIThreadAsync(new DisconnectRequestedEvent());
        }

        public void DisconnectAndQuit()
        {
            // The task is not awaited, so this method returns at once, and any exception from the
            // engine call stays in that task.
            Task.Run(() => 
            {
                _engineService.Disconnect();
            });
        }

        public void RetryConnect()
        {
            _engineService.RetryConnect();
        }

        /// <summary>
        /// Automatic maps to null. Any other protocol becomes its enum name in lower case, using
        /// the current culture.
        /// </summary>
        internal static string GetProtocolString(VpnProtocol protocol)
        {
            return protocol == VpnProtocol.Automatic
                ? null
                : protocol.ToString().ToLower();
        }

        public IObservable<OperationProgress> ConnectionProgress { get; }
    }
}
