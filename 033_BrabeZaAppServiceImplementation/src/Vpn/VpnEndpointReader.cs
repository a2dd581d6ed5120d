/*
 * Works out the IP address to report for a VPN endpoint. It returns the endpoint's own IP unless
 * its config text carries a line starting with "finest-green". In that case the 36-character value
 * on that line is passed to the injected decoder, and the decoder's result is returned. Malformed
 * marker lines are logged and fall back to the plain IP.
 */
using System;
using System.Linq;
using BrabeZa.AppService.Implementation.SharedLibrary;
using Google.Protobuf;
using Microsoft.Extensions.Logging;
using Xc;

namespace BrabeZa.AppService.Implementation.Vpn
{
    /// <inheritdoc />
    public class VpnEndpointReader : IVpnEndpointReader
    {
        private readonly IFinestGreenUuidToIpDecoder _finestGreenUuidToIpDecoder;
        private readonly ILogger<VpnEndpointReader> _logger;

        public VpnEndpointReader(IFinestGreenUuidToIpDecoder finestGreenUuidToIpDecoder, ILogger<VpnEndpointReader> logger)
        {
            _finestGreenUuidToIpDecoder = finestGreenUuidToIpDecoder;
            _logger = logger;
        }

        /// <inheritdoc />
        public string GetEndpointIpAddress(IVpnEndpoint endpoint)
        {
            // Contains finds the marker anywhere in the text. The search below needs it at the
            // start of a line, so text with the marker only mid-line reaches that search, gets
            // null and falls back to the plain IP.
            if (endpoint.Config == null || !endpoint.Config.Contains("finest-green"))
            {
                return endpoint.IP;
            }

            _logger.LogDebug("Decoding Finest-Green Uuid");

            // Only the first line starting with the marker is used; lines after it are ignored.
            var finestObfuscationConfig = endpoint.Config.Split('\n').FirstOrDefault(x => x.StartsWith("finest-green"));
            var splitString = finestObfuscationConfig?.Split(" ");

            // Exactly two space-separated parts are accepted, as in "finest-green value". A
            // doubled or trailing space gives three parts and is rejected.
            if (splitString is null || splitString.Length != 2)
            {
                _logger.LogError("Invalid Finest Obfuscation config " + finestObfuscationConfig +
                                 " received for endpoint decryption");
                return endpoint.IP;
            }

            var uuidString = finestObfuscationConfig?.Split(" ")[1];

            // 36 is the length of a hyphenated UUID string. A value that still holds a carriage
            // return from CRLF text has length 37 and falls back here.
            if (uuidString?.Length != 36)
            {
                _logger.LogError("Invalid Uuid string " + uuidString +
                                 " received for endpoint decryption");
                return endpoint.IP;
            }

            return _finestGreenUuidToIpDecoder.Decode(uuidString);
        }
    }
}
