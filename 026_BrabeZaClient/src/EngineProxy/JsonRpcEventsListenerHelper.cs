/*
 * Extension methods that filter a listener's Events stream by event name. The string overload
 * returns each matching event's EventData. The expression overload derives the expected event name
 * from the selected property and returns that property's value.
 */
using BrabeZa.Client.Engine;
using BrabeZa.Client.Engine.Dto;
using BrabeZa.Utils;
using System;
using System.IO;
using System.Linq.Expressions;
using System.Reactive.Linq;

namespace BrabeZa.Client.EngineProxy
{
    public static class JsonRpcEventsListenerHelper
    {
        /// <summary>
        /// Exact, case-sensitive name match; events with any other name are dropped.
        /// </summary>
        public static IObservable<EventData> ListenTo(this IJsonRpcEventsListener listener, string type)
        {
            return listener.Events
                .Where(x => x.Name == type)
                .Select(x => x.Data);
        }

        /// <summary>
        /// Returns an empty stream when the listener or its Events is null. Non-matching events map
        /// to null and are filtered out.
        /// </summary>
        public static IObservable<T> ListenTo<T>(this IJsonRpcEventsListener listener, Expression<Func<Event, T>> expression) where T : class
        {
            if (listener?.Events == null)
            {
                return Observable.Empty<T>();
            }

            return listener.Events
                .Select(SelectDataByMessageType(expression))
                .Where(x => x != null);
        }

        /// <summary>
        /// The expression is compiled once per ListenTo call, not once per event. Replace removes
        /// every "Data" in the member name, e.g. SubscriptionChangedData becomes
        /// SubscriptionChanged, which must equal the event's Name.
        /// </summary>
        private static Func<Event, T> SelectDataByMessageType<T>(Expression<Func<Event, T>> func) where T : class
        {
            var compiledFunc = func.Compile();
            var propName = func.GetMemberInfo().Name;
            var expectdType = propName.Replace("Data", "");

            return e =>
            {
                if (e.Name == expectdType)
                {
                    var result = compiledFunc.Invoke(e);

                    // Throwing inside Select surfaces as OnError and terminates that subscriber's
                    // stream.
                    if (result == null)
                    {
                        throw new InvalidDataException(
                            $"Message type not matching message contents: Expected {expectdType} when {propName} is not null" +
                            $"; got {e.Name}. Message id is {e.Id}");
                    }

                    return result;
                }

                // Null marks an event of another type; the Where in ListenTo removes it.
                return null;
            };
        }
    }
}
