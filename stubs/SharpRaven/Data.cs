// Stand-in for SharpRaven.Data (the SharpRaven Sentry client's event model): the event, message,
// level, user and packet types the callers build, with the factories whose OnCreate hooks they
// override to strip machine and user details.
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace SharpRaven.Data
{
    public enum ErrorLevel
    {
        Fatal,
        Error,
        Warning,
        Info,
        Debug
    }

    public class SentryMessage
    {
        public SentryMessage(string message)
        {
            Message = message;
        }

        public string Message { get; }

        public override string ToString() => Message;
    }

    public class SentryEvent
    {
        public SentryEvent(Exception exception)
        {
            Exception = exception;
            Message = exception?.Message;
            Level = ErrorLevel.Error;
        }

        public SentryEvent(SentryMessage message)
        {
            Message = message?.Message;
            Level = ErrorLevel.Info;
        }

        public Exception Exception { get; }
        public string Message { get; set; }
        public ErrorLevel Level { get; set; }
    }

    public class SentryUser
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("username")]
        public string Username { get; set; }

        [JsonProperty("ip_address")]
        public string IpAddress { get; set; }
    }

    public class DeviceContext
    {
        [JsonProperty("name")]
        public string Name { get; set; }
    }

    public class Contexts
    {
        [JsonProperty("device")]
        public DeviceContext Device { get; set; } = new DeviceContext();
    }

    public class SentryExceptionData
    {
        [JsonProperty("type")]
        public string Type { get; set; }

        [JsonProperty("value")]
        public string Value { get; set; }

        [JsonProperty("stacktrace")]
        public string StackTrace { get; set; }
    }

    /// <summary>
    /// The JSON document sent for one event.
    /// </summary>
    public class JsonPacket
    {
        public JsonPacket(string project, SentryEvent @event)
        {
            Project = project;
            EventID = Guid.NewGuid().ToString("N");
            TimeStamp = DateTime.UtcNow;
            Message = @event.Message;
            Level = @event.Level.ToString().ToLowerInvariant();
            ServerName = Environment.MachineName;
            Contexts.Device.Name = Environment.MachineName;
            if (@event.Exception != null)
            {
                for (var ex = @event.Exception; ex != null; ex = ex.InnerException)
                {
                    // The stack trace goes out as the plain text of StackTrace, where SharpRaven
                    // sends a stacktrace object with one entry per frame.
                    Exceptions.Add(new SentryExceptionData { Type = ex.GetType().FullName, Value = ex.Message, StackTrace = ex.StackTrace });
                }
            }
        }

        [JsonProperty("event_id")]
        public string EventID { get; set; }

        [JsonProperty("project")]
        public string Project { get; set; }

        [JsonProperty("timestamp")]
        public DateTime TimeStamp { get; set; }

        [JsonProperty("message")]
        public string Message { get; set; }

        [JsonProperty("level")]
        public string Level { get; set; }

        [JsonProperty("server_name")]
        public string ServerName { get; set; }

        [JsonProperty("release")]
        public string Release { get; set; }

        [JsonProperty("tags")]
        public IDictionary<string, string> Tags { get; set; } = new Dictionary<string, string>();

        [JsonProperty("user")]
        public SentryUser User { get; set; }

        [JsonProperty("contexts")]
        public Contexts Contexts { get; set; } = new Contexts();

        [JsonProperty("exception")]
        public List<SentryExceptionData> Exceptions { get; set; } = new List<SentryExceptionData>();
    }

    public interface IJsonPacketFactory
    {
        JsonPacket Create(string project, SentryEvent @event);
    }

    public class JsonPacketFactory : IJsonPacketFactory
    {
        public JsonPacket Create(string project, SentryEvent @event)
        {
            return OnCreate(new JsonPacket(project, @event));
        }

        protected virtual JsonPacket OnCreate(JsonPacket jsonPacket) => jsonPacket;
    }

    public interface ISentryUserFactory
    {
        SentryUser Create();
    }

    public class SentryUserFactory : ISentryUserFactory
    {
        public SentryUser Create()
        {
            return OnCreate(new SentryUser { Username = Environment.UserName, Id = Environment.UserName });
        }

        protected virtual SentryUser OnCreate(SentryUser user) => user;
    }

    public interface ISentryRequestFactory
    {
    }
}
