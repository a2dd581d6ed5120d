/*
 * Keeps an observable list of in-app messages fetched from the engine. The list is refreshed once
 * when the application status first becomes active, and again on each MessagesUpdated JSON-RPC
 * event that arrives while the status is active. Both triggers are merged into one pipeline that
 * calls GetMessages synchronously and pushes usable results into the Messages subject. A separate
 * subscription caches the latest status in a field, which both the event filter and the exception
 * filter in GetMessages read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Common.Logging;
using BrabeZa.Client.Engine;
using BrabeZa.Client.Engine.Dto;
using BrabeZa.Client.Engine.Entities;
using BrabeZa.Client.Engine.Errors;
using BrabeZa.Client.Engine.Services;
using BrabeZa.Utils;

namespace BrabeZa.Client.EngineProxy.Services
{
    public class InAppMessagesService : NotifyPropertyChangedBase, IInAppMessagesService
    {
        public InAppMessagesService(IJsonRpcEventsListener listener, IJsonRpcEngineService engineService, IApplicationCoreService coreService)
        {
            _engineService = engineService;
            // Seeded with an empty array so subscribers receive a value at once, before any fetch
            // finishes.
            Messages       = new BehaviorSubject<IList<IMessage>>(new IMessage[] { });

            coreService.StatusChanges.Subscribe(x => _applicationStatus = x.Status);

            // FirstAsync completes after the first active status, so this trigger fires at most
            // once; later refreshes come only from engine events.
            var initialStatusReached = coreService.StatusChanges
                                                  .FirstAsync(x => x.Status.IsActive())
                                                  .Select(_ => Unit.Default)
                                                  .Do(_ =>
                                                      {
                                                          Log.Debug(h => h("Initial status reached, updating messages"));
                                                      });

            var messagesUpdatedNotification = JsonRpcEventsListenerHelper.ListenTo(listener, "MessagesUpdated")
                                                                         .Where(x => _applicationStatus.IsActive())
                                                                         .Select(_ => Unit.Default)
                                                                         .Do(_ =>
                                                                             {
                                                                                 Log.Debug(h => h("MessagesUpdated event raised, updating messages"));
                                                                             });

            // Results flagged by IsNullOrEmpty, such as the null from a failed fetch, are dropped,
            // so subscribers keep the last list they received. An exception escaping GetMessages
            // is logged by the error handler and ends this subscription.
            initialStatusReached.Merge(messagesUpdatedNotification)
                                .Select(_ => GetMessages())
                                .Where(msg => !msg.IsNullOrEmpty())
                                .Subscribe(msg => Messages.OnNext(msg),
                                           ex => Log.Error(h => h("Error on updating messages"), ex));
        }

        public BehaviorSubject<IList<IMessage>> Messages { get; }

        /// <summary>
        /// Callers using the interface see only an observable; the concrete type exposes the
        /// subject itself.
        /// </summary>
        IObservable<IList<IMessage>> IInAppMessagesService.Messages => Messages;

        private IList<IMessage> GetMessages()
        {
            IList<Message> messages;
            try
            {
                messages = _engineService.GetMessages()?.Messages;
            }
            catch (XvEngineException) when (!_applicationStatus.IsActive())
            {
                // Reached when the status left the active state during the call. This clause comes
                // before the general catch, so such failures are logged at debug level rather than
                // as errors.
                Log.Debug(h => h("GetMessages cannot get messages because the status has changed during the call"));
                return null;
            }
            catch (XvEngineException ex)
            {
                Log.Error(h => h("GetMessages failed to get messages from the engine"), ex);
                return null;
            }

            if (messages == null)
            {
                Log.Warn(h => h("GetMessages returned null"));
                return null;
            }

            if (!messages.Any())
            {
                Log.Warn(h => h("GetMessages returned no messages"));
                return new List<IMessage>();
            }

            // Keeps a message if it has a body or a button. For example, three messages where one
            // has neither give a result of two and trigger the debug log below.
            var result = messages.Where(x => !string.IsNullOrEmpty(x.MessageBody) || !string.IsNullOrEmpty(x.Button))
                                 .ToList();

            if (result.Count < messages.Count)
            {
                Log.Debug(h => h("GetMessages returned some empty or non-supported messages, filtered them out"));
            }

            return result.Cast<IMessage>().ToList();
        }

        private readonly IJsonRpcEngineService   _engineService;
        private          ApplicationStatus       _applicationStatus;

        private static readonly ILog Log = LogManager.GetLogger<InAppMessagesService>();
    }
}
