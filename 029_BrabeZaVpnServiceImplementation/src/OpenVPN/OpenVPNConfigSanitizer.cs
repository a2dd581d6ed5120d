/*
 * Filters an OpenVPN configuration text down to whitelisted directives. Each line's first
 * whitespace-separated token is looked up in a per-mode table of validators, and a line is kept
 * only when its key is known and its value passes. Kept lines stay in their original order and
 * text. SanitizeConfig picks the tap or DCO table and checks each value with the key's validator.
 * IsMandatory decides whether a missing or bad value throws or only drops the line, and composite
 * validators split a value into parts for nested validators. After all lines, a required key that
 * was never accepted causes an exception.
 */
using BrabeZa.Common.Shared.IO;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;

namespace BrabeZa.VpnService.Implementation.OpenVPN
{
    /// <summary>
    /// Holds two validator tables built in the constructor and no other per-call state;
    /// SanitizeConfig only reads the tables, so one instance can process any number of configs.
    /// </summary>
    public class OpenVPNConfigSanitizer : IOpenVPNConfigSanitizer
    {
        private readonly ILogger<OpenVPNConfigSanitizer> _logger;
        /// <summary>
        /// Keys that must be accepted at least once per config; SanitizeConfig copies this set on
        /// each call and removes keys from the copy, so the field itself is never modified.
        /// </summary>
        private readonly HashSet<string> _mandatoryConfigs = new HashSet<string>()
        {
            "remote"
        };

        /// <summary>
        /// Table for the default, non-DCO mode: the shared entries from InitValidators plus the
        /// three tap-only keys added in the constructor.
        /// </summary>
        private readonly Dictionary<string, IConfigValidator> _tapConfigWhitelist;
        /// <summary>
        /// Table used when useDco is true; it holds only the shared entries from InitValidators.
        /// </summary>
        private readonly Dictionary<string, IConfigValidator> _dcoConfigWhitelist;

        public OpenVPNConfigSanitizer(ILogger<OpenVPNConfigSanitizer> logger)
        {
            _logger = logger;

            // InitValidators runs once per table so each mode gets its own dictionary and
            // validator objects; with one shared dictionary the tap-only additions below would
            // also appear in DCO mode.
            _dcoConfigWhitelist = InitValidators();
            _tapConfigWhitelist = InitValidators();

            // Additional whitelist for tap only
            _tapConfigWhitelist.Add("brabeza", new IntegerConfigValidator(false, int.MinValue, int.MaxValue));
            // Dictionary.Add throws on a duplicate key, so none of these three tap-only keys may
            // also be listed in InitValidators, or construction fails.
            _tapConfigWhitelist.Add("keysize", new AnyConfigValidator());
            // fragment needs a positive integer; its validator is mandatory, so a bare "fragment"
            // or "fragment 0" makes SanitizeConfig throw rather than drop the line.
            _tapConfigWhitelist.Add("fragment", new IntegerConfigValidator(true, 1, int.MaxValue));
        }

