// Stand-in for the client SDK's C# bindings: uniffi.dalnelor_configuration, the SDK's settings
// (brand, environment, per-service API domains, client details and the app's callbacks).
using System.Collections.Generic;

namespace uniffi.dalnelor_configuration
{
    public enum Environment { Mock, Local, Staging, Production }

    public enum ClientOs { Windows, MacOs, Linux, Android, Ios }

    public enum CallbackLogLevel { Error, Warn, Info, Debug, Trace }

    /// <summary>Whether API answers are always fetched (ToLive) or may come from the cache.</summary>
    public enum HttpCallBehavior { ToLive, ToCache }

    public record ClientDetails(ClientOs clientOs, string osBuild, string appVersion, string deviceModel, string deviceId);

    public record HttpCallbackResponse(ushort statusCode, Dictionary<string, string> headers, string body);

    /// <summary>The app performs the SDK's HTTP requests.</summary>
    public interface HttpCallbackProtocol
    {
        HttpCallbackResponse MakeRequest(string method, string url, Dictionary<string, string> headers, string body);
    }

    /// <summary>The app is told of the SDK's state changes (e.g. "unauthenticated").</summary>
    public interface StateCallbackProtocol
    {
        void ProcessState(string state);
    }

    /// <summary>The app stores the SDK's data (tokens) for it.</summary>
    public interface StorageCallbackProtocol
    {
        void StoreData(string key, string value);
        string RetrieveData(string key);
    }

    public interface LogCallbackProtocol
    {
        void Log(CallbackLogLevel level, string message);
    }

    public interface IDomains
    {
        void SetJwksApiDomain(string domain);
        void SetPcrsApiDomain(string domain);
        void SetCatApiDomain(string domain);
        void SetSrsApiDomain(string domain);
        void SetDbsApiDomain(string domain);
        void SetDtsApiDomain(string domain);
        void SetBtsApiDomain(string domain);
        void SetSmsApiDomain(string domain);
        void SetIdpApiDomain(string domain);
        void SetEssApiDomain(string domain);
        void SetOtpEsimApiDomain(string domain);
        void SetOtpEsimPurchaseDomain(string domain);
        void SetOpenidApiDomain(string domain);
        void SetSgApiDomain(string domain);
        void SetInstanceDiscoveryApiDomain(string domain);
        void SetMetricsApiDomain(string domain);
        void SetApsApiDomain(string domain);
        void SetSupportApiDomain(string domain);
    }

    public class DomainsSafeHandle : FFISafeHandle { }

    /// <summary>The API domain of each SDK service.</summary>
    public class Domains : FFIObject<DomainsSafeHandle>, IDomains
    {
        private readonly Dictionary<string, string> _domains = new Dictionary<string, string>();

        private static readonly string[] Services =
        {
            "jwks", "pcrs", "cat", "srs", "dbs", "dts", "bts", "sms", "idp", "ess", "otp-esim",
            "otp-esim-purchase", "openid", "sg", "instance-discovery", "metrics", "aps", "support",
        };

        /// <summary>The default domains of an environment. No environment's servers are reachable
        /// from here: every default points at this machine.</summary>
        public static Domains WithEnvironment(Environment environment)
        {
            var domains = new Domains();
            foreach (var service in Services)
                domains._domains[service] = $"http://127.0.0.1/{environment.ToString().ToLowerInvariant()}/{service}";
            return domains;
        }

        /// <summary>
        /// An unknown service name gives null. Unreachable then reports the bare service name in
        /// place of a domain.
        /// </summary>
        internal string Get(string service) => _domains.TryGetValue(service, out var domain) ? domain : null;

        private void Set(string service, string domain)
        {
            CheckNotDisposed();
            _domains[service] = domain;
        }

        public void SetJwksApiDomain(string domain) => Set("jwks", domain);
        public void SetPcrsApiDomain(string domain) => Set("pcrs", domain);
        public void SetCatApiDomain(string domain) => Set("cat", domain);
        public void SetSrsApiDomain(string domain) => Set("srs", domain);
        public void SetDbsApiDomain(string domain) => Set("dbs", domain);
        public void SetDtsApiDomain(string domain) => Set("dts", domain);
        public void SetBtsApiDomain(string domain) => Set("bts", domain);
        public void SetSmsApiDomain(string domain) => Set("sms", domain);
        public void SetIdpApiDomain(string domain) => Set("idp", domain);
        public void SetEssApiDomain(string domain) => Set("ess", domain);
        public void SetOtpEsimApiDomain(string domain) => Set("otp-esim", domain);
        public void SetOtpEsimPurchaseDomain(string domain) => Set("otp-esim-purchase", domain);
        public void SetOpenidApiDomain(string domain) => Set("openid", domain);
        public void SetSgApiDomain(string domain) => Set("sg", domain);
        public void SetInstanceDiscoveryApiDomain(string domain) => Set("instance-discovery", domain);
        public void SetMetricsApiDomain(string domain) => Set("metrics", domain);
        public void SetApsApiDomain(string domain) => Set("aps", domain);
        public void SetSupportApiDomain(string domain) => Set("support", domain);
    }

