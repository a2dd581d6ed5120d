// Stand-in for the LaunchDarkly client SDK: the members the App Service's feature flag service calls. There is no
// flag server here, so the client starts offline with no flags; flags set through SetFlag (a test's or a host's
// own call) are kept in memory and reported through the flag tracker as the SDK's streaming updates would be.
using System;
using System.Collections.Generic;
using LaunchDarkly.Logging;
using LaunchDarkly.Sdk.Client.Integrations;
using LaunchDarkly.Sdk.Client.Interfaces;
using Microsoft.Extensions.Logging;

namespace LaunchDarkly.Logging
{
    public sealed class LogAdapter
    {
        internal LogAdapter(ILoggerFactory loggerFactory) => LoggerFactory = loggerFactory;

        public ILoggerFactory LoggerFactory { get; }
    }

    public static class LdMicrosoftLogging
    {
        public static LogAdapter Adapter(ILoggerFactory loggerFactory) => new LogAdapter(loggerFactory);
    }
}

namespace LaunchDarkly.Sdk
{
    /// <summary>A flag value, kept as its JSON text.</summary>
    public readonly struct LdValue
    {
        private readonly string _json;

        private LdValue(string json) => _json = json;

        public static LdValue Of(string value) => new LdValue(value == null ? "null" : System.Text.Json.JsonSerializer.Serialize(value));

        public static LdValue Of(bool value) => new LdValue(value ? "true" : "false");

        public static LdValue Of(int value) => new LdValue(value.ToString(System.Globalization.CultureInfo.InvariantCulture));

        /// <summary>
        /// The text is kept as given and not checked, whereas the SDK's Parse throws on invalid
        /// JSON; so " true" with a leading space reads as false through AsBool here.
        /// </summary>
        public static LdValue Parse(string json) => new LdValue(json);

        public bool IsNull => _json == null || _json == "null";

        public bool AsBool => _json == "true";

        /// <summary>
        /// A number with a fraction, such as 1.5, fails int.TryParse and gives 0 here, whereas the
        /// SDK's AsInt truncates it to 1.
        /// </summary>
        public int AsInt => int.TryParse(_json, out var i) ? i : 0;

        public string AsString => IsNull ? null : _json.StartsWith("\"") ? System.Text.Json.JsonSerializer.Deserialize<string>(_json) : _json;

        public string ToJsonString() => _json ?? "null";

        public override string ToString() => ToJsonString();
    }

    public sealed class User
    {
        public string Key { get; private set; }
        public bool Anonymous { get; private set; }
        public string Country { get; private set; }
        public IReadOnlyDictionary<string, string> Custom { get; private set; }

        public static UserBuilder Builder(string key) => new UserBuilder(key);

        public sealed class UserBuilder
        {
            private readonly User _user;
            private readonly Dictionary<string, string> _custom = new();

            internal UserBuilder(string key) => _user = new User { Key = key };

            public UserBuilder Anonymous(bool anonymous) { _user.Anonymous = anonymous; return this; }

            public UserBuilder Custom(string name, string value) { _custom[name] = value; return this; }

            public UserBuilder Country(string country) { _user.Country = country; return this; }

            public User Build() { _user.Custom = new Dictionary<string, string>(_custom); return _user; }
        }
    }
}

namespace LaunchDarkly.Sdk.Client.Integrations
{
    public sealed class StreamingDataSourceBuilder
    {
        public TimeSpan BackgroundPollIntervalValue { get; private set; } = TimeSpan.FromHours(1);

        public StreamingDataSourceBuilder BackgroundPollInterval(TimeSpan interval) { BackgroundPollIntervalValue = interval; return this; }
    }
}

namespace LaunchDarkly.Sdk.Client
{
    public static class Components
    {
        public static StreamingDataSourceBuilder StreamingDataSource() => new StreamingDataSourceBuilder();
    }

    public sealed class Configuration
    {
        public string MobileKey { get; private set; }
        public StreamingDataSourceBuilder DataSource { get; private set; }
        public bool DiagnosticOptOut { get; private set; }
        public bool EnableBackgroundUpdating { get; private set; }
        public LogAdapter Logging { get; private set; }

