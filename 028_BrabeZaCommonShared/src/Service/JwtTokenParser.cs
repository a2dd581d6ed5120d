/*
 * Reads one claim by base64url-decoding the second dot-separated segment of a token and parsing it
 * as JSON.
 */
using System;
using System.Text;
using Newtonsoft.Json.Linq;

namespace BrabeZa.Common.Shared.Service {
    /// <summary>
    /// Reads a claim from the payload of a JWT (no signature check).
    /// </summary>
    public interface IJwtTokenParser {
        string ParsePayload(string token, string claim);
    }

    public class JwtTokenParser : IJwtTokenParser {
        public string ParsePayload(string token, string claim) {
            var parts = token?.Split('.');
            if (parts == null || parts.Length < 2) {
                return null;
            }

            var payload = parts[1].Replace('-', '+').Replace('_', '/');
            // Pads the segment to a multiple of four; a 22-character segment gets (4 - 22 % 4) % 4
            // = 2 '=' characters.
            payload = payload.PadRight(payload.Length + (4 - payload.Length % 4) % 4, '=');
            var json = JObject.Parse(Encoding.UTF8.GetString(Convert.FromBase64String(payload)));
            // An absent claim gives null.
            return json[claim]?.ToString();
        }
    }
}
