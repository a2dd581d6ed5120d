// Stand-in for SharpRaven.RavenClient (the SharpRaven Sentry client). It builds the event packet
// like the real client (packet and user factories, release, tags) and hands it to the Sentry
// server's stand-in: a spool folder, one <event id>.json file per event, instead of an HTTP POST.
// The folder is $SHARPRAVEN_SPOOL, or SharpRaven under the temp folder. Like the real client,
// a failure to deliver is not thrown: Capture returns null.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Newtonsoft.Json;
using SharpRaven.Data;

namespace SharpRaven
{
    public class RavenClient
    {
        private readonly IJsonPacketFactory _jsonPacketFactory;
        private readonly ISentryUserFactory _sentryUserFactory;

        public RavenClient(string dsn)
            : this(dsn, new JsonPacketFactory(), null, new SentryUserFactory())
        {
        }

        public RavenClient(string dsn, IJsonPacketFactory jsonPacketFactory, ISentryRequestFactory sentryRequestFactory, ISentryUserFactory sentryUserFactory)
        {
            if (string.IsNullOrEmpty(dsn))
            {
                throw new ArgumentNullException(nameof(dsn));
            }

            // A DSN reads https://<public key>@<host>/<project id>.
            var uri = new Uri(dsn);
            ProjectId = uri.AbsolutePath.Trim('/');
            _jsonPacketFactory = jsonPacketFactory ?? new JsonPacketFactory();
            _sentryUserFactory = sentryUserFactory ?? new SentryUserFactory();
        }

        public string ProjectId { get; }

        public string Release { get; set; }

        public IDictionary<string, string> Tags { get; } = new Dictionary<string, string>();

        public string Capture(SentryEvent @event)
        {
            try
            {
                var packet = _jsonPacketFactory.Create(ProjectId, @event);
                packet.Release = Release;
                foreach (var tag in Tags)
                {
                    packet.Tags[tag.Key] = tag.Value;
                }
                packet.User = _sentryUserFactory.Create();

                var spool = Environment.GetEnvironmentVariable("SHARPRAVEN_SPOOL");
                if (string.IsNullOrEmpty(spool))
                {
                    spool = Path.Combine(Path.GetTempPath(), "SharpRaven");
                }
                Directory.CreateDirectory(spool);
                File.WriteAllText(Path.Combine(spool, packet.EventID + ".json"), JsonConvert.SerializeObject(packet, Formatting.Indented));
                return packet.EventID;
            }
            catch (Exception)
            {
                return null;
            }
        }

        public Task<string> CaptureAsync(SentryEvent @event)
        {
            return Task.Run(() => Capture(@event));
        }
    }
}
