/*
 * Turns chunks of VPN client text output into percent-progress events. Each line is checked
 * against an ordered key table, and the value of the first key it contains is raised through
 * ProgressUpdated. Subclasses install their own table by replacing Mapping in their constructor.
 */
using System;
using System.Linq;


namespace BrabeZa
{
    public class OvpnProgressNotifier
    {
        protected struct MappingEntry
        {
            public string Key;
            public int Progress;

            public MappingEntry(string key, int progress)
            {
                Key = key;
                Progress = progress;
            }
        }

        public event EventHandler<ProgressEventArgs> ProgressUpdated;
        /// <summary>
        /// Scanned in array order, and the first entry whose key appears anywhere in a line decides
        /// the progress value.
        /// </summary>
        protected MappingEntry[] Mapping;

        public OvpnProgressNotifier()
        {
            Mapping = new MappingEntry[]
            {
                new MappingEntry("Control Channel Authentication:", 10),
                new MappingEntry("LZO compression initialized", 20),
                new MappingEntry("Local Options hash", 30),
                new MappingEntry("UDPv4 link remote", 40),
                new MappingEntry("TLS: Initial packet from", 50),
                new MappingEntry("[server] Peer Connection Initiated with", 60),
                new MappingEntry("TAP-WIN32 device", 70),
                new MappingEntry("Notified TAP-Win32 driver to set", 80),
                new MappingEntry("Successful ARP Flush on interface", 90),
                new MappingEntry("Initialization Sequence Completed", 100)
            };
        }

        /// <summary>
        /// Nothing is parsed when data is null or no handler is attached. One chunk can raise
        /// several events, one for each recognised line, in line order.
        /// </summary>
        public void ParseOutputData(string data)
        {
            if (data != null && ProgressUpdated != null)
            {
                // Splitting on '\n' leaves any trailing '\r' on a line, which does not affect the
                // substring match below.
                string[] lines = data.Split('\n');

                foreach (string ll in lines)
                {
                    int identified_event = IdentifyEvent(ll);
                    if (ProgressUpdated != null && identified_event >= 0)
                    {
                        ProgressUpdated(this, new ProgressEventArgs(identified_event));
                    }
                }
            }
        }

        private int IdentifyEvent(string line)
        {
            foreach (MappingEntry me in Mapping)
            {
                // string.Contains is ordinal and case-sensitive, so a key must match the output's
                // exact casing.
                if (line.Contains(me.Key))
                {
                    return me.Progress;
                }
            }

            // -1 marks an unrecognised line, and the caller's >= 0 check drops it.
            return -1;
        }
    }
}
