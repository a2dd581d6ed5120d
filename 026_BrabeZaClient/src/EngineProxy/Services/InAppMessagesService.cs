/*
 * Forwards each in-app message list raised by the event sink into a replay subject that keeps only
 * the latest list, so a late subscriber gets the most recent list at once. Nothing flows until
 * Bind is called, because the constructor does not call it.
 */
using System;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Common.Logging;
using BrabeZa.AppService.Grpc;
using BrabeZa.Common.Shared.Extensions;
using BrabeZa.Utils;

namespace BrabeZa.Client.EngineProxy.Services
{
    public class InAppMessagesService : NotifyPropertyChangedBase, IInAppMessagesService
    {
        private static readonly ILog Log = LogManager.GetLogger<InAppMessagesService>();
        private readonly IAppServiceEventSink _eventSink;

        public InAppMessagesService(IAppServiceEventSink eventSink)
        {
            _eventSink = eventSink ?? throw new ArgumentNullException(nameof(eventSink));
            Messages = new ReplaySubject<System.Collections.Generic.IEnumerable<InAppMessage>>(1);
        }

        public ReplaySubject<System.Collections.Generic.IEnumerable<InAppMessage>> Messages { get; }
        
        /// <summary>
        /// Interface callers see the subject only as an IObservable, so they can subscribe but
        /// cannot push values.
        /// </summary>
        System.IObservable<System.Collections.Generic.IEnumerable<InAppMessage>> IInAppMessagesService.Messages => Messages;

        public void Bind()
        {
            // The subscription is not stored. Each call to Bind attaches another handler, and each
            // event would then be forwarded once per call.
            System.Reactive.Linq.Observable
                .FromEvent<GetInAppMessagesReply>(x => _eventSink.InAppMessagesChanged += x,
                    x => _eventSink.InAppMessagesChanged -= x)
                .Select(x => x.Messages)
                .Do(x =>  Log.Debug($"Received in-app messages: {x.ToJson()}"))
                .Subscribe(Messages);
        }
    }
}
