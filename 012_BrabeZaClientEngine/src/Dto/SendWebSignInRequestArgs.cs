/*
 * Sign-in request arguments where the caller sets only Email. Device name, OS version and OS name
 * are computed from Environment every time they are read or serialized.
 */
using Newtonsoft.Json;
using System;

namespace BrabeZa.Client.Engine.Dto
{
    public class SendWebSignInRequestArgs : Args
    {
        [JsonProperty("email")]
        public string Email { get; set; }

        [JsonProperty("device_name")]
        public string DeviceName => Environment.MachineName;

        [JsonProperty("os_version")]
        public string OSVersion => Environment.OSVersion.Version.ToString();

        [JsonProperty("os_name")]
        public string OSName
        {
            get
            {
                // Maps the major.minor pair to a name: 6.1 gives Windows 7, 6.2 Windows 8, 6.3
                // Windows 8.1 and 10.0 Windows 10. Any other pair, for example 5.1 or 6.0, falls
                // through to Unknown.
                Version os = Environment.OSVersion.Version;
                if (os.Major == 6 && os.Minor == 1)
                {
                    return "Windows 7";
                }
                else if (os.Major == 6 && os.Minor == 2)
                {
                    return "Windows 8";
                }
                else if (os.Major == 6 && os.Minor == 3)
                {
                    return "Windows 8.1";
                }
                else if (os.Major == 10 && os.Minor == 0)
                {
                    return "Windows 10";
                }
                return "Unknown";
            }
        }
    }
}
