/*
 * Test doubles for the client's tests. Fake<T> is a DispatchProxy that records every call and can
 * serve scripted results by member name. ImmediateSyncContext gives a settable fixed clock and
 * runs default and dispatcher work inline. TestAppContext holds a state-machine state and raises
 * change notifications for the values derived from it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reactive.Concurrency;
using System.Reflection;
using System.Threading.Tasks;
using BrabeZa.Client.Engine;
using BrabeZa.Client.Engine.Services;
using BrabeZa.Client.Windows.X3.SM;

namespace BrabeZa.Client.Windows.Tests
{
    /// <summary>
    /// A recording fake of an interface: calls are kept, property sets are stored and read back,
    /// results can be given per member name; anything else returns its type's default.
    /// </summary>
    public class Fake<T> : DispatchProxy where T : class
    {
        /// <summary>
        /// Keys are property names without their get_ or set_ prefix.
        /// </summary>
        private readonly Dictionary<string, object> _properties = new Dictionary<string, object>();
        public readonly List<(string Name, object[] Args)> Calls = new List<(string, object[])>();
        /// <summary>
        /// Entries are keyed by member name only, so overloads share one entry; properties use
        /// names such as "get_CurrentLanguage".
        /// </summary>
        public readonly Dictionary<string, Func<object[], object>> Results = new Dictionary<string, Func<object[], object>>();

        public static Fake<T> New()
        {
            // DispatchProxy.Create returns the proxy typed as T; the cast through object recovers
            // the Fake<T> that implements it.
            return (Fake<T>)(object)Create<T, Fake<T>>();
        }

        public T Object => (T)(object)this;

        /// <summary>
        /// Returns null for a property that was never set.
        /// </summary>
        public object this[string property] => _properties.TryGetValue(property, out var value) ? value : null;

        public object[][] CallsTo(string name)
        {
            lock (Calls) return Calls.Where(c => c.Name == name).Select(c => c.Args).ToArray();
        }

        /// <summary>
        /// Each call is recorded first. A Results entry then wins, even for setters, which then
        /// store nothing. Otherwise set_X stores its argument under "X" and get_X reads it back, so
        /// setting CurrentLanguage to "de" makes later reads return "de".
        /// </summary>
        protected override object Invoke(MethodInfo method, object[] args)
        {
            lock (Calls) Calls.Add((method.Name, args));
            if (Results.TryGetValue(method.Name, out var result)) return result(args);
            if (method.Name.StartsWith("set_")) { _properties[method.Name.Substring(4)] = args[0]; return null; }
            if (method.Name.StartsWith("get_") && _properties.TryGetValue(method.Name.Substring(4), out var value)) return value;
            // Task<TResult> is not typeof(Task), so it falls through to the last line and gets
            // null.
            if (method.ReturnType == typeof(Task)) return Task.CompletedTask;
            // Value types get a boxed default, such as 0 or false; void methods and reference
            // types get null.
            return method.ReturnType.IsValueType && method.ReturnType != typeof(void) ? Activator.CreateInstance(method.ReturnType) : null;
        }
    }

    /// <summary>Clock and schedulers of the client, all running at once on the calling thread.</summary>
    public class ImmediateSyncContext : ISyncContext
    {
        public DateTime Now { get; set; } = new DateTime(2026, 1, 2, 3, 4, 5, DateTimeKind.Local);
        public DateTime UtcNow { get; set; } = new DateTime(2026, 1, 2, 1, 4, 5, DateTimeKind.Utc);
        public IScheduler TimerScheduler { get; set; } = Scheduler.Default;
        public IScheduler DefaultScheduler => ImmediateScheduler.Instance;
        public IScheduler DispatcherScheduler => ImmediateScheduler.Instance;
        /// <summary>
        /// The requested time is ignored; every delay lasts 10 ms.
        /// </summary>
        public Task Delay(TimeSpan time) => Task.Delay(10);
    }

    /// <summary>
    /// The context as the shell keeps it: the current state of the state machine, and the status
    /// derived from it (as AppContext does).
    /// </summary>
    public class TestAppContext : IAppContext
    {
        private IState<ApplicationStatus, StatusParams> _currentState;
        public event PropertyChangedEventHandler PropertyChanged;

        public IState<ApplicationStatus, StatusParams> CurrentState
        {
            get => _currentState;
            set
            {
                _currentState = value;
                // CurrentStatus is derived from CurrentState, so both notifications fire;
                // StatusName also follows CurrentState but is not notified.
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(CurrentState)));
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(CurrentStatus)));
            }
        }

        /// <summary>
        /// Without a state, the status is ApplicationStatus's default value.
        /// </summary>
        public ApplicationStatus CurrentStatus => CurrentState?.Status ?? default(ApplicationStatus);
        public List<Location> FlattenedLocations() => new List<Location>();
        public Location Location { get; set; }
        public bool RecommendedClustersOnly { get; set; }
        public IObservable<OperationProgress> ConnectionProgress => null;
        public string StatusName => CurrentState?.Title;
        public string StatusShortDescription => null;
    }
}