        /// <summary>
        /// Returns the kept lines, each followed by "\n". Throws when a key with a mandatory
        /// validator has no value or a bad value, when a file path cannot be resolved, or when no
        /// "remote" line was accepted. Optional keys with bad values are logged and dropped, and
        /// unknown keys are dropped without a log entry.
        /// </summary>
        public string SanitizeConfig(string ovpnConfig, bool useDco = false)
        {
            // Only "\n" separates lines, so CRLF input leaves a trailing "\r" that the TrimEnd
            // below strips for parsing; the appended text is the original line, carriage return
            // included. Empty entries vanish here, and whitespace-only lines are dropped later
            // because their key comes out empty.
            var ovpnConfigLines = new List<string>(ovpnConfig.Split("\n", StringSplitOptions.RemoveEmptyEntries));

            // Per-call copy of the required keys, so removing found keys leaves the shared field
            // intact.
            var mandatoryLinesLeftToFind = new HashSet<string>(_mandatoryConfigs);

            // useDco defaults to false, so callers that omit it get the tap table with its extra
            // keys.
            var validatorDict = useDco
                ? _dcoConfigWhitelist
                : _tapConfigWhitelist;

            var config = new StringBuilder();

            foreach (var line in ovpnConfigLines)
            {
                // A null separator array splits on any whitespace, and the count of 2 keeps
                // everything after the first gap as one value. For "remote  vpn.local 1194 udp"
                // the key is "remote" and the remainder is trimmed below to "vpn.local 1194 udp".
                // A line with leading whitespace gets an empty key and is dropped.
                var splitLine = line.TrimEnd().Split((char[])null, 2);
                var lineKey = splitLine[0];
                // Keys are matched exactly and case-sensitively. Everything else, including
                // comment lines and inline block tags such as "<ca>", is left out of the result
                // silently.
                if (validatorDict.ContainsKey(lineKey))
                {
                    var validator = validatorDict[lineKey];
                    // No value on this line
                    if (splitLine.Length <= 1)
                    {
                        // Yet it is mandatory, thus we throw
                        if (validator.IsMandatory())
                        {
                            // A mandatory validator means the key cannot stand alone: a bare
                            // "remote", "dev", "verb" or "proto" ends up here.
                            throw new Exception("Mandatory config value missing on line: " + line);
                        }
                        // Or it is not mandatory, we accept it as it is
                        config.Append(line);
                        // Valueless optional keys such as the flag "persist-key" are kept
                        // unchanged. Flags pass this way even though BoolConfigValidator would
                        // reject any value other than "true" or "false".
                        config.Append('\n');
                        // Marks the key as seen; removing a key that is already gone or was never
                        // required does nothing.
                        mandatoryLinesLeftToFind.Remove(lineKey);
                        continue;
                    }

                    // The split remainder can begin with extra whitespace, so it is trimmed;
                    // validators always receive a value with no outer whitespace.
                    var value = splitLine[1].Trim();

                    // "verb 12" fails the 0 to 11 range, and because verb is mandatory the call
                    // throws. "rcvbuf -1" also fails, but rcvbuf is optional, so that line is only
                    // logged and skipped.
                    if (!validator.IsValid(value))
                    {
                        if (validator.IsMandatory())
                        {
                            throw new Exception("Invalid config line: " + line);
                        }
                        // The whole rejected line, value included, goes into the warning log.
                        _logger.LogWarning("Ignoring invalid OpenVPN config line: " + line);
                        continue;
                    }

                    // Valid value on line
                    config.Append(line);
                    // Repeated keys are handled line by line: several "remote" lines are each
                    // validated, and every passing one is kept in input order.
                    config.Append('\n');
                    mandatoryLinesLeftToFind.Remove(lineKey);
                }
            }

            // Only "remote" is required, so this throws when the config has no remote line at all.
            // A remote line with a bad value has already thrown inside the loop, because its
            // validator is mandatory.
            if (mandatoryLinesLeftToFind.Count > 0)
            {
                throw new Exception("Missing mandatory config");
            }

            // Every kept line ends with "\n", so the result is newline-terminated even when the
            // input was not.
            return config.ToString();
        }