        public static ConfigurationBuilder Builder(string mobileKey) => new ConfigurationBuilder(mobileKey);

        public sealed class ConfigurationBuilder
        {
            private readonly Configuration _config;

            internal ConfigurationBuilder(string mobileKey) => _config = new Configuration { MobileKey = mobileKey };

            public ConfigurationBuilder DataSource(StreamingDataSourceBuilder dataSource) { _config.DataSource = dataSource; return this; }
            public ConfigurationBuilder DiagnosticOptOut(bool optOut) { _config.DiagnosticOptOut = optOut; return this; }
            public ConfigurationBuilder EnableBackgroundUpdating(bool enable) { _config.EnableBackgroundUpdating = enable; return this; }
            public ConfigurationBuilder Logging(LogAdapter adapter) { _config.Logging = adapter; return this; }
            public Configuration Build() => _config;
        }
    }

    /// <summary>
    /// The client: offline (no flag server here), holding the flags it was given in memory.
    /// </summary>
    public sealed class LdClient : ILdClient
    {
        private readonly object _lock = new();
        private readonly Dictionary<string, LdValue> _flags = new();
        private readonly Tracker _tracker = new();

        private LdClient(Configuration config, User user)
        {
            Config = config;
            User = user;
        }

        public Configuration Config { get; }
        public User User { get; }
        public bool Offline { get; private set; } = true;
        public IFlagTracker FlagTracker => _tracker;

        /// <summary>
        /// The configuration is only stored and maxWaitTime is ignored: the client returns at once,
        /// offline and with no flags, whereas the SDK connects and waits up to maxWaitTime for
        /// flags.
        /// </summary>
        public static LdClient Init(Configuration config, User user, TimeSpan maxWaitTime) => new LdClient(config, user);

        public IDictionary<string, LdValue> AllFlags()
        {
            lock (_lock)
            {
                return new Dictionary<string, LdValue>(_flags);
            }
        }

        /// <summary>Sets one flag, as an update from the flag server would, and reports the change.</summary>
        public void SetFlag(string key, LdValue value)
        {
            LdValue old;
            lock (_lock)
            {
                _flags.TryGetValue(key, out old);
                _flags[key] = value;
            }
            // The event is raised on every call, even when the new value equals the old one,
            // whereas the SDK reports only values that changed.
            _tracker.Raise(this, new FlagValueChangeEvent(key, old, value, false));
        }

        /// <summary>No flag server can be reached here, so going online does not succeed.</summary>
        public bool SetOffline(bool value, TimeSpan maxWaitTime)
        {
            if (value)
            {
                Offline = true;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Empty here, whereas the SDK's Flush sends its pending analytics events.
        /// </summary>
        public void Flush()
        {
        }

        public void Dispose()
        {
        }

        private sealed class Tracker : IFlagTracker
        {
            public event EventHandler<FlagValueChangeEvent> FlagValueChanged;

            internal void Raise(object sender, FlagValueChangeEvent e) => FlagValueChanged?.Invoke(sender, e);
        }
    }
}

namespace LaunchDarkly.Sdk.Client.Interfaces
{
    public interface ILdClient : IDisposable
    {
        IFlagTracker FlagTracker { get; }

        IDictionary<string, LdValue> AllFlags();

        bool SetOffline(bool value, TimeSpan maxWaitTime);

        void Flush();
    }

    public interface IFlagTracker
    {
        event EventHandler<FlagValueChangeEvent> FlagValueChanged;
    }

    public sealed class FlagValueChangeEvent
    {
        public FlagValueChangeEvent(string key, LdValue oldValue, LdValue newValue, bool deleted)
        {
            Key = key;
            OldValue = oldValue;
            NewValue = newValue;
            Deleted = deleted;
        }

        public string Key { get; }
        public LdValue OldValue { get; }
        public LdValue NewValue { get; }
        public bool Deleted { get; }
    }
}
