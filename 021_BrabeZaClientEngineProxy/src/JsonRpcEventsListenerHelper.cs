/*
 * Rx extensions that split the listener's single event stream into per-event streams. The string
 * overload filters by event name and yields the raw Data. The expression overload derives the
 * expected event name from the selected member, projects matching events through the compiled
 * selector and drops the rest.
 */
using System;
using System.Linq.Expressions;
using System.Reactive.Linq;
using Newtonsoft.Json;
using BrabeZa.Client.Engine;
using BrabeZa.Client.Engine.Dto;
using BrabeZa.Utils;

namespace BrabeZa.Client.EngineProxy
{
    public static class JsonRpcEventsListenerHelper
    {
        public static IObservable<EventData> ListenTo(this IJsonRpcEventsListener listener, string type)
        {
            return listener.Events
                .Where(x => x.Name == type)
                .Select(x => x.Data);
        }

        public static IObservable<T> ListenTo<T>(
            this IJsonRpcEventsListener listener, 
            Expression<Func<Event, T>> expression)
            where T : class
        {
            // A null listener or Events stream yields a sequence that completes at once instead of
            // throwing.
            if (listener?.Events == null)
            {
                return Observable.Empty<T>();
            }

            return listener.Events
                .Select(SelectDataByMessageType(expression))
                .Where(x => x != null);
        }

        private static Func<Event, T> SelectDataByMessageType<T>(Expression<Func<Event, T>> func) where T: class
        {
            // Compiled once per ListenTo call, not once per event.
            var compiledFunc = func.Compile();
            var propName = func.GetMemberInfo().Name;
            // Removes every "Data" occurrence, so a member named FooData expects the event name
            // Foo.
            var expectdType = propName.Replace("Data", "");

            return e =>
            {
                if (e.Name == expectdType)
                {
                    var result = compiledFunc(e);

                    if (result == null)
                    {
                        // Thrown inside Select, so it ends the subscriber's sequence with OnError.
                        throw new System.IO.InvalidDataException($"Message type not matching message contents: " +
                                                                 $"Expected {expectdType} when {propName} is " +
                                                                 $"not null; got {e.Name}. " +
                                                                 $"Message id is {e.Id}");
                    }

                    return result;
                }

                return null;
            };
        }
    }
}