    public interface IConfiguration
    {
        void SetBrandId(string brandId);
        void SetDomains(Domains domains);
        void SetClientDetails(ClientDetails clientDetails);
        void SetEnvironment(Environment environment);
        void SetHttpCallback(HttpCallbackProtocol callback);
        void SetStateCallback(StateCallbackProtocol callback);
        void SetStorageCallback(StorageCallbackProtocol callback);
        void SetLogCallback(LogCallbackProtocol callback);
        void SetCacheFilePath(string path);
        void SetLicense(string license);
        void SetMaxLogLevel(CallbackLogLevel level);
        void SetHttpCallBehavior(HttpCallBehavior behavior);
        void SetWireguardAuthServiceHttpsCertificatePem(string pem);
    }

    public class ConfigurationSafeHandle : FFISafeHandle { }

    /// <summary>The SDK's settings, kept as given; the SDK's objects read them.</summary>
    public class Configuration : FFIObject<ConfigurationSafeHandle>, IConfiguration
    {
        internal string BrandId { get; private set; }
        internal Domains Domains { get; private set; }
        internal ClientDetails ClientDetails { get; private set; }
        internal Environment Environment { get; private set; }
        internal HttpCallbackProtocol HttpCallback { get; private set; }
        internal StateCallbackProtocol StateCallback { get; private set; }
        internal StorageCallbackProtocol StorageCallback { get; private set; }
        internal LogCallbackProtocol LogCallback { get; private set; }
        internal string CacheFilePath { get; private set; }
        internal string License { get; private set; }
        internal CallbackLogLevel MaxLogLevel { get; private set; } = CallbackLogLevel.Info;
        internal HttpCallBehavior HttpCallBehavior { get; private set; }
        internal string WireguardAuthServiceCertificatePem { get; private set; }

        public void SetBrandId(string brandId) { CheckNotDisposed(); BrandId = brandId; }
        /// <summary>
        /// The Domains object is kept by reference, so later Set calls on that same object change
        /// the domains that Unreachable reports.
        /// </summary>
        public void SetDomains(Domains domains) { CheckNotDisposed(); Domains = domains; }
        public void SetClientDetails(ClientDetails clientDetails) { CheckNotDisposed(); ClientDetails = clientDetails; }
        public void SetEnvironment(Environment environment) { CheckNotDisposed(); Environment = environment; }
        public void SetHttpCallback(HttpCallbackProtocol callback) { CheckNotDisposed(); HttpCallback = callback; }
        public void SetStateCallback(StateCallbackProtocol callback) { CheckNotDisposed(); StateCallback = callback; }
        public void SetStorageCallback(StorageCallbackProtocol callback) { CheckNotDisposed(); StorageCallback = callback; }
        public void SetLogCallback(LogCallbackProtocol callback) { CheckNotDisposed(); LogCallback = callback; }
        public void SetCacheFilePath(string path) { CheckNotDisposed(); CacheFilePath = path; }
        public void SetLicense(string license) { CheckNotDisposed(); License = license; }
        public void SetMaxLogLevel(CallbackLogLevel level) { CheckNotDisposed(); MaxLogLevel = level; }
        public void SetHttpCallBehavior(HttpCallBehavior behavior) { CheckNotDisposed(); HttpCallBehavior = behavior; }
        public void SetWireguardAuthServiceHttpsCertificatePem(string pem) { CheckNotDisposed(); WireguardAuthServiceCertificatePem = pem; }

        /// <summary>Fails as a call to an unreachable API server does, after logging it through
        /// the app's log callback.</summary>
        internal System.Exception Unreachable(string service, string call)
        {
            var error = uniffi.dalnelor_shared_types.ApiRequestException.Unreachable(Domains?.Get(service) ?? service, call);
            // Error is the lowest value of CallbackLogLevel, so this comparison holds for every
            // defined level. The error is therefore logged whenever a log callback has been set.
            if (LogCallback != null && MaxLogLevel >= CallbackLogLevel.Error)
                LogCallback.Log(CallbackLogLevel.Error, error.Message);
            return error;
        }
    }
}
