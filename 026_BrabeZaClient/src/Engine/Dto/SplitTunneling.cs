/*
 * Split tunneling settings: a mode plus three sorted sets of applications, namely blacklisted,
 * whitelisted and manual. The sets use SplitTunnelingApplicationInfo.CompareTo for order and
 * duplicate detection, so an entry with the same name and path is kept once.
 */
using System.Collections.Generic;

namespace BrabeZa.Client.Engine.Dto {
    public class SplitTunneling {
        public SplitTunneling() {
            BlacklistedApps = new SortedSet<SplitTunnelingApplicationInfo>();
            WhitelistedApps = new SortedSet<SplitTunnelingApplicationInfo>();
            ManualApps = new SortedSet<SplitTunnelingApplicationInfo>();
            // New settings start disabled, with empty but non-null sets.
            Mode = SplitTunnelingSettings.disabled;
        }

        public SplitTunnelingSettings Mode { get; set; }
        public SortedSet<SplitTunnelingApplicationInfo> BlacklistedApps { get; set; }
        public SortedSet<SplitTunnelingApplicationInfo> WhitelistedApps { get; set; }
        public SortedSet<SplitTunnelingApplicationInfo> ManualApps { get; set; }
    }
}
