/*
 * Request for a web sign-in email. Besides the email address, it reports the device name and OS
 * details. Those are getter-only properties read from Environment each time the object is
 * serialized, so callers cannot set them.
 */
using System;
using Newtonsoft.Json;

namespace BrabeZa.Client.Engine.Dto {
    public class SendWebSignInRequestArgs : Args {
        [JsonProperty("email")]
        public string Email { get; set; }

        [JsonProperty("device_name")]
        public string DeviceName {
            get { return Environment.MachineName; }
        }

        [JsonProperty("os_version")]
        public string OSVersion {
            get { return Environment.OSVersion.Version.ToString(); }
        }

        [JsonProperty("os_name")]
        public string OSName {
            get {
                var v = Environment.OSVersion.Version;
                // Maps the OS version to a Windows name: 6.1 gives Windows 7, 6.2 gives 8, 6.3
                // gives 8.1 and 10.0 gives 10. Any other pair, such as 5.1, yields Unknown.
                if (v.Major == 6 && v.Minor == 1) {
                    return "Windows 7";
                }
                
                if (v.Major == 6 && v.Minor == 2) {
                    return "Windows 8";
                }

                if (v.Major == 6 && v.Minor == 3) {
                    return "Windows 8.1";
                }

                if (v.Major == 10 && v.Minor == 0) {
                    return "Windows 10";
                }
                
                return "Unknown";
            }
        }
    }
}
