/*
 * Splits the event stream from the base JSON-RPC listener by client id. Events carrying another
 * client's id are logged as warnings and dropped. Only events matching this listener's ClientId
 * reach subscribers.
 */
using System;
using System.Reactive.Linq;
using Common.Logging;
using BrabeZa.Client.EngineProxy.Transport;
using BrabeZa.Client.Engine;
using BrabeZa.Client.Engine.Dto;
using BrabeZa.Utils;
using BrabeZa.Utils.Services.Random;

namespace BrabeZa.Client.EngineProxy
{
    public class JsonRpcEventsListener : JsonRpcEventsListener<Event>, IJsonRpcEventsListener
    {
        private static readonly ILog Log = LogManager.GetLogger<JsonRpcEventsListener>();

        protected override IObservable<Event> ExposeListenerEvents()
        {
            var exposeListenerEvents = base.ExposeListenerEvents();

            // This warning subscription starts as soon as the method runs, whether or not anyone
            // subscribes to the returned stream, and its handle is not kept.
            exposeListenerEvents
                .Where(x => x.ClientId != ClientId)
                .Subscribe(x => Log.Warn(h => h("Invalid client_id, dicarding: id={0} client_id={1} type={2}",
                    x.Id, x.ClientId, x.Name)));

            // Each matching event is debug-logged with its data serialized to JSON before being
            // fired.
            return exposeListenerEvents
                .Where(x => x.ClientId == ClientId)
                .DebugLog(Log, (h, x) => h("[ExposeListenerEvents]: Firing event id={0} type={1} data={2}",
                    x.Id, x.Name, x.Data.ToJson()));
        }

        /// <summary>
        /// All dependencies go unchanged to the generic base listener.
        /// </summary>
        public JsonRpcEventsListener(IJsonRpcEngineService engine, ISequentialListener listener, ISyncContext syncContext, IRandomizer randomizer) : base(engine, listener, syncContext, randomizer)
        {
        }
    }
}