        /// <summary>
        /// Builds a new dictionary with new validator objects on every call, which the constructor
        /// relies on to give each mode its own table. Keys use the default case-sensitive string
        /// comparer.
        /// </summary>
        private Dictionary<string, IConfigValidator> InitValidators()
        {
            // Keys mapped to AnyConfigValidator are kept with any value or none. The three keys
            // with an empty EnumConfigValidator list (engine, pkcs11-providers and status) survive
            // only when written without a value; any value fails the empty list, and because they
            // are optional the line is logged and dropped. remote takes a host, an optional port
            // from 0 to 65535 and an optional udp or tcp. dev takes tun or tap and an optional
            // integer. tls-auth takes a path inside the OpenVPN folder and an optional direction
            // of 0 or 1.
            return new Dictionary<string, IConfigValidator>
            {
                { "dev", new WhitespaceSplitterValidator(new List<IConfigValidator>() {
                    new EnumConfigValidator(true, new List<string>() {"tun", "tap"}),
                    new IntegerConfigValidator(false, int.MinValue, int.MaxValue),
                }) },
                { "fast-io", new BoolConfigValidator(false) },
                { "persist-key", new BoolConfigValidator(false) },
                { "persist-tun", new BoolConfigValidator(false) },
                { "pull", new BoolConfigValidator(false) },
                { "nobind", new BoolConfigValidator(false) },
                { "tls-client", new BoolConfigValidator(false) },
                { "tls-remote", new QuotableSplitterValidator(new NonEmptyConfigValidator(true), null) },
                { "ns-cert-type", new EnumConfigValidator(true, new List<string>(){ "client", "server" })},
                { "tls-auth", new QuotableSplitterValidator(new FilePathConfigValidator(true), new EnumConfigValidator(false, new List<string>{ "0", "1" }))},
                { "replay-persist", new QuotableSplitterValidator(new FilePathConfigValidator(true), null) },
                { "cert", new QuotableSplitterValidator(new FilePathConfigValidator(true), null) },
                { "extra-certs", new QuotableSplitterValidator(new FilePathConfigValidator(true), null) },
                { "ca", new QuotableSplitterValidator(new FilePathConfigValidator(true), null) },
                { "key", new QuotableSplitterValidator(new FilePathConfigValidator(true), null) },
                { "remote", new WhitespaceSplitterValidator(new List<IConfigValidator>() {
                    new HostnameIpConfigValidator(true),
                    new IntegerConfigValidator(false, 0, 65535),
                    new EnumConfigValidator(false, new List<string>(){ "udp", "tcp"}),
                }) },
                { "comp-lzo", new EnumConfigValidator(false, new List<string>() {"yes", "no", "adaptive"}) },
                { "verb", new IntegerConfigValidator(true, 0, 11) },
                { "route-delay", new IntegerConfigValidator(true, 0, int.MaxValue)},
                { "tun-mtu", new IntegerConfigValidator(true, 1, int.MaxValue)},
                { "mssfix", new IntegerConfigValidator(true, 1, int.MaxValue)},
                { "proto", new EnumConfigValidator(true, new List<string>(){ "udp", "tcp-client", "tcp-server" }) },
                { "rcvbuf", new IntegerConfigValidator(false, 0, int.MaxValue) },
                { "sndbuf", new IntegerConfigValidator(false, 0, int.MaxValue) },

                { "sniper-kitty", new BoolConfigValidator(false) },
                { "dogfort", new BoolConfigValidator(false) },
                { "kitty-prime", new BoolConfigValidator(false) },
                { "finest-green", new NonEmptyConfigValidator(true) },
                { "ng-tcp", new NonEmptyConfigValidator(true) },
                { "apollo", new BoolConfigValidator(false) },
                { "fluffy-muffins-1", new RegexConfigValidator(false, "^\"[^\"]*\"$")},
                { "fluffy-muffins-2", new RegexConfigValidator(false, "^\"[^\"]*\"$")},
                { "fluffy-muffins-3", new RegexConfigValidator(false, "^\"[^\"]*\"$")},
                { "fluffy-muffins-4", new RegexConfigValidator(false, "^\"[^\"]*\"$")},
                { "fluffy-muffins-5", new RegexConfigValidator(false, "^\"[^\"]*\"$")},
                { "fluffy-muffins-6", new RegexConfigValidator(false, "^\"[^\"]*\"$")},
                { "fluffy-muffins-7", new RegexConfigValidator(false, "^\"[^\"]*\"$")},
                { "fluffy-muffins-8", new RegexConfigValidator(false, "^\"[^\"]*\"$")},
                { "fluffy-muffins-9", new RegexConfigValidator(false, "^\"[^\"]*\"$")},
                { "fluffy-muffins-10", new RegexConfigValidator(false, "^\"[^\"]*\"$")},

                {"allow-nonadmin", new AnyConfigValidator()},
                {"allow-pull-fqdn", new AnyConfigValidator()},
                {"askpass", new AnyConfigValidator()},
                {"auth", new AnyConfigValidator()},
                {"auth-nocache", new AnyConfigValidator()},
                {"auth-retry", new AnyConfigValidator()},
                {"auth-user-pass", new AnyConfigValidator()},
                {"auth-user-pass-optional", new AnyConfigValidator()},
                {"bcast-buffers", new AnyConfigValidator()},
                {"bind", new AnyConfigValidator()},
                {"block-outside-dns", new AnyConfigValidator()},
                {"capath", new AnyConfigValidator()},
                {"ccd-exclusive", new AnyConfigValidator()},
                {"cipher", new AnyConfigValidator()},
                {"client", new AnyConfigValidator()},
                {"client-cert-not-required", new AnyConfigValidator()},
                {"client-config-dir", new AnyConfigValidator()},
                {"client-nat", new AnyConfigValidator()},
                {"client-to-client", new AnyConfigValidator()},
                {"comp-noadapt", new AnyConfigValidator()},
                {"compat-names", new AnyConfigValidator()},
                {"connect-freq", new AnyConfigValidator()},
                {"connect-retry", new AnyConfigValidator()},
                {"connect-retry-max", new AnyConfigValidator()},
                {"connect-timeout", new AnyConfigValidator()},
                {"crl-verify", new AnyConfigValidator()},
                {"cryptoapicert", new AnyConfigValidator()},
                {"daemon", new AnyConfigValidator()},
                {"dev-node", new AnyConfigValidator()},
                {"dev-type", new AnyConfigValidator()},
                {"dh", new AnyConfigValidator()},
                {"dhcp-option", new AnyConfigValidator()},
                {"dhcp-release", new AnyConfigValidator()},
                {"dhcp-renew", new AnyConfigValidator()},
                {"disable", new AnyConfigValidator()},
                {"disable-occ", new AnyConfigValidator()},
                {"duplicate-cn", new AnyConfigValidator()},
                {"echo", new AnyConfigValidator()},
                {"engine", new EnumConfigValidator(false, new List<string>())},
                {"errors-to-stderr", new AnyConfigValidator()},
                {"explicit-exit-notify", new AnyConfigValidator()},
                {"float", new AnyConfigValidator()},
                {"genkey", new AnyConfigValidator()},
                {"group", new AnyConfigValidator()},
                {"hand-window", new AnyConfigValidator()},
                {"hash-size", new AnyConfigValidator()},
                {"ifconfig-ipv6-pool", new AnyConfigValidator()},
                {"ifconfig-ipv6-push", new AnyConfigValidator()},
                {"ifconfig-noexec", new AnyConfigValidator()},
                {"ifconfig-nowarn", new AnyConfigValidator()},
                {"ifconfig-pool", new AnyConfigValidator()},
                {"ifconfig-pool-linear", new AnyConfigValidator()},
                {"ifconfig-pool-persist", new AnyConfigValidator()},
                {"ifconfig-push", new AnyConfigValidator()},
                {"ignore-unknown-option", new AnyConfigValidator()},
                {"inactive", new AnyConfigValidator()},
                {"inetd", new AnyConfigValidator()},
                {"ip-win32", new AnyConfigValidator()},
                {"iroute", new AnyConfigValidator()},
                {"iroute-ipv6", new AnyConfigValidator()},
                {"keepalive", new AnyConfigValidator()},
                {"key-direction", new AnyConfigValidator()},
                {"key-method", new AnyConfigValidator()},
                {"link-mtu", new AnyConfigValidator()},
                {"lladdr", new AnyConfigValidator()},
                {"local", new AnyConfigValidator()},
                {"lport", new AnyConfigValidator()},
                {"mark", new AnyConfigValidator()},
                {"max-clients", new AnyConfigValidator()},
                {"max-routes", new AnyConfigValidator()},
                {"max-routes-per-client", new AnyConfigValidator()},
                {"mktun", new AnyConfigValidator()},
                {"mlock", new AnyConfigValidator()},
                {"mode", new AnyConfigValidator()},
                {"mtu-disc", new AnyConfigValidator()},
                {"mtu-test", new AnyConfigValidator()},
                {"multihome", new AnyConfigValidator()},
                {"mute", new AnyConfigValidator()},
                {"mute-replay-warnings", new AnyConfigValidator()},
                {"nice", new AnyConfigValidator()},
                {"no-iv", new AnyConfigValidator()},
                {"no-name-remapping", new AnyConfigValidator()},
                {"no-replay", new AnyConfigValidator()},
                {"opt-verify", new AnyConfigValidator()},
                {"passtos", new AnyConfigValidator()},
                {"pause-exit", new AnyConfigValidator()},
                {"persist-local-ip", new AnyConfigValidator()},
                {"persist-remote-ip", new AnyConfigValidator()},
                {"ping", new AnyConfigValidator()},
                {"ping-exit", new AnyConfigValidator()},
                {"ping-restart", new AnyConfigValidator()},
                {"ping-timer-rem", new AnyConfigValidator()},
                {"pkcs11-cert-private", new AnyConfigValidator()},
                {"pkcs11-id", new AnyConfigValidator()},
                {"pkcs11-id-management", new AnyConfigValidator()},
                {"pkcs11-pin-cache", new AnyConfigValidator()},
                {"pkcs11-private-mode", new AnyConfigValidator()},
                {"pkcs11-protected-authentication", new AnyConfigValidator()},
                {"pkcs11-providers", new EnumConfigValidator(false, new List<string>())},
                {"pkcs12", new AnyConfigValidator()},
                {"port", new AnyConfigValidator()},
                {"port-share", new AnyConfigValidator()},
                {"prng", new AnyConfigValidator()},
                {"proto-force", new AnyConfigValidator()},
                {"push", new AnyConfigValidator()},
                {"push-peer-info", new AnyConfigValidator()},
                {"push-reset", new AnyConfigValidator()},
                {"redirect-gateway", new AnyConfigValidator()},
                {"redirect-private", new AnyConfigValidator()},
                {"register-dns", new AnyConfigValidator()},
                {"remap-usr1", new AnyConfigValidator()},
                {"remote-cert-eku", new AnyConfigValidator()},
                {"remote-cert-ku", new AnyConfigValidator()},
                {"remote-cert-tls", new AnyConfigValidator()},
                {"remote-random", new AnyConfigValidator()},
                {"remote-random-hostname", new AnyConfigValidator()},
                {"reneg-bytes", new AnyConfigValidator()},
                {"reneg-pkts", new AnyConfigValidator()},
                {"reneg-sec", new AnyConfigValidator()},
                {"replay-window", new AnyConfigValidator()},
                {"resolv-retry", new AnyConfigValidator()},
                {"rmtun", new AnyConfigValidator()},
                {"route-gateway", new AnyConfigValidator()},
                {"route-metric", new AnyConfigValidator()},
                {"route-noexec", new AnyConfigValidator()},
                {"route-nopull", new AnyConfigValidator()},
                {"rport", new AnyConfigValidator()},
                {"secret", new AnyConfigValidator()},
                {"server-bridge", new AnyConfigValidator()},
                {"server-ipv6", new AnyConfigValidator()},
                {"server-poll-timeout", new AnyConfigValidator()},
                {"service", new AnyConfigValidator()},
                {"setcon", new AnyConfigValidator()},
                {"setenv-safe", new AnyConfigValidator()},
                {"shaper", new AnyConfigValidator()},
                {"show-adapters", new AnyConfigValidator()},
                {"show-ciphers", new AnyConfigValidator()},
                {"show-digests", new AnyConfigValidator()},
                {"show-engines", new AnyConfigValidator()},
                {"show-net", new AnyConfigValidator()},
                {"show-net-up", new AnyConfigValidator()},
                {"show-pkcs11-ids", new AnyConfigValidator()},
                {"show-proxy-settings", new AnyConfigValidator()},
                {"show-tls", new AnyConfigValidator()},
                {"single-session", new AnyConfigValidator()},
                {"socket-flags", new AnyConfigValidator()},
                {"stale-routes-check", new AnyConfigValidator()},
                {"static-challenge", new AnyConfigValidator()},
                {"status", new EnumConfigValidator(false, new List<string>())},
                {"status-version", new AnyConfigValidator()},
                {"suppress-timestamps", new AnyConfigValidator()},
                {"syslog", new AnyConfigValidator()},
                {"tap-sleep", new AnyConfigValidator()},
                {"tcp-nodelay", new AnyConfigValidator()},
                {"tcp-queue-limit", new AnyConfigValidator()},
                {"test-crypto", new AnyConfigValidator()},
                {"tls-cipher", new AnyConfigValidator()},
                {"tls-exit", new AnyConfigValidator()},
                {"tls-export-cert", new AnyConfigValidator()},
                {"tls-server", new AnyConfigValidator()},
                {"tls-timeout", new AnyConfigValidator()},
                {"tls-version-max", new AnyConfigValidator()},
                {"tls-version-min", new AnyConfigValidator()},
                {"tmp-dir", new AnyConfigValidator()},
                {"topology", new AnyConfigValidator()},
                {"tran-window", new AnyConfigValidator()},
                {"tun-ipv6", new AnyConfigValidator()},
                {"tun-mtu-extra", new AnyConfigValidator()},
                {"txqueuelen", new AnyConfigValidator()},
                {"up-delay", new AnyConfigValidator()},
                {"up-restart", new AnyConfigValidator()},
                {"use-prediction-resistance",  new AnyConfigValidator()},
                {"user", new AnyConfigValidator()},
                {"username-as-common-name", new AnyConfigValidator()},
                {"verify-hash", new AnyConfigValidator()},
                {"verify-x509-name", new AnyConfigValidator()},
                {"x509-track", new AnyConfigValidator()},
                {"x509-username-field", new AnyConfigValidator()},
            };
        }

