/*
 * Fetches engine status on demand and republishes each successful reply through Status, which
 * replays the latest one to new subscribers on the sync context's default scheduler. Failed
 * fetches return null and publish nothing.
 */
using System;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Common.Logging;
using BrabeZa.Client.Engine;
using BrabeZa.Client.Engine.Dto;

namespace BrabeZa.Client.EngineProxy
{
    public class StatusService : IStatusService
    {
        private readonly IJsonRpcEngineService _rpcService;
        /// <summary>
        /// With a buffer of one, a late subscriber to Status receives only the most recent reply.
        /// </summary>
        private readonly ReplaySubject<StatusReply> _status = new ReplaySubject<StatusReply>(1);

        private static readonly ILog Log = LogManager.GetLogger<StatusService>();

        public StatusService(
            IJsonRpcEngineService rpcService,
            ISyncContext syncContext)
        {
            _rpcService = rpcService ?? throw new ArgumentNullException(nameof(rpcService));

            Status = _status.ObserveOn(syncContext.DefaultScheduler);
        }

        public IObservable<StatusReply> Status { get; }

        public StatusReply GetStatus(bool logError = true)
        {
            try
            {
                var status = _rpcService.GetStatus(new StatusArgs {RecentConnections = false});
                // Published before returning, so observers see the reply even when the caller
                // ignores the result.
                _status.OnNext(status);

                return status;
            }
            catch (Exception ex)
            {
                if (logError)
                {
                    Log.Error(h => h("GetStatus: Error getting status, assuming we're unavailable"), ex);
                }
                return null;
            }
        }
    }
}
