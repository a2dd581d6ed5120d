/*
 * Fetches engine status on demand and republishes each successful result to observers. A one-item
 * replay subject keeps the latest status so new subscribers receive it at once, and the public
 * stream delivers it on the sync context's default scheduler. A failed fetch returns null and
 * publishes nothing, so observers keep the previous status.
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
        private static readonly ILog Log = LogManager.GetLogger<StatusService>();

        private readonly IJsonRpcEngineService _rpcService;
        private readonly ReplaySubject<StatusReply> _status = new ReplaySubject<StatusReply>(1);

        public StatusService(IJsonRpcEngineService rpcService, ISyncContext syncContext)
        {
            _rpcService = rpcService ?? throw new ArgumentNullException(nameof(rpcService));

            Status = _status.ObserveOn(syncContext.DefaultScheduler);
        }

        public IObservable<StatusReply> Status { get; }

        public StatusReply GetStatus(bool logError = true)
        {
            try
            {
                var status = _rpcService.GetStatus();
                _status.OnNext(status);
                return status;
            }
            catch (Exception ex)
            {
                // When logError is false the failure is silent apart from the null result.
                if (logError)
                {
                    Log.Error(h => h($"{nameof(GetStatus)}: Error getting status, assuming we're unavailable"), ex);
                }

                return null;
            }
        }
    }
}