        #region config entry validators

        /// <summary>
        /// IsValid receives a value its caller has already trimmed. IsMandatory tells the caller
        /// what a missing or failing value means: at top level a mandatory key throws and an
        /// optional one is skipped, and inside a composite a missing mandatory part fails the whole
        /// value.
        /// </summary>
        private interface IConfigValidator
        {
            bool IsValid(string configValue);

            bool IsMandatory();
        }

        /// <summary>
        /// Checks a value made of whitespace-separated parts, validating part i with validator i.
        /// </summary>
        private class WhitespaceSplitterValidator : IConfigValidator
        {
            private readonly List<IConfigValidator> _partValidators;

            public WhitespaceSplitterValidator(List<IConfigValidator> partValidators)
            {
                _partValidators = partValidators;
            }

            public bool IsValid(string configValue)
            {
                // Null separators split on any whitespace and empty entries are removed, so runs
                // of spaces or tabs count as one gap.
                string[] parts = configValue.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                // The loop runs over the validators, not the parts, so extra trailing parts are
                // ignored: "dev tap 3 extra" still passes.
                for (int i = 0; i < _partValidators.Count; i++)
                {
                    var validator = _partValidators[i];
                    bool hasPart = i < parts.Length;
                    // A missing optional part is just skipped, so "remote vpn.local" passes
                    // without a port or protocol.
                    if (validator.IsMandatory() && !hasPart)
                    {
                        return false;
                    }
                    // A present part must pass its validator; "remote vpn.local 70000" fails
                    // because the port bound is 65535.
                    if (hasPart && !validator.IsValid(parts[i].Trim()))
                    {
                        return false;
                    }
                }
                return true;
            }

            /// <summary>
            /// Mandatory if any part is, which makes a bare "remote" or "dev" throw at top level,
            /// since their first parts are required.
            /// </summary>
            public bool IsMandatory()
            {
                foreach (var validator in _partValidators)
                {
                    if (validator.IsMandatory())
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Checks a value whose first part is either a double-quoted string, which may contain
        /// spaces, or a single unquoted token, optionally followed by a second part checked by
        /// another validator.
        /// </summary>
        private class QuotableSplitterValidator : IConfigValidator
        {
            private readonly IConfigValidator _quotedPartValidator;
            /// <summary>
            /// May be null, in which case anything after the first part is ignored.
            /// </summary>
            private readonly IConfigValidator _secondPartValidator;

            public QuotableSplitterValidator(IConfigValidator quotedPartValidator, IConfigValidator secondPartValidator)
            {
                _quotedPartValidator = quotedPartValidator;
                _secondPartValidator = secondPartValidator;
            }

            public bool IsValid(string configValue)
            {
                // The start is 1 for quoted input and 0 otherwise; firstPartEndIndex is later
                // passed to Substring as a length, not as an end index.
                int firstPartStartIndex = 0;
                int firstPartEndIndex = configValue.Length;
                if (configValue.StartsWith("\""))
                {
                    // For quoted input the length is the closing quote's index minus 1. In "\"my
                    // ca.crt\" x" the closing quote is at 10, which gives length 9 and the text my
                    // ca.crt. A missing closing quote gives -1 - 1 = -2.
                    firstPartStartIndex = 1;
                    // Quoted path
                    firstPartEndIndex = configValue.IndexOf('"', 1) - 1;
                }
                else
                {
                    // Unquoted path
                    firstPartEndIndex = configValue
                        .TakeWhile(c => !char.IsWhiteSpace(c))
                        .Count();
                }

                // Rejects an empty quoted string, where "" gives length 0, and an unclosed quote,
                // where the length is -2, before Substring would get a negative length.
                if (firstPartEndIndex < 1)
                {
                    return false;
                }

                // The extracted first part is trimmed, so spaces just inside the quotes never
                // reach the inner validator.
                if (!_quotedPartValidator.IsValid(
                        configValue
                        .Substring(firstPartStartIndex, firstPartEndIndex)
                        .Trim()))
                {
                    return false;
                }

                // Only validate second part if validator is specified
                if (_secondPartValidator == null)
                {
                    return true;
                }

                // Skips the first part and, when it is quoted, both quote characters. For "\"a b\"
                // 1" the length is 3 and the start is 1, so the second part begins at 5, just
                // after the closing quote at 4. For "ta.key 1" the length is 6 and the start is 0,
                // so it begins at 6, the space that the Trim below removes.
                int secondPartStartIndex = firstPartEndIndex + 2 * firstPartStartIndex;

                // No second part, make sure its not mandatory.
                if (secondPartStartIndex >= configValue.Length)
                {
                    // Nothing follows the first part, so the value is valid unless the second part
                    // is required; "tls-auth ta.key" passes because the direction is optional.
                    return !_secondPartValidator.IsMandatory();
                }

                // The rest of the value, trimmed, goes to the second validator as one string.
                // "tls-auth ta.key 2" fails the 0/1 list, and since tls-auth is mandatory through
                // its path part, the sanitizer throws.
                return _secondPartValidator.IsValid(
                            configValue
                            .Substring(secondPartStartIndex)
                            .Trim());
            }

            /// <summary>
            /// Mandatory if either part's validator is. Every use in InitValidators has a mandatory
            /// first part, so each of those keys needs a value.
            /// </summary>
            public bool IsMandatory()
            {
                return _quotedPartValidator.IsMandatory()
                    || _secondPartValidator.IsMandatory();
            }
        }

        /// <summary>
        /// Accepts any value and is never mandatory, so its keys are kept with or without a value.
        /// </summary>
        private class AnyConfigValidator : IConfigValidator
        {
            public bool IsValid(string configValue)
            {
                return true;
            }

            public bool IsMandatory()
            {
                return false;
            }
        }

        /// <summary>
        /// Accepts a path only if it resolves to a location inside the OpenVPN folder of the
        /// ProgramData disk area.
        /// </summary>
        private class FilePathConfigValidator : IConfigValidator
        {
            private readonly bool _isMandatory;

            public FilePathConfigValidator(bool isMandatory)
            {
                _isMandatory = isMandatory;
            }

            public bool IsValid(string configValue)
            {
                try
                {
                    // OpenVPN runs in the folder its config is saved to (--cd), so a file option names a file in
                    // that folder: a rooted path, or one that climbs out of the folder, is refused.
                    string folder = Path.GetFullPath(new DiskFolder(DiskArea.ProgramData, "OpenVPN").ToString()) + Path.DirectorySeparatorChar;
                    // Relative paths are resolved against that folder. The appended separator
                    // stops a sibling folder whose name only begins with "OpenVPN" from matching
                    // the prefix. "client.crt" passes, and "../client.crt" resolves to the parent
                    // and fails. The comparison is ordinal, so a rooted path inside the folder
                    // passes only with identical casing.
                    return Path.GetFullPath(configValue, folder).StartsWith(folder, StringComparison.Ordinal);
                }
                catch
                {
                    // Any exception from building or resolving the paths becomes a plain
                    // Exception, so a malformed path aborts the whole SanitizeConfig call instead
                    // of just dropping the line.
                    throw new Exception("Invlid path config value: " + configValue);
                }
            }

            public bool IsMandatory()
            {
                return _isMandatory;
            }
        }

        /// <summary>
        /// Accepts only values from a fixed list, compared exactly; "proto UDP" fails against
        /// "udp".
        /// </summary>
        private class EnumConfigValidator : IConfigValidator
        {
            private readonly bool _isMandatory;
            private readonly List<string> _values;

            public EnumConfigValidator(bool isMandatory, List<string> values)
            {
                _isMandatory = isMandatory;
                _values = values;
            }

            public bool IsValid(string configValue)
            {
                // A blank value passes an optional enum. At top level a bare key is already
                // accepted before any validator runs, so an empty list ends up rejecting every
                // value actually written.
                if (!_isMandatory && string.IsNullOrWhiteSpace(configValue))
                {
                    return true;
                }

                return _values.Contains(configValue);
            }

            public bool IsMandatory()
            {
                return _isMandatory;
            }
        }

        /// <summary>
        /// Checks that the value parses as an int and lies between min and max. The mandatory flag
        /// only matters to callers, never to IsValid, so an empty value always fails.
        /// </summary>
        private class IntegerConfigValidator : IConfigValidator
        {
            private readonly bool _isMandatory;
            private readonly int _min;
            private readonly int _max;

            public IntegerConfigValidator(bool isMandatory, int min, int max)
            {
                _isMandatory = isMandatory;
                _min = min;
                _max = max;
            }

            public bool IsValid(string configValue)
            {
                // Non-numeric text, decimals and values outside the int range all fail here, for
                // example "tun-mtu 1500.5" or "route-delay 99999999999".
                if (!int.TryParse(configValue, out int value))
                {
                    return false;
                }

                // Both bounds are inclusive: verb accepts 0 through 11, and "tun-mtu 0" fails its
                // minimum of 1.
                return value >= _min && value <= _max;
            }

            public bool IsMandatory()
            {
                return _isMandatory;
            }
        }

        private class BoolConfigValidator : IConfigValidator
        {
            private readonly bool _isMandatory;

            public BoolConfigValidator(bool isMandatory)
            {
                _isMandatory = isMandatory;
            }

            /// <summary>
            /// Only the exact lowercase strings "true" and "false" pass; "TRUE", "yes" or "1" fail.
            /// </summary>
            public bool IsValid(string configValue)
            {
                return configValue.Equals("true") || configValue.Equals("false");
            }

            public bool IsMandatory()
            {
                return _isMandatory;
            }
        }

        private class NonEmptyConfigValidator : IConfigValidator
        {
            private readonly bool _isMandatory;

            public NonEmptyConfigValidator(bool isMandatory)
            {
                _isMandatory = isMandatory;
            }

            public bool IsValid(string configValue)
            {
                // Values reaching this point are already trimmed and, from the top level, never
                // empty, so almost any text passes. Every use sets mandatory, which makes a bare
                // "finest-green" or "ng-tcp" throw.
                return !string.IsNullOrEmpty(configValue);
            }

            public bool IsMandatory()
            {
                return _isMandatory;
            }
        }

        /// <summary>
        /// Accepts an IP address literal, or else a name that contains a dot, has no slash and
        /// forms a valid relative URI.
        /// </summary>
        private class HostnameIpConfigValidator : IConfigValidator
        {
            private readonly bool _isMandatory;

            public HostnameIpConfigValidator(bool isMandatory)
            {
                _isMandatory = isMandatory;
            }

            public bool IsValid(string configValue)
            {
                // IPAddress.TryParse covers both IPv4 and IPv6 literals, so those pass before the
                // name rules are checked.
                if (IPAddress.TryParse(configValue, out IPAddress _))
                {
                    return true;
                }

                // A single-label name such as "localhost" fails the dot test; "vpn.local" passes,
                // and "vpn.local/x" fails on the slash.
                return configValue.Contains(".") && !configValue.Contains("/")
                    && Uri.TryCreate(configValue, UriKind.Relative, out _);
            }

            public bool IsMandatory()
            {
                return _isMandatory;
            }
        }

        /// <summary>
        /// Builds the Regex once in the constructor and tests each value against it with IsMatch.
        /// </summary>
        private class RegexConfigValidator : IConfigValidator
        {
            private readonly bool _isMandatory;
            private readonly Regex _regex;

            public RegexConfigValidator(bool isMandatory, string regex)
            {
                _isMandatory = isMandatory;
                _regex = new Regex(regex);
            }

            public bool IsValid(string configValue)
            {
                // IsMatch succeeds on any match, but the patterns in InitValidators are anchored
                // with ^ and $. So there the whole value must be one double-quoted string with no
                // quote inside: "\"a b\"" passes, while "a b" and "\"a\" \"b\"" fail.
                return _regex.IsMatch(configValue);
            }

            public bool IsMandatory()
            {
                return _isMandatory;
            }
        }

        #endregion config entry validators
    }
}
